/*
 * A MonoBehaviour with no members, so it adds no behaviour.
 */
using UnityEngine;
using Welderex;

public class LoadData : MonoBehaviour {
}
