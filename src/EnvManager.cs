/*
 * Chooses the active environment group and hands placement to a CEINormal or CEITutorial
 * instantiator. Init decides between a tutorial and a normal start and picks the starting group.
 * ChangeEGroup switches groups, keeps the old group in mPrevGroup and sets a flag; FreeMemory
 * clears that flag, unloads the old group and empties the pool trash. Indexes below m_SubwayCut
 * are standard groups and the rest are subways groups. mGroupIdxPool holds the standard indexes
 * not used since the last refill, so standard groups rotate before repeating.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnvManager : MonoBehaviour {
	
	public GroupOfEnvironments[] GroupsOfEnv;
	public GroupOfEnvironments TutorialGroup;
	
	/// <summary>
	/// Index of the first subways group; for example, 5 groups with a cut of 3 give standard groups
	/// 0–2 and subways groups 3–4.
	/// </summary>
	public int m_SubwayCut;
	
	public int IndexofNewStartGroup;
	public int nRunsForNewStartGroup = 3;
	
	private CEActiveGroup mCurrentGroup;
	private CEActiveGroup mPrevGroup;
	
	private CEInstantiatorBase mInstantiator;
	
	private int mCurrentEnv;
	private int mCurrentSector;
	
	private List<int> mGroupIdxPool;
	
	private int mCurrentEGroupIdx;
	private int mNSubwaysEnvs;
	private bool mNeedFreeMemory;
	private bool mOnTutorial;
	private bool mHasRestoredAlready;
	
	public bool IsGroupReady(){
		return mCurrentGroup.IsReady();
	}
	
	public bool IsOnTutorial(){
		return mOnTutorial;
	}
	
	public int GetEGroupIdx(){
		return mCurrentEGroupIdx;
	}
	
	public int GetCurrentSectorId(){
		return mCurrentSector;
	}
	public int GetCurrentEnvId(){
		return mCurrentEnv;
	}
	
	public void SetCurrentSectorAndEnvironmentTo(int sector, int env){
		mCurrentEnv = env;
		mCurrentSector = sector;
	}
	
	public void Init(){
		mNSubwaysEnvs = GroupsOfEnv.Length - m_SubwayCut;
		
		// A cut larger than the group count would give a negative count, which is clamped to 0.
		if(mNSubwaysEnvs < 0)
			mNSubwaysEnvs = 0;
		
		mGroupIdxPool = new List<int>();
		
		InitIndexPool();
		
		if(GameController.Instance.GPlayData.HasShownTutorial()){
			mOnTutorial = false;
			
			// A restored run resumes its saved group. Otherwise, after more than
			// nRunsForNewStartGroup runs (3 by default) play starts at IndexofNewStartGroup, and
			// before that at group 0.
			if(GameController.Instance.NeedToRestoreDataToInGame())
			{
				UpdateGroupIdx(GameController.Instance.mInGameData.mEnvGroupIdx);
			}
			else
			{
				if(GameController.Instance.GPlayData.GetNRuns() > nRunsForNewStartGroup)
					UpdateGroupIdx(IndexofNewStartGroup);
				else
					UpdateGroupIdx(0);
			}
			
			mInstantiator = new CEINormal();
			// Normal starts load without waits, so the whole group is loaded inside the
			// constructor before the first placement.
			mCurrentGroup = new CEActiveGroup(GroupsOfEnv[mCurrentEGroupIdx], false);
		}
		else{
			// The tutorial curve is applied here because UpdateGroupIdx, which applies the curve
			// for every other group, isn't called on this path.
			LevelLoader.Instance.StartCoroutine(LevelLoader.Instance.CurveWorldAnimation(TutorialGroup.cProps));
			
			mOnTutorial = true;
			mInstantiator = new CEITutorial();
			mCurrentGroup = new CEActiveGroup(TutorialGroup, false);
		}
		
		mNeedFreeMemory = false;
		mHasRestoredAlready = false;
	}
	
	private void InitIndexPool(){
		mGroupIdxPool.Clear();
		
		for(int i = 0; i < m_SubwayCut; i ++)
			mGroupIdxPool.Add(i);
	}
	
	private void UpdateGroupIdx(int newIdx){
		mCurrentEGroupIdx = newIdx;
		LevelLoader.Instance.StartCoroutine(LevelLoader.Instance.CurveWorldAnimation(GroupsOfEnv[mCurrentEGroupIdx].cProps));
		
		// Only standard indexes are ever in the pool, so choosing a subways group leaves the pool
		// unchanged.
		if(mGroupIdxPool.Contains(mCurrentEGroupIdx)){
			mGroupIdxPool.Remove(mCurrentEGroupIdx);
		}
	}
	
	private void UseNextStandardGroup(){
		int newGroupIdx;
		
		// Once every standard group has been used, the pool is refilled and group 0 is taken;
		// UpdateGroupIdx then removes 0 from the new pool.
		if(mGroupIdxPool.Count == 0){
			InitIndexPool();
			newGroupIdx = 0;
		}
		else{
			System.Random Rand = new System.Random();
			newGroupIdx = mGroupIdxPool[Rand.Next(mGroupIdxPool.Count)];
		}
		
		UpdateGroupIdx(newGroupIdx);
	}
	
	/// <summary>
	/// Returns false when there is no other group to move to. Returns true when a new group has
	/// started loading with waits and the old one is waiting to be freed.
	/// </summary>
	public bool ChangeEGroup(bool ToSubways){
		
		// Leaving the tutorial always goes to group 0, whatever ToSubways says.
		if(mOnTutorial){
			GameController.Instance.GPlayData.SetToShownTutorial();
			
			mOnTutorial = false;
			
			UpdateGroupIdx(0);
					
			mPrevGroup = mCurrentGroup; 
			mCurrentGroup = new CEActiveGroup(GroupsOfEnv[mCurrentEGroupIdx], true);
			
			mInstantiator = new CEINormal();
			
			mNeedFreeMemory = true;
			
			return true;
		}
		
		if(GroupsOfEnv.Length == 1) return false;
		
		bool isOnSubway = mCurrentEGroupIdx >= m_SubwayCut;
		
		if(!ToSubways){
			if(mNSubwaysEnvs == 0)
			{	
				// With no subways groups, two groups simply alternate between 0 and 1, and more
				// groups are drawn through the pool.
				if(GroupsOfEnv.Length == 2){
					UpdateGroupIdx((mCurrentEGroupIdx + 1) % GroupsOfEnv.Length);
				}
				else{
					UseNextStandardGroup();
				}
			}
			else if(isOnSubway){
				UseNextStandardGroup();
			}
			else{
				// On this path at least one subways group exists, so two groups in total or a cut
				// of 1 leaves the current standard group as the only one.
				if(GroupsOfEnv.Length == 2) return false;
				
				if(m_SubwayCut == 1) return false;
				
				UseNextStandardGroup();
			}
		}
		else{
			if(GroupsOfEnv.Length == 2){
				if(isOnSubway) return false;
				
				UpdateGroupIdx(m_SubwayCut);
			}
			else{
				if(isOnSubway){		
					if(mNSubwaysEnvs == 1)
						return false;
					
					int newEnvGroup;
					
					if(mNSubwaysEnvs == 2)
					{
						// Two subways groups alternate; with a cut of 3 and the current group at
						// 4, ((4-3+1)%2)+3 gives 3.
						newEnvGroup = ((mCurrentEGroupIdx - m_SubwayCut + 1) % mNSubwaysEnvs) + m_SubwayCut;
					}
					else
					{
						do{
						// Random.Range with integers excludes the upper bound, so the length lets
						// every subway group be chosen.
						newEnvGroup = Random.Range(m_SubwayCut, GroupsOfEnv.Length);
						}while(newEnvGroup == mCurrentEGroupIdx);
					}
					
					UpdateGroupIdx(newEnvGroup);
				}
				else{
					// From a standard group, any subways group can be chosen, each with the same
					// chance.
					UpdateGroupIdx(Random.Range(m_SubwayCut, GroupsOfEnv.Length));
				}
			}
		}
		
		mPrevGroup = mCurrentGroup; 
		// The new group loads with waits, so IsGroupReady stays false for a while after this
		// returns true.
		mCurrentGroup = new CEActiveGroup(GroupsOfEnv[mCurrentEGroupIdx], true);
		
		mNeedFreeMemory = true;
		
		return true;
	}
	
	public GameObject InstantiateEnvironment(ERotType srtype, Transform relativeEnvironment, bool IsNewGroup = false){
		
		// Only the first placement of a restored run uses the saved env and sector; every later
		// call draws normally.
		if( !mHasRestoredAlready && GameController.Instance.NeedToRestoreDataToInGame())
		{
			mHasRestoredAlready = true;
			return mInstantiator.InstantiateNextEnvironment_Specific(srtype, relativeEnvironment, ref mCurrentGroup, IsNewGroup, GameController.Instance.mInGameData.mEnvId, GameController.Instance.mInGameData.mSectorId);
		}
		
		return mInstantiator.InstantiateNextEnvironment(srtype, relativeEnvironment, ref mCurrentGroup, IsNewGroup);
	}
	
	public IEnumerator RecycleEnvironment(GameObject Scene){
		Transform sector = Scene.transform.Find("Sector/MySector");
		
		if(sector == null){
			ObjectPoolManager.DestroyPooled(Scene);
		}
		else{
			// The sector is moved out from under the environment and handed to OManager, so it is
			// no longer a child when the environment goes back to its pool.
			sector.parent = this.transform;
			
			LevelLoader.Instance.OManager.RecycleSector(sector);
			
			yield return new WaitForSeconds(0.05f);
			
			ObjectPoolManager.DestroyPooled(Scene);
		}	
	}
	
	public bool NeedToFreeMemory(){
		return mNeedFreeMemory;
	}
	
	public IEnumerator FreeMemory(){
		
		if(!mNeedFreeMemory)
			yield break;
		
		// The flag is cleared before the first yield, so a second call made while this one runs
		// returns at once.
		mNeedFreeMemory = false;
		
		if(mPrevGroup != null){
			yield return StartCoroutine(mPrevGroup.UnloadGroup());
		}
		
		yield return StartCoroutine(ObjectPoolManager.Instance.m_trash.EmptyTrashCycle());
		
		// The old group is dropped only after its unload and the trash cycle have finished.
		mPrevGroup = null;
	}
}
