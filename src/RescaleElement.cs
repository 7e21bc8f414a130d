/*
 * Multiplies the object's scale on all three axes by the first entry that matches the device's
 * aspect class; with no match the scale stays as it is.
 */
using UnityEngine;


public class RescaleElement : MonoBehaviour {

	public ReScaleMode[] rescales;

	void Awake () {
		DeviceARType deviceAR = ResolutionHelper.Instance.GetDeviceAR();
		
		for( int n = 0; n < rescales.Length; n++  ) {
			ReScaleMode r = rescales[n];
			
			if( r.deviceAR == deviceAR ) {
				transform.localScale *= r.scaleFactor;
				break;
			}
			
		}
	}


}
