/*
 * Values that GameController.SaveInGameData copies from the running game so the run can be
 * restored.
 */
using UnityEngine;

public class InGameRestoreData  {
	public int    mEnvGroupIdx;
	public int    mEnvId;
	public int    mSectorId;
	public int    mHP;
	public float  mKms;
	public float  mSpeed;
	
	public InGameRestoreData(){}
}
