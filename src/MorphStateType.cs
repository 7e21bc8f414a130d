/*
 * Declares six morph states; morphNormal is zero, the enum's default.
 */
using UnityEngine;




public enum MorphStateType {
	morphNormal,
	morphingToUp,
	morphUp,
	morphDown,
    morphSkinny,
	morphingToNormal
};
