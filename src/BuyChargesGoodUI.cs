/*
 * Holds one charges store entry bought with coins: price defaults to 4000 unless set in the
 * Inspector, and nCharges is what ChargesView.BuyWithBananas adds.
 */
using UnityEngine;
using Welderex;

public class BuyChargesGoodUI : MonoBehaviour
{
	public VirtualGood chargesGood;
	public int nCharges;	
	
	public int price = 4000;
	
	void UISetTitle()
	{

	}

	void UISetReward()
	{

	}
	
	void UpdateUI()
	{
		UISetTitle();
		UISetReward();
	}
	
	public void SetIcon( byte[] imageData )
	{
		Texture2D imgTexture = new Texture2D( 233, 206 );
		imgTexture.LoadImage( imageData );
	}

	public void Init()
	{
		UpdateUI();
	}
	
	
	public int GetPrice()
	{
		return price;
	}
	
	public int GetNCharges()
	{
		return nCharges;
	}
	
	

}
