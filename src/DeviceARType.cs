/*
 * Declares three device types, valued zero to two in listed order.
 */
using UnityEngine;


public enum DeviceARType
{
	IPAD,
	IPHONE_5,	//1136 x 640	
	IPHONE_4
}
