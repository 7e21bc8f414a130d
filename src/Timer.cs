/*
 * Counts game time in minutes and seconds held in static fields, so the static accessors share one
 * timer. GameStart starts a coroutine that adds a second on each pass and holds still while the
 * pause menu or Pause is active. The text form is rebuilt after each change and copied to the
 * GUIText every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Timer : MonoBehaviour {

	static float min;
	static float seg;
	static string timeFormated;
    static bool pause;

	void Start () {
		Reset();
	}
	
	void OnEnable() {
			GameEventsManager.addListener(GameEvents.GameStart, new Callback(StartTimer));
	}

	void OnDisable() {
			GameEventsManager.removeListener(GameEvents.GameStart, new Callback(StartTimer));
	}

	void StopTimer(){
		StopAllCoroutines();
	}

	public static void Pause() {
		pause = true;
	}

	public static void UnPause() {
		pause = false;
	}

	void StartTimer(){
		StartCoroutine(TimerUpdate());
	}

	void LateUpdate () {
		guiText.text = timeFormated;
	}
	
	static void toStringFormat(){
		string tempTime;
	
		// Minutes below 10 get one extra space and seconds get a leading zero, so 5 min 7 s shows
		// as "5   07".
		if(min<10)
			tempTime = min.ToString()+"   ";
		else 
			tempTime = min.ToString()+"  ";
		if(seg<10)
			tempTime += "0" + seg.ToString();
		else 
			tempTime += seg.ToString();

		timeFormated = tempTime;
	}

	public IEnumerator TimerUpdate(){
	while(true) {
        while(PauseMenu.isGamePaused() || pause)
					yield return new WaitForEndOfFrame();
			// Seconds wrap from 59 over into the next minute.
			if(seg==59){
					seg=0;
					min+=1f;
			}else
				seg+=1f;
				// The new value shows only after this wait, when the string is rebuilt.
				yield return new WaitForSeconds(1f);
				toStringFormat();

	}
	}
	
	public static string GetFormattedTime(){
		return timeFormated;
	}

	public static void SetTime( float minn, float segs ) {
		min = minn;
		seg = segs;
		toStringFormat();
	}

	public static void Reset(){
			SetTime(0,0);
            pause = false;
	}

	public static float GetMin(){
			return (min);
	}

	public static float GetSeg(){
			return (seg);
	}

	public static void SubtractSeconds( float amount ) {
			// With no minutes left and 10 seconds or fewer, the time drops straight to zero,
			// whatever the amount.
			if( min==0 && seg <= 10f ) 
				SetTime (0,0);
			else {
					
					const float secsInOneMinute = 60;
					float segTemp = seg - amount;
					
					// A minute is borrowed when the seconds go negative: 2:05 minus 10 gives 1:55.
					if( segTemp < 0 ) SetTime( (min-1), segTemp + secsInOneMinute );
					else SetTime( min, segTemp );
			}
	}

}
