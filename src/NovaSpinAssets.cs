using UnityEngine;
using System.Collections.Generic;
using Soomla;
using Soomla.Store;

/// <summary>
/// Store catalogue: one lifetime no-ads good sold for real money, with no virtual currencies or
/// packs.
/// </summary>
public class NovaSpinAssets : IStoreAssets {
    
    public static bool storeInitialized = false;
    
    /** similar to *android* Products.managed=true and *iOS* Products.consumable=false **/
    public const string NO_ADS_LIFETIME_PRODUCT_ID = "com.zenratro.novaspin.noads";

    /** Item IDs **/
    public const string NO_ADS_LIFETIME_ITEM_ID = "no_ads";
    
    /** Virtual Goods **/
    public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
    	"No Ads", 															// name
    	"No More Ads!", 														// description
    	NO_ADS_LIFETIME_ITEM_ID, 												// item id
    	new PurchaseWithMarket(NO_ADS_LIFETIME_PRODUCT_ID, 1.49)	// the way this virtual good is purchased
	);
    
    /** Virtual Categories **/
    public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
		// Name
		"General", 
		// Good item IDs
		new List<string>(new string[] { NO_ADS_LIFETIME_ITEM_ID })
	);
    
    
    /** IStoreAssets implementation **/
    
    public int GetVersion() {
        // Store asset version; raise it whenever the goods list changes.
        return 2;
    }
    
    public VirtualCurrency[] GetCurrencies() {
        return new VirtualCurrency[]{};
    }
	
	public VirtualGood[] GetGoods() {
		return new VirtualGood[]{NO_ADS_LTVG};
	}
	
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{};
	}
	
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[] { GENERAL_CATEGORY };
	}
}
