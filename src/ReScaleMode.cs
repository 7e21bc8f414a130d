/*
 * One inspector entry, pairing a screen aspect class with the scale factor to apply for it.
 */
using System;

[Serializable]
public class ReScaleMode
{
	public DeviceARType deviceAR;
	public float scaleFactor;
}
