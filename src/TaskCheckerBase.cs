using UnityEngine;
using System.Collections;

/// <summary>
/// A checker listens for game events while running and reports completion once through
/// TaskCompleted.
/// </summary>
public abstract class TaskCheckerBase {
	protected bool mLoadStateOnStart; //IF TrueLoad last state when check manager is Activated
	protected bool mRunning;

	protected TaskCheckerBase(taskType tType, int id)
	{
		mtType = tType;
		mID = id;
		mLoadStateOnStart = false;
		mRunning = false;
	}
	protected taskType mtType { get; set; }
	protected int mID { get; set; }

	/// <summary>
	/// Marks the task completed and then stops, so the checker removes its listeners and saves its
	/// state.
	/// </summary>
	protected virtual void TaskCompleted()
	{
		GameController.Instance.TaskAdmin.MarkTaskCompleted(mtType, mID);
		Stop();
	}

	
	/// <summary>
	/// Runs as a coroutine. Each override returns at once if already running, so a repeated Start
	/// never adds a second set of listeners.
	/// </summary>
	public virtual IEnumerator Start() { yield break;}
	public virtual void LoadState(){} //Override only if needed
	public virtual void SaveState(){} //Override only if needed
	public virtual void Stop() { } //Need for Some cases with Callbacks (Colliders etc.. )
	public void LoadStateOnStart() { mLoadStateOnStart = true; }

	public bool IsRunning() { return mRunning; }
}
