/// <summary>
/// Text and reward for one trophy banner, queued by TrophieManager.
/// </summary>
public class TrophieInfo {
	
	public string mTrophie_Info;
	public int mTrophie_reward;
	
	public TrophieInfo(string t, int r){
		mTrophie_Info = t;
		mTrophie_reward = r;
	}
	
}
