using UnityEngine;

//callback with no parameters
public delegate void Callback();
//generic callback with 1 parameter
public delegate void Callback<T>(T arg1);
//generic callback with 2 parameters
public delegate void Callback<T, U>(T arg1, U arg2);


/// <summary>
/// Hands the handler both a success flag and an Welderex error.
/// </summary>
public delegate void CallbackInitializeIAP(bool success, Welderex.Error error);

public enum LoopType
{
	loop,
	pingPong
}

/// <summary>
/// Values are positions: easeInQuad is 0, linear is 21, punch is 32.
/// </summary>
public enum EaseType
{
	easeInQuad,
	easeOutQuad,
	easeInOutQuad,
	easeInCubic,
	easeOutCubic,
	easeInOutCubic,
	easeInQuart,
	easeOutQuart,
	easeInOutQuart,
	easeInQuint,
	easeOutQuint,
	easeInOutQuint,
	easeInSine,
	easeOutSine,
	easeInOutSine,
	easeInExpo,
	easeOutExpo,
	easeInOutExpo,
	easeInCirc,
	easeOutCirc,
	easeInOutCirc,
	linear,
	spring,
	easeInBounce,
	easeOutBounce,
	easeInOutBounce,
	easeInBack,
	easeOutBack,
	easeInOutBack,
	easeInElastic,
	easeOutElastic,
	easeInOutElastic,
	punch
}
