/*
 * Plain helper that drags a target object along one axis with the finger, clamped between two
 * limits. The owner feeds it positions through processNavigationSwipe and ends each drag with
 * processNavigationTouchUp.
 */
using UnityEngine;

public class NavigationHelper
{	
	/// <summary>
	/// Scales each frame's movement by elapsed time: at 60 fps timeDelta is about 1/60, so the
	/// target moves by about the finger's own pixel delta.
	/// </summary>
	const float Multiplier = 60f; // 60fps
	
	GameObject	camTarget;
	
	bool		inverted;
    bool        horizontal;

	/// <summary>
	/// These are also the y limits when horizontal is false.
	/// </summary>
	float		xLimitUp, xLimitDown;
	float		prevTime;
	
	Vector2		prevPos;
	Vector2		DirectionOfMotion;
	
	bool		firstTouch		= true;
    Vector3     resetPos;
	
	
	public NavigationHelper(GameObject obj, float Limitdown, float Limitup, bool inv = false, bool horizontalMotion = true)
	{
		camTarget = obj;
        resetPos = obj.transform.position;
		firstTouch = true;
		
		xLimitUp = Limitup;
		xLimitDown = Limitdown;
		
		inverted = inv;
        horizontal = horizontalMotion;
	}
    public void ResetPosition()
    {

        camTarget.transform.position = resetPos;
    }
	
	public void SetNewLimits(float Limitdown, float Limitup)
	{
		xLimitUp = Limitup;
		xLimitDown = Limitdown;
	}
	
	public void processNavigationSwipe(Vector2 userPos)
	{
		
		
		// The first call of a drag only records the baseline, so the target does not jump by the
		// distance since the previous drag.
		if (firstTouch)
		{
			firstTouch = false;
			prevPos = userPos;
			prevTime = Time.time;
		}
		else
		{
			DirectionOfMotion = (userPos - prevPos) * ((inverted)? -1 : 1);
			prevPos = userPos;
			
			float timeDelta = Time.time - prevTime;
			prevTime = Time.time;

            // Movement is subtracted, so the target moves against the finger unless inverted flips
            // the sign. For example, a 5 px rightward move at timeDelta 1/60 moves x by −5 before
            // clamping.
            Vector3 newPosition = horizontal? ClampPosition(camTarget.transform.position - new Vector3(DirectionOfMotion.x, 0f, 0f) * Multiplier * timeDelta)
                                            : ClampPosition(camTarget.transform.position - new Vector3(0f, DirectionOfMotion.y, 0f) * Multiplier * timeDelta);

			camTarget.transform.position = newPosition;
		}
	}
	
	/// <summary>
	/// The next call starts a new drag.
	/// </summary>
	public void processNavigationTouchUp(Vector2 userPos)
	{
		firstTouch = true;
	}
	
	Vector3 ClampPosition(Vector3 v)
	{
        if (horizontal)
            return new Vector3(Mathf.Clamp(v.x, xLimitDown, xLimitUp), v.y, v.z);
        
        return new Vector3(v.x, Mathf.Clamp(v.y, xLimitDown, xLimitUp), v.z);
	}
}
