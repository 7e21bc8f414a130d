/*
 * Refreshes the pause panel's challenge and mission texts each time it is enabled. It reads the
 * daily challenge and the three missions at indices 0 to 2 from the task admin.
 */
using UnityEngine;

public class UITaskManager : MonoBehaviour {
	
	public TextMesh ChallengeTextMesh;
	
	public TextMesh missionMessage_A;
	public TextMesh missionMessage_B;
	public TextMesh missionMessage_C;
	
	/// <summary>
	/// Shown in place of the challenge text once the daily challenge is done.
	/// </summary>
	private string ChallengeCompleteText = "Has completado"+ System.Environment.NewLine + "el reto del dia!";

	
	// Called on every visible
	void OnEnable () {
		
		if (GameController.Instance.TaskAdmin.GetDailyChallengeCompletedState())
			ChallengeTextMesh.text = ChallengeCompleteText;
		else
		    ChallengeTextMesh.text = GameController.Instance.TaskAdmin.GetDailyChallengeText();
		
		
		missionMessage_A.text = GameController.Instance.TaskAdmin.GetMissionTextAt(0);
		// The first child of each mission text is a completion mark, switched to match that
		// mission's state, so each message needs at least one child.
		if(GameController.Instance.TaskAdmin.GetPauseMissionCompletedAt(0))
			missionMessage_A.transform.GetChild(0).gameObject.active = true;
		else missionMessage_A.transform.GetChild(0).gameObject.active = false;
		
		
		missionMessage_B.text = GameController.Instance.TaskAdmin.GetMissionTextAt(1);
		if(GameController.Instance.TaskAdmin.GetPauseMissionCompletedAt(1))
			missionMessage_B.transform.GetChild(0).gameObject.active = true;
		else missionMessage_B.transform.GetChild(0).gameObject.active = false;
		
		
		missionMessage_C.text = GameController.Instance.TaskAdmin.GetMissionTextAt(2);
		if(GameController.Instance.TaskAdmin.GetPauseMissionCompletedAt(2))
			missionMessage_C.transform.GetChild(0).gameObject.active = true;
		else missionMessage_C.transform.GetChild(0).gameObject.active = false;
	}
}
