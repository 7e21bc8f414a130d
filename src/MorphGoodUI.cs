/*
 * Store entry for one morph upgrade: it reads the saved level, then shows the name, the price of
 * that level's good, and a green bar sized by level. Update redraws the bar every frame.
 * UpgradeLevel raises the level locally and in the saved data.
 */
using UnityEngine;
using Welderex;

[System.Serializable]
public class MorphUIItemParts
{
	public TextMesh TitleMesh;
	public TextMesh PriceMesh;
	public Transform IconPlane;
	public Transform UpgradeBarParent;
}

public class MorphGoodUI : MonoBehaviour
{
	/// <summary>
	/// Per-level x shift of the green bar; doubled in UISetLevelBar.
	/// </summary>
	private const float upLevellocalPosOffset = 0.0825f;
	/// <summary>
	/// Per-level x scale of the green bar.
	/// </summary>
	private const float upLevellocalScaleOffset = 0.3f;

	
	public MorphUIItemParts mUpParts;
	public MorphLevelsPack LevelsPack;
	
	private int currentLevel;
	
	void Update()
	{
		UISetLevelBar();
	}
	
	void UISetTitle()
	{
		mUpParts.TitleMesh.text = LevelsPack.MorphName;
	}

	void UISetPrice()
	{
		// vgLevels must hold an entry for the current level, or the indexer throws
		// KeyNotFoundException.
		mUpParts.PriceMesh.text = LevelsPack.vgLevels[currentLevel].VirtualGoodMainCurrency.ToString();
	}

	void UISetLevelBar()
	{
		Transform bar = mUpParts.UpgradeBarParent.FindChild( "GreenBar" );
		
		Vector3 newLocalPos = bar.localPosition;
		// At level 2, x is -0.48 + 2×2×0.0825 = -0.15 and the scale below is 0.3×2 = 0.6; at level
		// 0 the bar has zero width.
		newLocalPos.x = -0.48f + 2*currentLevel*upLevellocalPosOffset;
		bar.localPosition = newLocalPos;
		
		
		Vector3 newLocalScale = bar.localScale;
		newLocalScale.x = upLevellocalScaleOffset * currentLevel;
		bar.localScale = newLocalScale;
		
	}
	
	
	void UpdateUI()
	{
		UISetTitle();
		UISetPrice();
		UISetLevelBar();
	}
	
	void FindCurrentLevel()
	{
		currentLevel = GameController.Instance.GPlayData.GetLevelForMorph( LevelsPack.mType );
		
	}
	
	
	public void SetIcon( byte[] imageData )
	{
		Texture2D imgTexture = new Texture2D( 233, 206 );
		
		imgTexture.LoadImage( imageData );
		
		mUpParts.IconPlane.renderer.material.mainTexture = imgTexture;

	}

	public void Init()
	{
		FindCurrentLevel();
		
		UpdateUI();
	}
	
	
	public void UpgradeLevel()
	{
		
		// Nothing here stops the level from passing 3; IsOnMaxUpgrade is the check available to
		// callers.
		currentLevel ++;
		GameController.Instance.GPlayData.AddLevelForMorph ( LevelsPack.mType  );
		
		UpdateUI();
		
	}
	
	
	public MorphStateType GetMyType()
	{
		return LevelsPack.mType;
	}

	public int GetCurrentUpgradeLevel()
	{
		return currentLevel;
	}
	
	
	public bool IsOnMaxUpgrade()
	{
		return currentLevel == 3;
	}
	

}
