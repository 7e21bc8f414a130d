/*
 * Internal class whose only declared member is an empty parameterless constructor.
 */
using UnityEngine;
using Welderex;

internal class en
{
	public en ()
	{
	}
}
