/*
 * Store entry for one power-up: it reads the saved upgrade level and stock, then shows the name,
 * the current level's price and description, the upgrade cost, a level bar and the stock count.
 * UpgradeLevel and AddStock change the local value, save it, and redraw. Prices come from vgLevels
 * keyed by level: the main currency for the item and the secondary currency for the upgrade.
 */
using UnityEngine;
using Welderex;

[System.Serializable]
public class PowerUpUIItemParts
{
	public TextMesh TitleMesh;
	public TextMesh StockMesh;
	public TextMesh PriceMesh;
	public Transform IconPlane;
	public Transform Expansion;
	public Transform UpgradeBarParent;
}

public class PowerUpGoodUI : MonoBehaviour
{
	/// <summary>
	/// Per-level x shift of the green bar.
	/// </summary>
	private const float upLevellocalPosOffset = 0.08f;
	/// <summary>
	/// Per-level x scale of the green bar.
	/// </summary>
	private const float upLevellocalScaleOffset = 0.16f;

	
	public PowerUpUIItemParts pUpParts;
	public PowerUpLevelsPack LevelsPack;
	
	private int currentLevel;
	private int currentStock;
	
	void UISetTitle()
	{
		pUpParts.TitleMesh.text = LevelsPack.PowerUpName;
	}

	void UISetPrice()
	{
		Debug.Log ("UISetPrice: LEVEL FOR " + LevelsPack.pType + " IS = " + currentLevel);
		
		// Reads vgLevels even at the top level, so the pack needs an entry for every level up to
		// 6.
		pUpParts.PriceMesh.text = LevelsPack.vgLevels[currentLevel].VirtualGoodMainCurrency.ToString();
	}
	
	void UISetDescription()
	{
		// Blank at the top level; below it, shows the current level's good description.
		pUpParts.Expansion.FindChild("ItemUpgradeDesc2").GetComponent<TextMesh>().text = IsOnMaxUpgrade()?string.Empty:LevelsPack.vgLevels[currentLevel].VirtualGoodDescription;
	}
	
	void UISetLevelBar()
	{
		Transform bar = pUpParts.UpgradeBarParent.FindChild( "GreenBar" );
		
		Vector3 newLocalPos = bar.localPosition;
		// At level 3, x is -0.48 + 3×0.08 = -0.24 and the scale below is 0.16×3 = 0.48; at level 6
		// these are 0 and 0.96.
		newLocalPos.x = -0.48f + currentLevel*upLevellocalPosOffset;
		bar.localPosition = newLocalPos;
		
		
		Vector3 newLocalScale = bar.localScale;
		newLocalScale.x = upLevellocalScaleOffset * currentLevel;
		bar.localScale = newLocalScale;
		
	}
	
	
	void UISetUpgradePrice()
	{
		// Shows the secondary-currency cost of the current level's good, or blank at the top
		// level.
		pUpParts.Expansion.FindChild("ItemUpgradePrice").GetComponent<TextMesh>().text = IsOnMaxUpgrade()?string.Empty:LevelsPack.vgLevels[currentLevel].VirtualGoodSecondaryCurrency.ToString();
	}
	
	void UISetStock()
	{
		pUpParts.StockMesh.text = currentStock.ToString();
	}
	
	
	
	void UpdateUI()
	{
		UISetTitle();
		UISetPrice();
		UISetDescription();
		UISetLevelBar();
		UISetUpgradePrice();
		UISetStock();
	}
	
	void FindCurrentLevel()
	{
		currentLevel = GameController.Instance.GPlayData.GetLevelForPowerUp( LevelsPack.pType );
		Debug.Log ("LEVEL FOR " + LevelsPack.pType + " IS = " + currentLevel);
	}
	
	void FindCurrentStock()
	{
		currentStock = GameController.Instance.GPlayData.GetStockForPowerUp( LevelsPack.pType );
	}
	
	public void SetIcon( byte[] imageData )
	{
		Texture2D imgTexture = new Texture2D( 233, 206 );
		
		imgTexture.LoadImage( imageData );
		
		pUpParts.IconPlane.renderer.material.mainTexture = imgTexture;

	}

	public void Init()
	{
		// Level and stock are read before UpdateUI because its setters display them.
		FindCurrentLevel();
		
		FindCurrentStock();
		
		UpdateUI();
	}
	
	
	public void UpgradeLevel()
	{
		
		currentLevel ++;
		// Saves the new absolute level rather than an increment.
		GameController.Instance.GPlayData.SetLevelForPowerUp ( LevelsPack.pType, currentLevel  );
		
		Debug.Log ("NEW LEVEL IS = " + currentLevel);
		
		UpdateUI();
		
	}
	
	
	public void AddStock()
	{
		currentStock ++;
		// Saves the new absolute stock and redraws only the stock text.
		GameController.Instance.GPlayData.SetStockForPowerUp ( LevelsPack.pType, currentStock  );
		
		UISetStock();
		
	}

		
	public PowerUpType GetMyType()
	{
		return LevelsPack.pType;
	}

	
	public int GetCurrentUpgradeLevel()
	{
		return currentLevel;
	}
	
	
	public bool IsOnMaxUpgrade()
	{
		// Level 6 is the top; at that level the description and upgrade-price texts go blank.
		return currentLevel == 6;
	}
	
	public int GetUpgradeCost()
	{
		// Throws KeyNotFoundException if vgLevels has no entry for the current level.
		return LevelsPack.vgLevels[ currentLevel ].VirtualGoodSecondaryCurrency;
	}
	
	
}
