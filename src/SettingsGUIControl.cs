/*
 * Handles the settings screen: the first touch's Began phase is raycast, and the name of the hit
 * object selects the action. ResetGame opens the ResetGroup confirmation, where Yes erases all
 * saved data, and both Yes and No close it again.
 */
using UnityEngine;

public class SettingsGUIControl : MonoBehaviour 
{	
	public Transform ResetGroup;

	void Update()
	{
		if (Input.touchCount > 0) 
		{
			Touch t = Input.touches[0];
			
			if(t.phase == TouchPhase.Began)			
				ProcessGUITouch(t.position);
			
		}
	}

	void ProcessGUITouch(Vector2 userPos) {

		RaycastHit hit;
		if(Physics.Raycast(Camera.mainCamera.ScreenPointToRay(userPos), out hit, Camera.main.far))
		{	
			switch(hit.transform.name)
			{
				case "BackButton":
					// Navigation buttons are tinted grey and translucent as press feedback before
					// the level load starts.
					changeAlpha(hit.transform.renderer);
					GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.menu));
					GameEventsManager<BGMType>.InvokeCallback(GameEvents.PlayBGM, BGMType.menu);
					break;
				case "Sound":
					GameEventsManager.InvokeCallback(GameEvents.SoundBPressed);
					break;
				case "ResetGame":
					ResetGroup.gameObject.SetActiveRecursively(true);
					break;

				case "Credits":
					changeAlpha(hit.transform.renderer);
					GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.credits));
					break;
				case "About":
					changeAlpha(hit.transform.renderer);
					// About switches with LoadLevelNoLoading rather than the LoadLevel coroutine
					// the other buttons use.
					GameController.Instance.LoadLevelNoLoading(sceneType.about2);
					break;
				case "Yes":
					GameController.Instance.EraseAllData();
					ResetGroup.gameObject.SetActiveRecursively(false);
					break;
				case "No":
					ResetGroup.gameObject.SetActiveRecursively(false);
					break;

			}
		}
	}
	
	void changeAlpha(Renderer r)
	{
		r.material.color=new Color(0.4f, 0.4f, 0.4f, 0.75f);
	}
}
