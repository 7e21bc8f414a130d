/*
 * Store entry for a free-coins gift: on Init it shows a title and a target URL taken from the
 * good's description, and its main-currency value as the reward.
 */
using UnityEngine;
using Welderex;

[System.Serializable]
public class FreeCoinsUIItemParts
{
	public TextMesh TitleMesh;
	public TextMesh RewardMesh;
	public Transform IconPlane;
	
}

public class FreeCoinGoodUI : MonoBehaviour
{
	
	public FreeCoinsUIItemParts fCoinParts;
	public VirtualGood fcoinGood;
	
	public string URL;
	
	
	void UISetTitle()
	{
		
		// A description "Title-target" gives the title "Title" and the URL "target"; text after a
		// second '-' is dropped. Without a '-', URL keeps its earlier value.
		string[] splits = fcoinGood.VirtualGoodDescription.Split( '-' );
		fCoinParts.TitleMesh.text = splits[0];
		
		if ( splits.Length > 1 )
		{
 			URL = splits[1];
		}

	}

	void UISetReward()
	{
		// The reward shown and paid out is the good's main-currency value.
		fCoinParts.RewardMesh.text = fcoinGood.VirtualGoodMainCurrency.ToString();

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
		
		fCoinParts.IconPlane.renderer.material.mainTexture = imgTexture;

	}

	public void Init()
	{

		UpdateUI();
	}
	
	
	public int GetReward()
	{
		return fcoinGood.VirtualGoodMainCurrency;
	}

	public string GetTitle()
	{
		return fcoinGood.VirtualGoodTitle;
	}
	

}
