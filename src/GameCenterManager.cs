using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameCenterManager   {
   public GameCenterManager() {}
  
  	//Check if the user is already logged in
	public bool IsUserLoggedIn(){
		return Social.localUser.authenticated;
	}
	
	//Log In the user
	public void LogIn(){
		// Authentication is asynchronous; the result comes back through LogInResponse.
		if (!IsUserLoggedIn()) Social.localUser.Authenticate(LogInResponse);
	}
	
	//Reset achievements progrees (Only responsable sample code!! DON'T DO IT AT RUNTIME)
	public void ResetAchievements(){
		if (IsUserLoggedIn()) GameCenterPlatform.ResetAllAchievements(ResetAchievementsResponse);
	}
	
	//Reports an achievement id completed
	public void ReportAchievementCompleted(string achievementID){
		if (IsUserLoggedIn()){
			Social.ReportProgress(achievementID, 100, ReportAchievementResponse);
		}
	}
	
	/// CallBack Events
	
	// Notifies if login has succeded
	private void LogInResponse(bool success){
		if (success){
		}
  	}
	
	// Notifies if the achievement report has succeded
	private void ReportAchievementResponse(bool success){
		if (success){
		}
	}
	
	// Notifies of achievement reset completes
	private void ResetAchievementsResponse(bool success){
		if(success){
		}
	}

}
