/*
 * Sorts the screen into one of three aspect classes, once, on the first access to Instance, and
 * holds a reference resolution for each class. Its helpers turn a world x or y centred on 0 into a
 * 0-to-1 fraction of the default IPAD resolution, and turn such a fraction back into a world value
 * for the detected device's resolution.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResolutionHelper {

	private const DeviceARType mDefaultAR = DeviceARType.IPAD;

	private static ResolutionHelper inner_instance;

	private Dictionary<DeviceARType, Vector2> AR_TABLE;
	private DeviceARType mDeviceAR;

	public static ResolutionHelper Instance
	{
		get {
			if (inner_instance == null) {
				inner_instance = new ResolutionHelper();
				inner_instance.Initialize();
			}
			
			return inner_instance;
		}
	}
	
	protected void Initialize()
	{
		AR_TABLE = new Dictionary<DeviceARType, Vector2>();
		AR_TABLE.Add(DeviceARType.IPAD,new Vector2(1536,2048) );
		AR_TABLE.Add(DeviceARType.IPHONE_5,new Vector2(1280,2272) );
		AR_TABLE.Add(DeviceARType.IPHONE_4,new Vector2(1280,1920) );

		SetDeviceAR();
	}

	private void SetDeviceAR() {

		float[] DefaultARs = new float[] { 0.75f, 0.563f, 0.666f };

		// Width over height, so portrait screens give values below 1.
		float fAR = (float)Screen.width / Screen.height;	// ratio del dispositivo

		float minAR = 10000;
		
		int index=0;

		for (int n=0; n<DefaultARs.Length; n++) {
			 
			float AR = DefaultARs[n];

			float DIF = Mathf.Abs( AR -fAR );

			// The nearest preset wins, so 640 by 1136 gives 0.563 and the class IPHONE_5. On a tie
			// the earlier preset is kept, because the test is strict.
			if( DIF < minAR ) {
				minAR = DIF;
				index = n;
			}

		}

		switch(index) {
			case 0:
				mDeviceAR = DeviceARType.IPAD;
				break;
			case 1:
				mDeviceAR = DeviceARType.IPHONE_5;
				break;
			case 2:
				mDeviceAR = DeviceARType.IPHONE_4;
				break;
		}


	}


	public DeviceARType GetDeviceAR(){
		return mDeviceAR;
	}

	public Vector2 GetResolutionFor(DeviceARType ARKey){
		// Throws KeyNotFoundException for any type not added in Initialize.
		return AR_TABLE[ARKey];
	}

	public float GetDefaultViewportX( float inputWorldPositionX ) {

		float W = AR_TABLE[mDefaultAR].x;

		// With a width of 1536, world x 384 gives (384 + 768) / 1536 = 0.75.
		return  (inputWorldPositionX + W * 0.5f)/W;		// WorldPos ---> VIEWPORT DEFAULT
	}

	public float GetWorldX( float defaultViewportPosX ) {
		float W = AR_TABLE[mDeviceAR].x;
		// The fraction is spread over the width of the device class: 0.75 on IPHONE_5, with width
		// 1280, gives 960 - 640 = 320.
		return  defaultViewportPosX * W - W * 0.5f;		 	// VIEWPORT DEFAULT ---> WorldPos
		
	}

	public float GetDefaultViewportY( float inputWorldPositionY ) {
		
		float H = AR_TABLE[mDefaultAR].y;
		
		return  (inputWorldPositionY + H * 0.5f)/H;		// WorldPos ---> VIEWPORT DEFAULT
	}
	
	public float GetWorldY( float defaultViewportPosY ) {
		float H = AR_TABLE[ mDeviceAR ].y;

		return  defaultViewportPosY * H - H * 0.5f;		 	// VIEWPORT DEFAULT ---> WorldPos
		
	}



}
