/*
 * Declares the enums and the callback delegate used across the Welderex code: query operators and
 * kinds, purchase status and error codes, the operation a callback reports, currencies, user
 * profiles, and promotion kinds and results. Many of these enums set explicit numbers that skip
 * values or start above zero, so converting between integers and members must go by the declared
 * values rather than by position in the list.
 */
namespace Welderex
{
	// Common enums & delegates
	public enum COMPLEX_OPERATORS { None, AND, OR, IN };
 	public enum OPERATORS { Equal, GreaterThan, LessThan, GreaterThanOrEqualTo, LessThanOrEqualTo, Like, NotEqual };
	public enum SortType { Ascending = 1, Descending = 2};
	public enum QueryKind { LOCAL, FULL, LIGHT, LIGHT_WITH_PAGER}; // LIGHT_WITH_PAGER - Light query that has limit
   
	/// <summary>
	/// FAIL is the first member, so an unset IAP_STATUS reads as a failure.
	/// </summary>
	public enum IAP_STATUS {FAIL, SUCCESS,RUNNING, SUCCESS_INIT_BUT_FAILED_VERIFY_VIRTUAL_CURRENCY};
   
	/// <summary>
	/// Values are not in declaration order: the purchase codes sit at 1100 and 1102 and the receipt
	/// codes at 200 and 201, so an integer cast to Errors may match no member.
	/// </summary>
	public enum Errors {PurchaseNotApproved = 1100, PurchaseCancelled = 1102, IapActionReceiptNotValid = 200, IapActionReceiptReceiptAlreadyExists = 201}
   
	/// <summary>
	/// Inside namespace Welderex, this delegate takes precedence over System.Action, so an
	/// unqualified Action here has this signature.
	/// </summary>
	public delegate void Action(bool success, Error error, string itemID, Actions action);
   
	/// <summary>
	/// Names the operation that finished when an Action callback runs; numbering starts at 1, so
	/// the default zero matches no member.
	/// </summary>
	public enum Actions {
		RegisterAppDevice = 1,
		UpdateDevice = 2, 
		AUD_Action = 3, 
		Fetch_Action = 4, 
		Add = 5,
		Get = 6,
		Update = 7,
		Delete = 8,
		GetArray = 9,
		Register = 10,
		Login = 11,
		Logout = 12,
		UpdateUserName = 13,
		UpdatePassword = 14,
		ForgotPassword = 15,
		GetAmazonCredentials = 16,
		GetLocation = 17,
		UpdateLocation = 18,
		LoginWithFacebook = 19,
		FacebookFriends = 20,
		UploadFile = 21,
		IAPGetStore = 22,
		DoIapAction = 23,
		GetInventoy = 24,
		SaveForCurrentUser = 25,
		GetProfileData = 26,
		GetProfileSettings = 27,
		GetPromotions = 28,
		UpdateProfileData = 29,
		SendPush = 30,
		UpdateAnalytics = 31
   };
  
  #region Welderex Enums
   public enum TRIAL_PAY_KIND {NONE, REWAR_VIRTUAL_CURRENCY, REWAR_VIRTUAL_GOOD}
   /// <summary>
   /// Numbering starts at 1, so a zero value names no currency.
   /// </summary>
   public enum Currency {MainCurrency = 1, SecondaryCurrency = 2, RealMoney = 3}
   public enum AMAZON_FILE_TYPES {Image = 1, TEXT}
   
   public enum VirtualGoodType {All, InventoryItems, NonInventoryItems};
   			
	/// <summary>
	/// Both profile enums use zero for their None member, so a default value means no profile.
	/// </summary>
	public enum SpendingProfile {
		LiSpendingProfileNone = 0,
		LiSpendingProfileZombie = 1,
		LiSpendingProfileTourist = 2,
		LiSpendingProfileTaxPayer = 3,
		LiSpendingProfileRockefeller = 4
	}

	public enum UsageProfile {
		LiUsageProfileNone = 0,
		LiUsageProfileCivilan = 1,
		LiUsageProfilePrivate = 2,
		LiUsageProfileSergeant = 3,
		LiUsageProfileGeneral = 4
	}
   
   public enum PromotionActionKind {
		Nothing = 1,
		Link = 2,
		String = 3,
		GiveVirtualCurrency = 4,
		GiveVirtualGood = 5,
		OfferDealVC = 6,
		OfferDealVG = 7,
		Chartboost = 8,
		TrialPay = 9,
		MMedia = 10,
		SponsorPay = 11,
		SupersonicAds = 12,
		Appnext = 13,
		Aarki = 14
	}
   
   /// <summary>
   /// Numbers here do not line up with PromotionActionKind: 8 is skipped, and Chartboost is 14 here
   /// but 8 there, so casting one enum to the other by value gives the wrong member.
   /// </summary>
   public enum PromotionResult {
		LinkOpened = 0,
		StringInfo = 1,
		GiveMainCurrencyVirtualCurrency = 2,
		GiveSecondaryCurrencyVirtualCurrency = 3,
		GiveVirtualGood = 4,
		DealVirtualCurrency = 5,
		DealVirtualGood = 6,
		Nothing = 7,
		TrialPay = 9,
		SupersonicAds = 10,
		SponsorPay = 11,
		Appnext = 12,
		MMedia = 13,
		Chartboost = 14,
		Aarki = 15
}
   
   public enum PromotionAction
	{
		Cancel,
		Pressed,
		Failed
	}
   
   /// <summary>
   /// Matches the fields of PromotionResultInfo: String to stringResult, Int to intResult, and the
   /// two virtual kinds to the pointer fields.
   /// </summary>
   public enum PromotionResultDataType
	{
		String = 0,
		Int = 1,
		VirtualCurrency = 2,
		VirtualGood = 3
	}
	#endregion
}
