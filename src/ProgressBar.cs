/*
 * Draws a road strip with a car icon whose height shows how far the car has gone around the ground
 * toward FinishArea. Update finds the tagged objects lazily and turns their angular gap into
 * finishPercentage; OnGUI maps that fraction onto the icon's screen height.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour {

	public Texture2D carGUI;
	public Texture2D road;
	
	private GameObject car;
	private GameObject ground;
	private GameObject finishArea;
	private float finishPercentage;

	private float roadTexHeight;
	private float carTexHeight;
	private float finishAngle = 360f;

	void Start () {
		// Textures are drawn at 80% size; OnGUI uses these cached heights.
		roadTexHeight = road.height * 0.8f;
		carTexHeight = carGUI.height * 0.8f;
	}
	
	void Update () {
		if( !car)
		{
			car = GameObject.FindGameObjectWithTag("Player");
		}
		if(!ground)
		{
			ground = GameObject.FindWithTag("Ground");
		}
		
		if(!finishArea)
		{
			finishArea = GameObject.Find("FinishArea");
		}
		
		if(car && ground && finishArea)
		{
			// Both directions point at the ground's position, so the angle between them measures
			// progress around it.
			Vector3 carVector = ground.transform.position - car.transform.position;
			Vector3 endVector = ground.transform.position - finishArea.transform.position;

			Debug.DrawRay(car.transform.position, carVector, Color.red, 0f, false);
			Debug.DrawRay(finishArea.transform.position, endVector, Color.blue, 0f, false);
			
			float refAngle = Mathf.Floor(ContAngle(Vector3.forward, carVector, Vector3.right));
			float endAngle = Mathf.Floor(ContAngle(Vector3.forward, endVector, Vector3.right));
			// Wrapped into 0 to 360: car at 30 and finish at 300 gives -270, then 90, so
			// finishPercentage is 0.25.
			float _angle = refAngle - endAngle;	
			if(refAngle < 0)
			{
				refAngle = 360 + refAngle;
			}
			if(endAngle < 0)
			{
				endAngle = 360 + endAngle;
			}
			if(_angle< 0)
			{
				_angle = 360 + _angle;
			}
			
			finishPercentage = _angle / finishAngle;
			
		}
	}
	
	void OnGUI()
	{
		float downOffSet = 30f;
		float endOffSet = 40f;
		float startHeight = Screen.height - roadTexHeight - downOffSet;
		float endHeight = Screen.height - carTexHeight;
		float carHeight = startHeight - (carTexHeight * 0.5f - endOffSet);
		// Lerp clamps the fraction, so 0 leaves the icon at endHeight and 1 at carHeight.
		float subHeight = Mathf.Lerp(endHeight, carHeight, finishPercentage);
		GUI.DrawTexture(new Rect(20, startHeight, road.width * 0.8f, roadTexHeight), road);
		GUI.DrawTexture(new Rect(5, subHeight, carGUI.width * 0.8f, carTexHeight), carGUI);
	}

	/// <summary>
	/// Sign of the turn from refDir to targetDir about up: 1, -1, or 0 when the cross product is
	/// perpendicular to up.
	/// </summary>
	private float AngleDir(Vector3 refDir, Vector3 targetDir, Vector3 up) {
		Vector3 rightDir = Vector3.Cross(refDir, targetDir);
		float dir = Vector3.Dot(rightDir, up);

		if (dir > 0f) {
			return 1f;
		} else if (dir < 0f) {
			return -1f;
		} else {
			return 0f;
		}
	}
	
	/// <summary>
	/// Angles on the negative side become 360 minus the 0 to 180 value, giving 0 to 360.
	/// </summary>
	private float ContAngle(Vector3 refDir, Vector3 targetDir, Vector3 upDir)
	{
		float angle = Vector3.Angle(refDir, targetDir);

		float dir = AngleDir(refDir, targetDir, upDir);
		if(dir == -1f)
		{
			return 360f - angle;
		}
		else
		{
			return angle;
		}
	}
}
