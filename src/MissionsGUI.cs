/*
 * Shows the missions screen. Mission sets are children of MissionSets and appear one at a time,
 * and the five children of Chulos are shown or hidden for the five missions of the current set.
 * FindMissionsCompleted reads each mission's completion from the task admin into missionsCompleted
 * and writes the completed/total label. The arrow buttons cycle through the sets with wrap-around:
 * LinesMat fades out, the sets swap and it fades back in, while Animating blocks touches until the
 * cycle ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionsGUI : MonoBehaviour
{
    public Transform MissionSets;
    public Transform Chulos;

    public float animationTime = 0.5f;

    int currMissionSet;
    int nMissionsSet;

	/// <summary>
	/// One entry per mission, with index 0 for mission 1; ActivateChulosForSet reads five entries
	/// per set.
	/// </summary>
	bool[] missionsCompleted;

    Transform currSet ;

    /// <summary>
    /// True for the whole fade-out, swap and fade-in; Update ignores touches meanwhile.
    /// </summary>
    bool Animating;

    bool DeactivateChulosLoad;

	//NÚMERO DE MISIONES CUMPLIDAS/TOTAL
	public Material	LinesMat;
	/// <summary>
	/// Running tally that FindMissionsCompleted adds to.
	/// </summary>
	int completed =0;
	public TextMesh MissionsCount;
	// Use this for initialization
	
	void Awake () {	
		
		// missionsCompleted must be filled before any set's Chulos are shown;
		// FindMissionsCompleted then shows set 1 itself.
		FindMissionsCompleted();
		nMissionsSet = MissionSets.childCount;
		// Sets are numbered from 1, and the child index is the set number minus 1.
		currMissionSet = 1;
        currSet = MissionSets.GetChild(currMissionSet - 1);
        
    }
	
	public void FindMissionsCompleted()
	{
			int c=0;
			missionsCompleted = new bool[TASKSDATA.MissionsData.nMissions];
			
			for (int i = 0; i < TASKSDATA.MissionsData.nMissions; i++)
	        {
	            // Task ids are 1-based, so array slot i holds mission i + 1.
	            missionsCompleted[i] = GameController.Instance.TaskAdmin.IsCompleted(taskType.mission, i + 1);
				if(missionsCompleted[i]){
					completed++;
				}
				c= i+1;
	        }
		
		
		
			Debug.Log("Missions: "+c);
				// Counts below 10 get a leading zero: 7 of 30 shows as 07/30 and 12 of 30 as
				// 12/30. After the loop c equals the mission count, or 0 if there are none.
				if(completed<10){
			MissionsCount.text="0"+completed+"/"+c;
			}else {
			MissionsCount.text=""+completed+"/"+c;
			}
			Debug.Log("Completed: "+completed);
        ActivateChulosForSet(1);
	}

    void Update()
    {
        if (Animating) return;
		
		if (Input.touchCount > 0)
        {
            Touch inputTouch = Input.touches[0];
			
			if (inputTouch.phase == TouchPhase.Began)
            {
                ProcessGUITouch(inputTouch.position);
            }
        }
    }

    void ProcessGUITouch(Vector2 userPos)
    {
        RaycastHit hit;
        if (Physics.Raycast(Camera.mainCamera.ScreenPointToRay(userPos.ToV3()), out hit, Camera.main.far))
        {
            switch (hit.transform.name)
            {
                case "BackButton":
                    // Dims the button to half alpha as press feedback while the menu loads.
                    changeAlpha(hit.transform.GetComponent<Renderer>());
                    GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.menu));
                    GameEventsManager<BGMType>.InvokeCallback(GameEvents.PlayBGM, BGMType.menu);
                    break;
                case "FlechaLeft":
                    if (!Animating)
                        StartCoroutine(ShowPreviousMissionSet());
                    break;
                case "FlechaRight":
                    if (!Animating)
                        StartCoroutine(ShowNextMissionSet());
                    break;
                default:
                    break;
            }
        }
    }

   
    IEnumerator ShowNextMissionSet()
    {
        Animating = true;

        int nextSet = currMissionSet + 1;
		


        // Wraps past the last set back to the first: with 4 sets, going next from 4 gives 5, which
        // becomes 1.
        if (nextSet == nMissionsSet + 1)
            nextSet = 1;

		
		Transform newSet = MissionSets.GetChild(nextSet-1);
		
		// The new set's Chulos are updated before the fade starts, not at the swap.
		ActivateChulosForSet(nextSet);
		
		// iTween calls ChangeAlpha by name on this object with each value from 1 down to 0, so
		// that name must stay as written; it resolves to the float method, not to changeAlpha.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1d, "to", 0d, "onupdate", "ChangeAlpha", 
                                                           				"time", animationTime, "easeType", iTween.EaseType.linear));

		// Waits 0.1 s past the tween so the fade ends before the swap; WaitForSeconds uses scaled
		// time.
		yield return new WaitForSeconds(animationTime+0.1f);
		
		currSet.gameObject.SetActiveRecursively(false);
		newSet.gameObject.SetActiveRecursively(true);
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0d, "to", 1d, "onupdate", "ChangeAlpha", 
                                                           				"time", animationTime, "easeType", iTween.EaseType.linear));
		
        yield return new WaitForSeconds(animationTime+0.1f);
		
        // The current set is committed only after the fade-in, while Animating still keeps touches
        // out.
        currMissionSet = nextSet;
        currSet = newSet;

        Animating = false;
    }

    void ChangeAlpha(float newAlpha)
    {
        // Only alpha changes during the fade; the colour stays black.
        LinesMat.SetColor("_Color", new Color(0, 0, 0, newAlpha));
    }

    IEnumerator ShowPreviousMissionSet()
    {
        Animating = true;

        int nextSet = currMissionSet - 1;

        // Going back from set 1 gives 0, which wraps to the last set.
        if (nextSet == 0)
            nextSet = nMissionsSet;

        Transform newSet = MissionSets.GetChild(nextSet - 1);

        ActivateChulosForSet(nextSet);
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 1d, "to", 0d, "onupdate", "ChangeAlpha", 
                                                           				"time", animationTime, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds(animationTime+0.1f);
		
		currSet.gameObject.SetActiveRecursively(false);
		newSet.gameObject.SetActiveRecursively(true);
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0d, "to", 1d, "onupdate", "ChangeAlpha", 
                                                           				"time", animationTime, "easeType", iTween.EaseType.linear));
        yield return new WaitForSeconds(animationTime+0.1f);

        currMissionSet = nextSet;
        currSet = newSet;

        Animating = false;
    }

    /// <summary>
    /// Shows the Chulos for mission slots (set−1)*5 through (set−1)*5+4, reusing the same five
    /// children through i % 5. For example, set 3 covers slots 10–14 on children 0–4. Does nothing
    /// while DeactivateChulosLoad is true.
    /// </summary>
    void ActivateChulosForSet(int missionSet)
    {
        if (DeactivateChulosLoad) return;

        int startingChuloChild = (missionSet - 1) * 5;

        for (int i = startingChuloChild; i < startingChuloChild + 5; i++)
        {
            Transform child = Chulos.GetChild(i % 5);
			if(missionsCompleted[i])
            {
                child.gameObject.active = true;
                // A completed mission's child bounces up to a fixed scale over 0.75 s.
                iTween.ScaleTo(child.gameObject, iTween.Hash("scale", new Vector3(193f, 184f, 1f), 
                                                                        	"time", 0.75f, "easeType", iTween.EaseType.bounce));
            }
            else
            {
                child.gameObject.active = false;
                // An incomplete mission's child is set to zero scale, so a later ScaleTo grows it
                // from nothing.
                child.localScale = Vector3.zero;
            }
        }
    }

    void changeAlpha(Renderer r)
    {
        // Reading r.material gives this renderer its own material copy, so only the pressed button
        // is dimmed.
        Color oldColor = r.material.color;
        oldColor.a = 0.5f;
        r.material.color = oldColor;
    }

}
