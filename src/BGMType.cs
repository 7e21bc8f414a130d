using UnityEngine;
using MiniJSON;

public enum BGMType
{
	/// <summary>
	/// inGame is 0, the default when no music type is set.
	/// </summary>
	inGame,
	menu,
	screens
}
