/*
 * Keeps the run's banana total in a static field, so GetBananas works without an instance, and
 * writes every change to the counter text. Awake sets Instance and zeroes the total.
 */
using UnityEngine;

public class BananaCount : MonoBehaviour {
	public static BananaCount Instance;
	private static int nBananas;
	
	public TextMesh counter;
	
	public CarPowerUps				pupsRef;

	public Transform				multiplier;
	public TextMesh					multiplierCounter;

	
	private int	mFactor =1;
	void Awake()
	{
		Instance = this;
		ResetBananaCount();
	}
	
	void UpdateGuiCount() {
		counter.text = nBananas.ToString();
	}
	
	void ResetBananaCount()
	{
		nBananas = 0;
		UpdateGuiCount();
		
		ResetFactorAndHideMultiplier();
	}
	
	public void AddBanana()
	{
		nBananas++;
		UpdateGuiCount();
	}
	
	public void AddBananas(int amount)
	{	
		// Only this path applies the multiplier: with factor 3, AddBananas(5) adds 15, while
		// AddBanana always adds 1.
		amount*=mFactor;
		nBananas+= amount;
		UpdateGuiCount();
	}

	public void SetFactorAndShowMultiplier(int factor)
	{
		mFactor = factor;
		multiplierCounter.text = mFactor.ToString();

		
		multiplier.gameObject.SetActiveRecursively(true);
		iTween.ScaleTo(multiplier.gameObject, new Vector3(0.2424304f, 0.6095651f, 1.531001f), 0.2f);
	}
	
	public void ResetFactorAndHideMultiplier()
	{
		multiplier.gameObject.SetActiveRecursively(false);
		multiplier.localScale=Vector3.zero;
		
		mFactor=1;
	}
	
	public void SubtractBananas(int amount)
	{
		// At zero it returns before touching the text; otherwise the result is clamped, so 4 minus
		// 10 leaves 0.
		if(nBananas == 0)
			return;
		
		nBananas-=amount;
		
		if(nBananas < 0)
			nBananas = 0;
		
		UpdateGuiCount();
	}
	
	public static int GetBananas()
	{
		return nBananas;
	}
}
