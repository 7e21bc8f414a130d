/*
 * Tints a store button on roll-over and, based on its parent's name, starts a purchase of the
 * matching banana or charges pack through an AppStoreLoader. Roll-out restores the original color.
 */
using UnityEngine;

public class ButtonRollOver : MonoBehaviour
{
	private Color mNormalColor;
	private Color mAlphaColor;
	
	public AppStoreLoader storeLoader;
	string parentName;

	void Awake()
	{
		// The colors are captured once, so the roll-over tint keeps the material's starting RGB
		// with alpha 0.75.
		mNormalColor = transform.renderer.material.color;
		mAlphaColor = mNormalColor;
		mAlphaColor.a = .75f;
		storeLoader = new AppStoreLoader();
	}

	void RollOverIn()
	{
		parentName = transform.parent.name;
		transform.renderer.material.color = mAlphaColor;
		
		// Banana packs map to product names without the Good suffix, while charge packs pass the
		// parent name unchanged. Any other parent only gets the tint.
		switch (parentName) 
		{
			case "BuySomeBananasGood":
				storeLoader.buyCurrency("Bananas");
				break;
			case "BuyBundleBananasGood":
				storeLoader.buyCurrency("BundleofBananas");
				break;
			case "BuyBasketBananasGood":
				storeLoader.buyCurrency("BasketofBananas");
				break;
			case "BuyBoxBananasGood":
				storeLoader.buyCurrency("BoxofBananas");
				break;
			case "BuyContainerBananasGood":
				storeLoader.buyCurrency("ContainerofBananas");
				break;
			case "BuyChargesGood30":
				storeLoader.buyCharges("BuyChargesGood30");
				break;
			case "BuyChargesGood130":
				storeLoader.buyCharges("BuyChargesGood130");
				break;
			case "BuyChargesGood350":
				storeLoader.buyCharges("BuyChargesGood350");
				break;
			case "BuyChargesGood900":
				storeLoader.buyCharges("BuyChargesGood900");
				break;
			default:
				break;
		}
	}

	void RollOverOut()
	{
		transform.renderer.material.color = mNormalColor;
	}
}
