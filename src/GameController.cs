using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {
	// Singleton
	private static GameController inner_instance;	
	// Storage for save and load
	private string dataname;
	
	public GameplayData GPlayData;	
	// Task Administrator	
	public TaskManager TaskAdmin;
	//In game restore in Store operations
	private bool mRestoreDataSaved=false;
	public InGameRestoreData mInGameData;

	// Property to get the unique instance
	public static GameController Instance {
        get {
            // Created on first access when no instance exists; DontDestroyOnLoad in Awake keeps it
            // across scene loads.
            if (inner_instance == null){
				inner_instance=new GameObject("GAME CONTROLLER").AddComponent<GameController>();
			}
            return inner_instance;
        }
    }
	
	// Create stuff
	void Awake () {
		DontDestroyOnLoad(gameObject);
		TaskAdmin=new TaskManager();
		GPlayData=new GameplayData();
		mInGameData=new InGameRestoreData();
	}
	
	// Initializations required when needed outside program
	void Start(){
		TaskAdmin.Start();
	}
	
	public void Initialize(){
	}
	
	//Save all the data when quiting
	void OnApplicationQuit(){
		TaskAdmin.StopAndSaveStates();
		TaskAdmin=null;
		GPlayData=null;
		inner_instance=null;
	}
	
	//--------------------------------
	// DATA RELATED METHODS
	//--------------------------------
	
	// Put to fair state the game for taking a demo of the game
	public void EraseAllData(){
		TaskAdmin.StopAndSaveStates();
		PlayerPrefs.DeleteAll();
		GPlayData.ResetNumberOfCoins();
		
		// Objects are replaced after the erase, so all state begins fresh.
		System.GC.Collect();
		Debug.Log("ALL DATA ERASED!");
		
		TaskAdmin=new TaskManager();
		GPlayData=new GameplayData();
		TaskAdmin.ResetGameCenter();
		TaskAdmin.Start();
	}
	//--------------------------------
	// LEVEL HANDLING
	//--------------------------------
	
	// Loads a level with no transition
	public void LoadLevelNoLoading(sceneType sType){
		// Restore data survives only moves to the store or game scenes; any other scene drops it.
		if (sType != sceneType.store && sType != sceneType.game){		
			TurnOffRestoriationOfData();
		}
		Application.LoadLevel(sType.ToString());
		// The event fires straight after the load call, not after a completed async load.
		GameEventsManager<sceneType>.InvokeCallback(GameEvents.SceneLoaded,sType);
	}
	//Loads a level using LoadLevel scene to add some funny
	public IEnumerator LoadLevel(sceneType sType){
		// Remove the restore data for the In Game Scene Unless otherwise stated.
		if (sType != sceneType.store && sType != sceneType.game){		
			TurnOffRestoriationOfData();
		}
		
		Material blackAlphaMat=Resources.Load("Materials/blackAlphaBack") as Material;
		
		// Darker background when game loading
		if (Application.loadedLevelName == sceneType.game.ToString()){
			blackAlphaMat.color=new Color(.0f,.0f,.0f,1.0f);
		}else{
			blackAlphaMat.color=new Color(.0f,.0f,.0f,0.75f);
		}
		
		//Wait for delay, then load Loading_Level to hide the next level which will be loaded
		yield return Application.LoadLevelAdditiveAsync(sceneType.loading.ToString());
		
		// Check if we need to play video on first entry on game
		if( sType == sceneType.game && !GPlayData.HasVideoOnInGamePlayed()){
			// Plays once on the first entry into the game scene.
			Handheld.PlayFullScreenMovie ("DMB_IN_GAME_VIDEO.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);	
			GPlayData.SetVideoOnInGamePlayed();
		}
		//Finally Load the new level
		yield return Application.LoadLevelAsync(sType.ToString());
		GameEventsManager<sceneType>.InvokeCallback(GameEvents.SceneLoaded,sType);
	}
	
	//--------------------------------
	// GROWL HANDLING
	//--------------------------------
	
	// Helper function to call a Growl Notification
	public void GrantooNotify(string NotificationText){
		TaskAdmin.GotTrophie(new TrophieInfo(NotificationText,0));
	}		
	
	//--------------------------------
	//Handle Operations for Restore Data in game when entering store
	//--------------------------------
	public void SaveInGameData(){
		mInGameData.mEnvGroupIdx=LevelLoader.Instance.EnvironmentAdmin.GetEGroupIdx();
		mInGameData.mEnvId=LevelLoader.Instance.EnvironmentAdmin.GetCurrentEnvId();
		mInGameData.mSectorId=LevelLoader.Instance.EnvironmentAdmin.GetCurrentSectorId();
		mInGameData.mHP=HealthBar.GetNHits();
		mInGameData.mKms=KMSCounter.GetKMS();
		Debug.Log("KMS"+mInGameData.mKms);
		mInGameData.mSpeed=FlatMorphCar.Instance.physics.GetMaxTargetSpeed();
		mRestoreDataSaved=true;
	}
	
	public bool NeedToRestoreDataToInGame(){
		return mRestoreDataSaved;
	}
	
	public void TurnOffRestoriationOfData(){
		mRestoreDataSaved=false;
	}
	
}
