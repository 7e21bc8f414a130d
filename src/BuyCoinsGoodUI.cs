/*
 * Component for a coin store entry that holds its VirtualGood; Init runs the title and reward
 * setters, and SetIcon decodes image bytes into a texture.
 */
using UnityEngine;
using Welderex;

public class BuyCoinsGoodUI : MonoBehaviour
{
	public VirtualGood fcoinGood;
	
	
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
	
	
	

}
