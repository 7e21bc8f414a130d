/*
 * Singleton controller for the store screen. It owns the views indexed by storeViewType, loads
 * each view's catalog categories the first time it is shown, routes touches by object name to buy
 * actions, and refreshes the coin and charge counters. Awake sets the instance and loader, then
 * Start initializes the session, loads categories and opens the shop view. Input is turned off
 * around loads and purchases and turned back on after.
 */
using UnityEngine;

public class StoreViewsManager : MonoBehaviour {
	private static StoreViewsManager inner_instance;
	public StoreViewBase[] m_StoreViews;
	public TextMesh CoinsCounter;
	public TextMesh ChargesCounter;
	public Transform LoadingGoodsObj;
	public Transform tabObject;
	public StoreGUIControl GUIControl;
	public AppStoreLoader storeLoader;	
	private storeViewType m_viewIdx;
	/// <summary>
	/// One flag per view type, indexed by (int)storeViewType, so SetViewTo requests each view's
	/// categories at most once.
	/// </summary>
	private bool[] m_loaded;
	
	public static StoreViewsManager Instance {
		get {
			return inner_instance;
		}
	}
	void Awake() {
		inner_instance = this;
		storeLoader = new AppStoreLoader();
		m_loaded = new bool[3];
		m_loaded[0] = false;
		m_loaded[1] = false;
		m_loaded[2] = false;
	}
	void Start () {
		AppSession.Instance.Initialize();
		storeLoader.LoadCategories();
		UpdateUIMoney();
		UpdateChargesCounter();
		InitView();
		GUIControl.ActivateControl();
	}
	
	private void LoadView(storeViewType type) {
		GUIControl.DeactivateControl();
		ActivateLoading();
		
		if(type == storeViewType.shop) {
			storeLoader.LoadItemsForCategory(AppCatType.PowerUps);
			storeLoader.LoadItemsForCategory(AppCatType.MorphUpgrades);
		}
		else if(type == storeViewType.coins) {
			storeLoader.LoadItemsForCategory(AppCatType.Bananas);
			storeLoader.LoadItemsForCategory(AppCatType.Gifts);	
		}
		else if(type == storeViewType.charges) {
			storeLoader.LoadItemsForCategory(AppCatType.Charges);
		}
		// The view is marked loaded as soon as the load calls return, so it is not requested
		// again.
		m_loaded[(int) type] = true;
		
		DeactivateLoading();
		GUIControl.ActivateControl();
	}
	private void InitView() {
		m_viewIdx = storeViewType.shop;
		m_StoreViews[(int) m_viewIdx].gameObject.SetActiveRecursively(true);
		LoadView(m_viewIdx);
	}
	public bool SetViewTo(storeViewType type) {
		if(m_viewIdx==type)
			return false;
		// Before the current view is left, the tab object's x scale is reset to positive, which
		// ChangeTabOn reads as tab 0.
		Vector3 tabPos = tabObject.localScale;
		tabPos.x = Mathf.Abs(tabPos.x);
		tabObject.localScale = tabPos;
		m_StoreViews[(int) m_viewIdx].gameObject.SetActiveRecursively(false);
		m_StoreViews[(int) m_viewIdx].transform.parent.position = Vector3.zero;
		m_viewIdx = type;
		if(!m_loaded[(int) m_viewIdx])
			LoadView(m_viewIdx);
		m_StoreViews[(int) m_viewIdx].gameObject.SetActiveRecursively(true);
		return true;
	}
	public void ActivateLoading() {
		LoadingGoodsObj.gameObject.active = true;
	}
	public void DeactivateLoading() {
		LoadingGoodsObj.gameObject.active = false;
	}
	public void ShutDown() {
		((ShopView) m_StoreViews[(int) storeViewType.shop]).ShutDown();
	}
	
	public void ChangeTabOnCurrentView() {
		if(m_viewIdx==storeViewType.charges)
			return;
		GUIControl.DeactivateControl();
		GUIControl.ResetNavControl();
		GUIControl.ActivateControl();
		ChangeTabOn((int) m_viewIdx);
	}
	/// <summary>
	/// Returns true when the current view consumed the touch. Buttons are matched by name, and the
	/// good UI is taken from the parent, or from two levels up for ItemUpgrade. In the charges view
	/// every touch is consumed, but only goods with exactly one charge are bought here, with
	/// bananas.
	/// </summary>
	public bool ProcessItemTouchInCurrentView(Transform touchedT) {
		if(m_viewIdx==storeViewType.shop) {
			if(touchedT.name=="tab")
				return true;
			if(touchedT.name=="ItemBuy") {
				GUIControl.DeactivateControl();
				ShopView.BuyPowerUp(touchedT.parent.GetComponent<PowerUpGoodUI>().GetMyType());
				UpdateUIMoney();
				GUIControl.ActivateControl();
				return true;
			}
			if(touchedT.name=="ItemUpgrade") {
				GUIControl.DeactivateControl();
				ShopView.BuyUpgradeForPowerUp(touchedT.parent.parent.GetComponent<PowerUpGoodUI>().GetMyType());
				UpdateUIMoney();
				GUIControl.ActivateControl();
				return true;
			}
			if(touchedT.name=="ItemExpand") {
				return true;
			}
			if(touchedT.name=="mItemBuy") {
				GUIControl.DeactivateControl();
				ShopView.BuyMorphLevel(touchedT.parent.GetComponent<MorphGoodUI>().GetMyType());
				UpdateUIMoney();
				GUIControl.ActivateControl();
				return true;
			}
		}
		else if(m_viewIdx==storeViewType.coins) {
			if(touchedT.name=="ItemBuy") {
				m_StoreViews[(int) storeViewType.coins].SendMessage("OpenURLForThisFreeCoin", touchedT.parent.GetComponent<FreeCoinGoodUI>());
				return true;
			}
			if(touchedT.name=="tab")
				return true;
		}
		else if(m_viewIdx==storeViewType.charges) {
			if(touchedT.name=="ItemBuy") {
				BuyChargesGoodUI chargeUI = touchedT.parent.GetComponent<BuyChargesGoodUI>();
				if(chargeUI.GetNCharges() == 1) {
					GUIControl.DeactivateControl();
					((ChargesView) m_StoreViews[(int) storeViewType.charges]).BuyWithBananas(chargeUI);
					UpdateUIMoney();
					UpdateChargesCounter();
					GUIControl.ActivateControl();	
				}
			}
			return true;
		}
		return false;
	}
	public void UpdateChargesCounter() {
		FlurryAgent.Instance.logEvent("Charge purchase");
		int nC = GameController.Instance.GPlayData.GetNumberOfCharges();
		// Zero-pads to three digits: 7 shows 007, 42 shows 042, and 150 shows 150.
		if(nC < 10)
			ChargesCounter.text = "00" + nC;
		else if(nC < 100)
			ChargesCounter.text = "0" + nC;
		else
			ChargesCounter.text = nC.ToString();
	}
	public void UpdateUIMoney() {
		int nC = GameController.Instance.GPlayData.GetNumberOfCoins();
		CoinsCounter.text = nC.ToString();
	}
	
	/// <summary>
	/// Flips the sign of the tab object's x scale and shows tab 1 when it becomes negative, or tab
	/// 0 when it becomes positive.
	/// </summary>
	private void ChangeTabOn(int storeViewIdx) {
		Vector3 tabPos = tabObject.localScale;
		tabPos.x *= -1;
		tabObject.localScale = tabPos;
		m_StoreViews[storeViewIdx].ChangeToTabItems(tabPos.x < 0 ? 1 : 0);
	}
}
