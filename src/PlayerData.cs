/*
 * Persists player progress in PlayerPrefs. GameplayData's constructor caches power-up stock and
 * level for each PowerUpType, morph levels, run count, popup and Everyplay flags, and best score.
 * Get_orDefaultSet_IntFromKey writes a default for any missing key. Setters for cached values
 * update both the field and PlayerPrefs, while charges, streak, flags and gifts are read from
 * PlayerPrefs on each call. Power-up changes raise GameEventsManager<PowerUpType, int> events, and
 * coins go through IAP rather than local keys.
 */
using UnityEngine;
using Welderex;
using System;
using System.Collections.Generic;

/// <summary>
/// Plain value pair; GameplayData stores a power-up's stock in x and its level in y.
/// </summary>
public struct int2
{
    public int x;
    public int y;

    public int2(int xx, int yy)
    {
        x = xx;
        y = yy;
    }
}

public class GameplayData {
	//Define all the keys
    private const string coinsKey = "dmb_coins";
    private const string hasCablesKey = "dmb_cables";
    private const string nChargesKey = "dmb_ncharges";
    /// <summary>
    /// Used as suffixes: a power-up's key is its enum name followed by stockendKey or levelendKey.
    /// </summary>
    private const string stockendKey = "dmb_stock";
    private const string levelendKey = "dmb_level";
    private const string tutoKey = "dmb_tutorial";
    private const string morphLevelKey = "dmb_morphLevel";
    private const string nRunsKey = "dmb_nRuns";
    private const string everyplayactKey = "dmb_everyplay_act";
    private const string pupAgeShownKey = "dmb_pupAge";
    private const string bestScoreKey = "dmb_bestkms";
    private const string lastDayPlayed = "dmb_lastday";
    private const string ndaysplayedKey = "dmb_ndaysinrow";
    private const string rewardcompKey = "dmb_rewardcomp";
    private const string videoInGameplayed = "dmb_vingame";
    private const string edadpopupshown = "dmb_edadpopup";

    /// <summary>
    /// Only PowerUpType values other than None are loaded as keys.
    /// </summary>
    private Dictionary<PowerUpType, int2> pUps_Stock_Level;
    private Dictionary<MorphStateType, int> morphs_level;

    private int nRuns;
    /// <summary>
    /// 1 means active and 2 inactive, following the setters below.
    /// </summary>
    private int EveryplayActive;
    private int PupAgeShown;
    private int bestScore;
    /// <summary>
    /// Not persisted, so every new GameplayData starts outside a tournament.
    /// </summary>
    private bool OnTournament;
    
    public GameplayData()
    {        
        //populate data structures (if this is the first time, populate with the default values)
        pUps_Stock_Level = new Dictionary<PowerUpType, int2>(); 
        //get all the enum types for powerup
        PowerUpType[] pupvalues = (PowerUpType[])Enum.GetValues(typeof(PowerUpType));
        for (int i = 0; i < pupvalues.Length; i++)
        {
            // Because None is skipped, the power-up getters and setters throw KeyNotFoundException
            // for PowerUpType.None.
            if( pupvalues[i] == PowerUpType.None ) continue;//ignore none type     
               
            string PupTypeString = pupvalues[i].ToString();
            string stockkey = PupTypeString + stockendKey;
            string levelkey = PupTypeString + levelendKey;
            // On first run this stores 0 stock and 0 level for each type, so the keys exist
            // afterwards.
            pUps_Stock_Level.Add(pupvalues[i], new int2( 
                Get_orDefaultSet_IntFromKey(stockkey, 0),  
                Get_orDefaultSet_IntFromKey(levelkey, 0) ) );
        } 

        morphs_level = new Dictionary<MorphStateType, int>();
        // Only these three morph types are loaded; the morph methods log and ignore any other
        // value.
        morphs_level.Add(MorphStateType.morphUp, Get_orDefaultSet_IntFromKey(MorphStateType.morphUp.ToString() + morphLevelKey, 0));
        morphs_level.Add(MorphStateType.morphDown, Get_orDefaultSet_IntFromKey(MorphStateType.morphDown.ToString() + morphLevelKey, 0));
        morphs_level.Add(MorphStateType.morphSkinny, Get_orDefaultSet_IntFromKey(MorphStateType.morphSkinny.ToString() + morphLevelKey, 0));

        nRuns = Get_orDefaultSet_IntFromKey(nRunsKey, 0);
        PupAgeShown = Get_orDefaultSet_IntFromKey(pupAgeShownKey, 0);
        EveryplayActive = Get_orDefaultSet_IntFromKey(everyplayactKey, 1);
        bestScore = Get_orDefaultSet_IntFromKey(bestScoreKey, 0);
        OnTournament = false;
    }
    /*
	 * Cables area 
	 */ 	
    public bool PlayerHasCables(){
        // Presence of the key is the flag; its value is not read.
        return PlayerPrefs.HasKey( hasCablesKey );
    }
    public void PlayerBoughtCables(){
        PlayerPrefs.SetInt(hasCablesKey, 1);
    }
    /*
	 * Tutorial area 
	 */
    public bool HasShownTutorial(){
        return PlayerPrefs.HasKey( tutoKey );
    }
    public void SetToShownTutorial(){
        PlayerPrefs.SetInt(tutoKey, 1);
    }
    public void TurnOnTutorial(){
        // Deleting the key makes HasShownTutorial return false again.
        if( HasShownTutorial() )
            PlayerPrefs.DeleteKey(tutoKey);        
    }
    /*
	 * Charges area 
	 */
    public int GetNumberOfCharges(){
        // A missing key returns 0 without writing it.
        return PlayerPrefs.GetInt(nChargesKey, 0);  
    }
    public void SetNumberOfCharges(int n){
        PlayerPrefs.SetInt(nChargesKey, n);
    }

    /*
     * Powerups area 
	*/
    public int GetLevelForPowerUp(PowerUpType pupType)
    {
        return pUps_Stock_Level[pupType].y;
    }
    public void AddLevelForPowerUp(PowerUpType pupType)
    {
        // int2 is a struct, so the indexer returns a copy that must be written back after changing
        // y. Without that, the cache would keep the old level.
        int2 temp = pUps_Stock_Level[pupType];
        // Unlike morphs, power-up levels have no upper cap here.
        temp.y += 1;
        pUps_Stock_Level[pupType] = temp;
        PlayerPrefs.SetInt( pupType.ToString() + levelendKey, temp.y );
        // Listeners receive the new level after it is saved. For example, a level of 2 raises
        // PupUpgraded with 3.
        GameEventsManager<PowerUpType, int>.InvokeCallback(GameEvents.PupUpgraded, pupType, temp.y);
    }
    public void SetLevelForPowerUp(PowerUpType pupType, int level ){
        int2 temp = pUps_Stock_Level[pupType];
        temp.y = level;
        pUps_Stock_Level[pupType] = temp;
        PlayerPrefs.SetInt(pupType.ToString() + levelendKey, level);
        // The event fires even when level equals the stored value.
        GameEventsManager<PowerUpType, int>.InvokeCallback(GameEvents.PupUpgraded, pupType, level);
    }
    public int GetStockForPowerUp(PowerUpType pupType)
    {
        return pUps_Stock_Level[pupType].x;
    }
    public void AddStockForPowerUp(PowerUpType pupType)
    {
        int2 temp = pUps_Stock_Level[pupType];
        // Has no cap and no lower bound; SetStockForPowerUp is the only way to reduce stock.
        temp.x++;
        pUps_Stock_Level[pupType] = temp;
        PlayerPrefs.SetInt(pupType.ToString()+stockendKey, temp.x);
        GameEventsManager<PowerUpType, int>.InvokeCallback(GameEvents.OnPUPStockChange, pupType, temp.x);        
    }   
    public void SetStockForPowerUp(PowerUpType pupType, int stock)
    {
        int2 temp = pUps_Stock_Level[pupType];
        temp.x = stock;
        pUps_Stock_Level[pupType] = temp;
        PlayerPrefs.SetInt(pupType.ToString() + stockendKey, stock);
        // Raises the same stock event as AddStockForPowerUp, carrying the new absolute stock.
        GameEventsManager<PowerUpType, int>.InvokeCallback(GameEvents.OnPUPStockChange, pupType, stock);
    }

    /*
     * Morph area 
    */
    public int GetLevelForMorph(MorphStateType type) {
        if(!morphs_level.ContainsKey(type)){
            Debug.Log("GplayDATA: GetLevelForMorph UNRECOGNIZED MORPH LEVEL " + type);
            return 0;
        }
        return morphs_level[type];
    }

    public void AddLevelForMorph(MorphStateType type) {
        if(!morphs_level.ContainsKey(type)){
            Debug.Log("GplayDATA: AddLevelForMorph UNRECOGNIZED MORPH LEVEL " + type);
            return;
        }
        // Caps at 3: a level of 2 becomes 3, and any further call logs and leaves it at 3.
        if( morphs_level[type] == 3 ) {
            Debug.Log("GplayDATA: AddLevelForMorph MORPH LEVEL FOR "+type+" IS ALREADY ON MAXIMUM");
            return;
        }
        morphs_level[type] += 1;
        PlayerPrefs.SetInt(type.ToString() + morphLevelKey, morphs_level[type]);
    }
    /*
	 * Coins area
	 */
    public int GetNumberOfCoins(){
        // The balance comes from IAP, not PlayerPrefs.
        return IAP.GetCurrentUserMainBalance();
    }
    public void GiveNumberOfCoins(int nCoins){
        IAP.GiveCurrency(nCoins, Currency.MainCurrency, new Welderex.Action(AppSession.GiveMoneyResponse));
    }
    public void ResetNumberOfCoins(){
        // Spends exactly the balance read at call time. The outcome arrives through
        // AppSession.ResetMoneyResponse.
        SpendNumberOfCoins(GetNumberOfCoins());
    }
    public void SpendNumberOfCoins(int nCoins){
        // Requests the spend from IAP; this method does not check that the balance covers nCoins.
        IAP.UseCurrency(nCoins, Currency.MainCurrency, new Welderex.Action(AppSession.ResetMoneyResponse));
    }

	/*
	 * NUMBER OF RUNS DATA 
	 */
    public int GetNRuns() {
        return nRuns;
    }
    public void AddRun(){
        nRuns += 1;
        PlayerPrefs.SetInt(nRunsKey, nRuns);
    }
    public void ResetNRuns(){
        nRuns = 0;
        PlayerPrefs.SetInt(nRunsKey, nRuns);
    }
	/*
	 * Pop Up Age area
	 */
    public bool GetPopUpAgeShown(){
        // Only 1 counts as shown; 0 is the default.
        return PupAgeShown == 1 ? true : false;//0 default means not shown, if already shown write 1
    }
    public void SetToShownPopUpAge(){
        PupAgeShown = 1;
        PlayerPrefs.SetInt(pupAgeShownKey, 1);
    }
	/*
	 * everyplay area
	 */
    public bool GetEveryPlayActive(){
        return EveryplayActive == 1 ? true : false;//1 active (default), 2 is not active
    }
    public void SetEveryPlayToActive(){
        EveryplayActive = 1;
        PlayerPrefs.SetInt(everyplayactKey, 1);
    }
    public void SetEveryPlayToInactive(){
        EveryplayActive = 2;
        PlayerPrefs.SetInt(everyplayactKey, 2);
    }
    /*
     * best score area
    */
    public int GetBestScore() {
        return bestScore;
    }
    public void UpdateBestScoreTo(int newscore) {
        // Overwrites unconditionally, so the caller must compare with the old best first.
        bestScore = newscore;
        PlayerPrefs.SetInt(bestScoreKey, bestScore);
    }
    /*
     * last day played area
     * */
    public void SetLastDayPlayed(int day) {
        PlayerPrefs.SetInt(lastDayPlayed, day);
    }
    public int GetLastDayPlayed() {
        // The -2 default never equals a DayOfYear (1 to 366), so the first call always takes the
        // streak-reset branch.
        return PlayerPrefs.GetInt(lastDayPlayed, -2);
    }
    public int GetNDaysPlayedInRow() {
        return PlayerPrefs.GetInt(ndaysplayedKey, 0);
    }
    public void SetNDaysPlayedInRow(int days) {
        PlayerPrefs.SetInt(ndaysplayedKey, days);
    }
    /*
     * Number days played area
     * */
    public bool UpdateNDaysPlayedInRow() {
        int LastDayPlayed = GetLastDayPlayed();
        // Yesterday is taken from the date, so Dec 31 (365) then Jan 1 (1) keeps the streak.
        int Now = DateTime.Now.DayOfYear;
        // A second call on the same day changes nothing and returns false.
        if( LastDayPlayed == Now ) return false;

        // Example: last day 40 and today 41 turns a streak of 3 into 4 and returns true. A last
        // day of 38 resets it to 0.
        if(LastDayPlayed == DateTime.Now.AddDays(-1).DayOfYear ) {
            SetLastDayPlayed(Now);
            int NDaysPlayed = GetNDaysPlayedInRow();
            // Returns true only on this path, when the streak grew.
            PlayerPrefs.SetInt(ndaysplayedKey, NDaysPlayed + 1);
            return true;
        }
        else {//streak broken, start again
            SetLastDayPlayed (Now);
            // The reset also runs the first time the method is called.
            PlayerPrefs.SetInt(ndaysplayedKey, 0);
            return false;
        }
    }
    /*
	 * SETTINGS AREA
	 */
    public void SetRewardCompleted()
    {
        PlayerPrefs.SetInt(rewardcompKey, 1);        
    }
    public bool AreRewardsCompleted()
    {
        // Only a stored 1 counts as completed.
        return PlayerPrefs.GetInt(rewardcompKey, 0) == 1 ? true : false;
    }
    public void EnterTournament() {
        OnTournament = true;
    }
    public void ExitTournament() {
        OnTournament = false;
    }
    public bool IsOnTournament() {
        return OnTournament;
    }
    /*
     * video in game area 
     */
    //write if player has played a video during game play
    public bool HasVideoOnInGamePlayed (){
        // Any nonzero stored value counts as played.
        return PlayerPrefs.GetInt(videoInGameplayed, 0) == 0 ? false : true;
    }
    public void SetVideoOnInGamePlayed(){
        PlayerPrefs.SetInt(videoInGameplayed, 1);
    }
    /*
     * age area
    */
    public bool HasShownEdadPopUp(){
        return PlayerPrefs.GetInt(edadpopupshown, 0) == 0 ? false : true;
    }
    public void SetShownEdadPopUp() {
        PlayerPrefs.SetInt(edadpopupshown, 1);    
    }
    /*
     * Gifts area
    */
    public void SetFreeGift(string gift) {
        // The gift string itself is the PlayerPrefs key, so it must not collide with the other
        // keys. GetFreeGift checks only presence.
        PlayerPrefs.SetInt(gift, 1);    
    }
    public bool GetFreeGift(string gift) {
        return PlayerPrefs.HasKey(gift);
    }


    /// <summary>
    /// Writing the default on first access makes later HasKey checks see the key.
    /// </summary>
    private int Get_orDefaultSet_IntFromKey(string key, int defaultvalue){
        if (PlayerPrefs.HasKey(key)){
            return PlayerPrefs.GetInt(key);
        }else{
            PlayerPrefs.SetInt(key, defaultvalue);
            return defaultvalue;
        }
    }
}
