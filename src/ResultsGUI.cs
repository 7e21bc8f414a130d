/*
 * Runs the end-of-run results screen: Start calls ActivateControls, and AnimateScores counts up
 * the banana, kms and total score texts in sequence, then awards the run's bananas as coins.
 * Stages hand over through animScoreType: each stage loops only while it holds that stage's value,
 * and a tap while it is not none steps it to the next enum value, ending the current loop early.
 * Other touches raycast into named buttons for scene changes, sharing and challenges, with coin
 * rewards for shares. Challenge state is polled every 60 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook;

public class ResultsGUI : MonoBehaviour {
	private float						secondsForEachScoreAnimation = 2;
	private float						BananaAnimateTime = 0.2f;
	public TextMesh						BananaScore;
	public TextMesh						KMSScore;
	public TextMesh						TotalScore;
	public Transform					Sello;
	public TotalScoreDefs 				ScoreDefs;
	public int							lastChallenges;
	public ScoreType animScoreType =ScoreType.none;
	private bool 						hasGivenBananas = false;
    public int BperShareVideo;
    public int BperShareTwitter;
    public int BperShareFBpost;
	
	void Awake() {
		Sello.gameObject.SetActive(false);
		// Captured before any tween so AnimateExtraBananas can return the text to its original
		// scale.
		BananaScoreDefaultScale = BananaScore.transform.localScale;
		
        // The upload handler is removed again in OnDestroy, so a destroyed results screen stops
        // receiving upload callbacks.
        Everyplay.SharedInstance.UploadDidComplete += UploadDidCompleteDelegate;
        ApplifierImpactMobile.setCampaignsAvailableDelegate(ApplifierImpactCampaignsAvailable);
        ApplifierImpactMobile.setVideoCompletedDelegate(ApplifierImpactVideoCompleted);
	}
	void OnDestroy() {
		Everyplay.SharedInstance.UploadDidComplete -= UploadDidCompleteDelegate;
	}
	private int conta=0;
	void Start () {
		conta = 0;
		ActivateControls();
		FlurryAgent.Instance.logEvent("Run Finish - Results Scene");

		Challenges.Instance.Initialize();
		StartCoroutine(checkChallenges());
	}

	private IEnumerator checkChallenges()
	{
		while(true)
		{
			Challenges.Instance.checkCha();
			yield return new WaitForSeconds(60f);
		}
	}
	
	
	private bool activated = false;

	void Update () {
		// Input and the ad flag are ignored until ActivateControls sets activated.
		if(!activated)
			return;
	
		if (Input.touchCount > 0) 
		{
			Touch t = Input.touches[0];
			
			if(t.phase == TouchPhase.Began)
				processGUITouch(t.position);
		}

        // The campaign callback only raises a flag; the ad is shown from here, once, and only
        // after controls are active.
        if (_campaignsAvailable)
        {
            _campaignsAvailable = false;
            showImpact();
        }
	
	}
		
	void processGUITouch(Vector2 userPos) {
		if(animScoreType!=ScoreType.none)
		{
			// Steps through int to the next enum member; the running stage loop sees a different
			// value, exits, and writes its exact final number.
			animScoreType = (ScoreType)((int)animScoreType+1);
			return;
		}
		
		RaycastHit hit;
		if(Physics.Raycast(Camera.mainCamera.ScreenPointToRay(userPos), out hit, Camera.main.far))
		{
			switch(hit.transform.name)
			{
				// Each scene button clears the animation state and awards the run first; the
				// hasGivenBananas guard keeps this from paying twice if AnimateScores already did.
				case "Restart":
					animScoreType =ScoreType.none;
					GiveBananasAndCountRun();
					GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.game));
					GameEventsManager<BGMType>.InvokeCallback(GameEvents.PlayBGM, BGMType.inGame);
					break;
				case "Menu":
					animScoreType = ScoreType.none;
					GiveBananasAndCountRun();
					GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.menu));
					GameEventsManager<BGMType>.InvokeCallback(GameEvents.PlayBGM, BGMType.menu);
					break;
				case "Store":
					animScoreType = ScoreType.none;
					GiveBananasAndCountRun();
					GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.store));
					break;
					
				case "Facebook":
					requestPublish();
					break;
					
				case "Twitter":
					// Opens a tweet composer with the kms text and grants BperShareTwitter coins
					// at once.
					Application.OpenURL("https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(KMSCounter.GetKMS() + " kms"));
					GameController.Instance.GPlayData.GiveNumberOfCoins(BperShareTwitter);
					GameEventsManager.InvokeCallback(GameEvents.TwitterPost);
					break;
					
				case "AddBanana":
					GameController.Instance.StartCoroutine(GameController.Instance.LoadLevel(sceneType.store));
					break;

				case "watchrun":

					// Tags the last recording with level and kms metadata before replaying it.
					Everyplay.SharedInstance.SetMetadata("level", "Drive Me Bananas");
					Everyplay.SharedInstance.SetMetadata("kms", KMSCounter.GetKMS());
					Everyplay.SharedInstance.PlayLastRecording();


					break;
			   	case "Multiplayer":
					FlurryAgent.Instance.logEvent("Results to VS");
					Challenges.Instance.goLaunch();
					break;
			}
		}
	}		

	void requestPublish()
	{
		FB.Feed(KMSCounter.GetKMS() + " kms", OnFeedPosted);
	}

	void OnFeedPosted(bool posted)
	{
		// Coins are granted only when the feed callback reports a post.
		if (!posted) return;
		GameController.Instance.GPlayData.GiveNumberOfCoins(BperShareFBpost);
		GameEventsManager.InvokeCallback(GameEvents.FBPost);
	}

	public void ActivateControls() {

		++conta;

		// conta counts calls, so endChallenge is scheduled only on the first one, 1 s later;
		// AnimateScores is started every time but its mAnimating guard lets only the first run
		// play.
		if(conta==1){
			Invoke("endChallenge",1f);
		}
		StartCoroutine(AnimateScores());
		activated = true;
	}
	public void endChallenge(){
		
		int KM = KMSCounter.GetKMS();
		// Outside a challenge nothing is sent; inside one, the match and tournament ids plus the
		// kms score as text go to goDone.
		if(Challenges.inChallenge==true){
			
				Dictionary<string, string> dic = new Dictionary<string, string> ();
				dic.Add ("matchID", Challenges.m_matchID);
				dic.Add ("tournamentID", Challenges.m_tournamentID);
				dic.Add ("score", KM.ToString ());
				
				Debug.Log ("Go launch with results");
				Challenges.Instance.goDone (dic);
		}
	}
			
	IEnumerator AnimateBananas() {
		
		yield return new WaitForSeconds(1); // wait for the scene fade out
		
		int bananasScore = 0;
		int targetBananas = BananaCount.GetBananas();
		int	bananaSpeed =1;
		// Above 500 the step is sized to finish in about 240 frames: 1000 bananas gives
		// floor(1000/240) = 4 per frame, about 250 frames; 500 or fewer counts by 1.
		if(targetBananas > 500) {
			float nframes =120*secondsForEachScoreAnimation;
			bananaSpeed =Mathf.FloorToInt(targetBananas/nframes);
		}
		
		GameEventsManager<int>.InvokeCallback(GameEvents.PlaySound, 6);

		while(bananasScore<targetBananas && animScoreType==ScoreType.none) {
			
			bananasScore +=bananaSpeed;
			
			yield return new WaitForEndOfFrame();

			// Pads to four digits: 7 shows as 0007, while 1234 and above show as is.
			if (bananasScore < 10){
				BananaScore.text = "000"+bananasScore;
			}
			else if (bananasScore < 100){
				BananaScore.text = "00"+bananasScore;
			}
			else if (bananasScore < 1000){
				BananaScore.text = "0"+bananasScore;
			}else {
				BananaScore.text = bananasScore.ToString();
			}

		}
		// Force to the target value
		if (targetBananas < 10){
			BananaScore.text = "000"+targetBananas;
		}
		else if (targetBananas < 100){
			BananaScore.text = "00"+targetBananas;
		}
		else if (targetBananas < 1000){
			BananaScore.text = "0"+targetBananas;
		}
		else {
			BananaScore.text = targetBananas.ToString();
		}
		yield return new WaitForEndOfFrame();
		
		// Hands over to AnimateKMS, whose loop runs only while the type is kms.
		animScoreType = ScoreType.kms;
	}
	
	IEnumerator AnimateKMS() {
		
		int targetKMS = KMSCounter.GetKMS();
		int kmsSpeed =1;
		if(targetKMS > 500) {
			float nframes =120*secondsForEachScoreAnimation;
			kmsSpeed =Mathf.FloorToInt(targetKMS/nframes);
		}

		GameEventsManager<int>.InvokeCallback(GameEvents.PlaySound, 6);
		float currKMS = 0;
		while(currKMS<targetKMS && animScoreType == ScoreType.kms) {
			currKMS +=kmsSpeed;
			
			yield return new WaitForEndOfFrame();
			
			// Pads to six digits: 42 shows as 000042.
			if (currKMS < 10f){
				KMSScore.text = "00000"+currKMS;
			}
			else if (currKMS < 100f){
				KMSScore.text = "0000"+currKMS;
			}
			else if (currKMS < 1000f){
				KMSScore.text = "000"+currKMS;
			}
			else if (currKMS < 10000f){
				KMSScore.text = "00"+currKMS;
			}
			else if (currKMS < 100000f){
				KMSScore.text = "0"+currKMS;
			}
			else {
				KMSScore.text = currKMS.ToString();
			}

		}
		// Force to the target value
		if (targetKMS < 10){
			KMSScore.text = "00000"+targetKMS;
		}
		else if (targetKMS < 100){
			KMSScore.text = "0000"+targetKMS;
		}
		else if (targetKMS < 1000){
			KMSScore.text = "000"+targetKMS;
		}
		else if (targetKMS < 10000){
			KMSScore.text = "00"+targetKMS;
		}
		else if (targetKMS < 100000){
			KMSScore.text = "0"+targetKMS;
		}else {
			KMSScore.text = targetKMS.ToString();
		}
		
		yield return new WaitForEndOfFrame();
		
		// Hands over to AnimateTotalScore, whose loop runs only while the type is totalscore.
		animScoreType = ScoreType.totalscore;
	}
	
	IEnumerator AnimateTotalScore() {
		
		int targetBananas = BananaCount.GetBananas();
		float targetKMS = KMSCounter.GetKMS();
		// The two percent fields weight each part: with 20 and 50, 300 bananas and 1000 kms give
		// floor(0.01 * (6000 + 50000)) = 560.
		int targetTotalScore =  Mathf.FloorToInt(0.01f * (ScoreDefs.bananasPercent*targetBananas + ScoreDefs.kmsPercent*targetKMS));
		// Reaching kmsInRow adds a flat bonus, and each km past it earns scoreForExtraKms /
		// kmsExtra: with kmsInRow 800 and 40 per 100 extra, 1000 kms adds floor(200 * 0.4) = 80.
		targetTotalScore += targetKMS>=ScoreDefs.kmsInRow ? ScoreDefs.scoreForKmsInRow : 0;
		int extraTotalKms = Mathf.Max(0, Mathf.RoundToInt(targetKMS) -ScoreDefs.kmsInRow);
		float scoreOfAnExtraKM = (float)ScoreDefs.scoreForExtraKms / ScoreDefs.kmsExtra;
		targetTotalScore += Mathf.FloorToInt(extraTotalKms * scoreOfAnExtraKM);
		int totalScore = 0;
		int totalScoreSpeed =1;
		if(targetTotalScore > 500) {
			float nframes =120f*secondsForEachScoreAnimation;
			totalScoreSpeed =Mathf.FloorToInt(targetTotalScore/nframes);
		}
		int count=0;
		while(totalScore<targetTotalScore  && animScoreType == ScoreType.totalscore) {
			totalScore +=totalScoreSpeed;
			count += totalScoreSpeed;
			// A bonus for every scoreForIncrementingBanana points, whatever the step.
			if (count >= ScoreDefs.scoreForIncrementingBanana)
			{
				
				// Only the local targetBananas shown on screen grows; at most one bonus fires per
				// frame, and any excess stays in count.
				targetBananas +=	ScoreDefs.bananaIncrementForExtraScore;
				StartCoroutine(AnimateExtraBananas(targetBananas));
				count -= ScoreDefs.scoreForIncrementingBanana;
			}
			
			yield return new WaitForEndOfFrame();
			
			TotalScore.text = totalScore.ToString();
		}
		TotalScore.text = targetTotalScore.ToString();
		
		yield return new WaitForEndOfFrame();
		
		// Back to none so taps reach the buttons again; a score above the stored best is saved and
		// the stamp is shown.
		animScoreType = ScoreType.none;
		int bestScore = GameController.Instance.GPlayData.GetBestScore();
		if ( targetTotalScore > bestScore){
			GameController.Instance.GPlayData.UpdateBestScoreTo(targetTotalScore);
			AnimateSello();
		}
		
	}
	
	private bool mAnimating;
	IEnumerator AnimateScores() {
		// mAnimating is never cleared, so the sequence plays once per component and later calls
		// return at once.
		if(mAnimating)
			yield break;
		
		mAnimating = true;
		
		yield return StartCoroutine(AnimateBananas());
		yield return StartCoroutine(AnimateKMS());
		yield return StartCoroutine(AnimateTotalScore());
		// Runs after all three stages, whether they played out or were skipped by taps.
		GiveBananasAndCountRun();
	}
	
	IEnumerator AnimateExtraBananas(int targetBananas){
		// increase the banana size and put new count and the animate to the original size
		iTween.ScaleTo(BananaScore.gameObject, iTween.Hash("scale", BananaScoreDefaultScale*2, "time", BananaAnimateTime, "easeType", iTween.EaseType.linear));
		BananaScore.text = targetBananas.ToString();
		yield return new WaitForSeconds(BananaAnimateTime);
		iTween.ScaleTo(BananaScore.gameObject, iTween.Hash("scale", BananaScoreDefaultScale, "time", BananaAnimateTime, "easeType", iTween.EaseType.bounce));
		
	}
	
	void changeAlpha(Renderer r)
	{
		r.material.color=new Color(0.4f, 0.4f, 0.4f, 0.75f);
	}

	void AnimateSello(){
		
		Vector3 nScale = Sello.localScale;
		// The stamp starts at 2.5 times its stored scale and bounces back down to it.
		Sello.localScale = 2.5f*Sello.localScale;
		Sello.gameObject.SetActiveRecursively(true);
		iTween.ScaleTo(Sello.gameObject, iTween.Hash("scale", nScale, "time", 0.5f, "easetype", iTween.EaseType.bounce));
		
	}

	void GiveBananasAndCountRun() {
		// Guards the payout so coins and the run count are added once per results screen.
		if(hasGivenBananas)
			return;
		
		hasGivenBananas = true;
		GameController.Instance.GPlayData.GiveNumberOfCoins(BananaCount.GetBananas());
		GameController.Instance.GPlayData.AddRun();
	}

    private Vector3 BananaScoreDefaultScale;
    private bool _campaignsAvailable = false;

    public void UploadDidCompleteDelegate(int videoId)
    {
        // Grants BperShareVideo coins each time a video upload completes.
        GameController.Instance.GPlayData.GiveNumberOfCoins(BperShareVideo);
        GameEventsManager.InvokeCallback(GameEvents.SharedWithEP);
    }

    public void ApplifierImpactCampaignsAvailable()
    {
        Debug.Log("Videos available!");
        _campaignsAvailable = true;
    }

    public void ApplifierImpactVideoCompleted(string rewardItemKey, bool skipped)
    {
        // Only logs the reward key and skip flag; no reward is given here.
        Debug.Log("Bool value: " + skipped);
        Debug.Log("reward Item Key: " + rewardItemKey);
    }

    void showImpact()
    {
        ApplifierImpactMobile.showImpact();
    }


}
