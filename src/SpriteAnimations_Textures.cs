/*
 * Runs the menu car's frame-by-frame material animation and the rising, fading title. Awake loads
 * nFrames materials from Resources, and Start begins an idle loop that alternates frames 0 and 1
 * while TitleAnimation moves the title. PlayAnimationDragUp clears playingIdle to end both loops,
 * plays the remaining frames once, then loads the game scene and requests in-game music.
 */
using UnityEngine;
using System.Collections;


public class SpriteAnimations_Textures : MonoBehaviour 
{
	public Transform title;
	
	Material[] Frames;
	bool playingIdle = false;
	[System.NonSerialized]
	public bool pauseIdle = false;
	public float FPS = 30f;
	public int nFrames = 18;
	float DefaultY = 100f;
	

	 void Awake ()
	{
		Frames = new Material[nFrames];
		//Load material of each frame from resources
		for(int i=1;i<=nFrames;i++){
				// Frame i gets a three-digit suffix: 7 gives ani_taxi007 and 12 gives ani_taxi012.
				Frames[i-1] = (i<10)?(Material)Resources.Load("Materials/CarAnim/ani_taxi00"+i): (Material)Resources.Load("Materials/CarAnim/ani_taxi0"+i);
		}

	}
	
	void Start () 
	{
		StartCoroutine(AnimationCycleIdle());
	}
		
	IEnumerator AnimationCycleIdle()
	{
	   // Keeps a second idle loop from running alongside the first.
	   if (playingIdle) yield break;

	   playingIdle=true;
	   
	   //TITLE animation
	   StartCoroutine(TitleAnimation());
	   
	   // At the default 30 FPS each frame lasts about 0.033 seconds.
	   float frameTime = 1f/FPS;
	   bool frame0 = true;
	   while(playingIdle)
	   {
		 if(pauseIdle){
			 // frame0 has already flipped, so it is true when frame 1 is the one shown.
			 if(frame0)
			 {
				 frame0 = false;
				 renderer.material=Frames[0];
			 }
				 
			 yield return new WaitForSeconds(frameTime);
		 }
		 else
		 {
			 renderer.material=Frames[frame0?0:1];
			 yield return new WaitForSeconds(frameTime);
			 frame0 = !frame0;
		 }
		
	   }

	}
	
	public void PlayAnimationDragUp()
	{
		StartCoroutine(AnimationDragUp());
	}
	
	IEnumerator AnimationDragUp(){
		GameEventsManager<int>.InvokeCallback(GameEvents.PlaySound, 1);
		
		// Clearing playingIdle ends the idle and title loops at their next check.
		playingIdle=false;
		Vector2 currentOffset = Vector2.zero;
		renderer.material=Frames[2];
		
		StartCoroutine(TitleAnimationDragUp());
		
		yield return new WaitForEndOfFrame();
		
		float frameTime = 1f/FPS;
		int globalFrameCount = 2; //start on frame 3
		// With 18 frames this plays indices 2 to 17, sixteen frames, about 0.53 seconds at 30 FPS.
		while(globalFrameCount < nFrames)
		{
			renderer.material=Frames[globalFrameCount];
			currentOffset -= 0.05f*Vector2.up;
			yield return new WaitForSeconds(frameTime);
			globalFrameCount++;
		}
        FinishedAnimation();
	}
	void FinishedAnimation()
	{
        GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.game));
        GameEventsManager<BGMType>.InvokeCallback(GameEvents.PlayBGM, BGMType.inGame);
    }


IEnumerator TitleAnimation()
{
    float currentY = DefaultY;
    float frameTime = .02f;
    float currentA = 1;
    while (playingIdle)
    {
        if (pauseIdle)
        {
            currentY =  DefaultY;
            currentA = 1;
            title.position = new Vector3(title.position.x, DefaultY, title.position.z);
            // sharedMaterial changes the material asset itself, so every renderer using it shows
            // the same alpha.
            title.renderer.sharedMaterial.color = new Color(1, 1, 1, 1);
            yield return new WaitForSeconds(frameTime);
        }
        else
        {
            currentY += 5;
            title.position = new Vector3(title.position.x, currentY, title.position.z);
            title.renderer.sharedMaterial.color = new Color(1, 1, 1, currentA);
            yield return new WaitForSeconds(frameTime);
            if (currentY > 300)
            {
                currentY = DefaultY;
            }
            // Alpha falls linearly from 1 at y 100 to 0 at y 300 and is applied on the next step;
            // once y passes 300 it wraps to 100 and turns opaque again.
            currentA = 1 - (currentY - DefaultY) / 200;
        }
    }
}

IEnumerator TitleAnimationDragUp()
{
	title.position = new Vector3(title.position.x, DefaultY, title.position.z);
    title.renderer.sharedMaterial.color = new Color(1, 1, 1, 1);
    float currentY = DefaultY;
    float frameTime = .02f;
    float currentA = 1;
    while (true)
    {
        currentY += 5;
        title.position = new Vector3(title.position.x, currentY, title.position.z);
        title.renderer.sharedMaterial.color = new Color(1, 1, 1, currentA);
        yield return new WaitForSeconds(frameTime);
        // A single pass of about 41 steps of 0.02 seconds, ending at y 305 and fully transparent.
        if (currentY > 300)
        {
            break;
        }
        currentA = 1 - (currentY - DefaultY) / 200;
    }
    }


}
