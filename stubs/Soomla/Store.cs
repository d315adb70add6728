// Stand-in for the Soomla store plug-in and the app store's billing behind it, which can't be reached here:
// a purchase is never paid, so only a test's own GiveItem sets a balance.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store {

	public interface IStoreAssets {
		int GetVersion ();
		VirtualCurrency[] GetCurrencies ();
		VirtualGood[] GetGoods ();
		VirtualCurrencyPack[] GetCurrencyPacks ();
		VirtualCategory[] GetCategories ();
	}

	public class PurchaseWithMarket {
		public PurchaseWithMarket (string productId, double price) {
		}
	}

	public class VirtualGood : VirtualItem {
		public VirtualGood (string itemId) : base(itemId) {
		}
	}

	/// <summary>
	/// A good bought once and kept.
	/// </summary>
	public class LifetimeVG : VirtualGood {
		public LifetimeVG (string name, string description, string itemId, PurchaseWithMarket purchaseType) : base(itemId) {
		}
	}

	public class VirtualCategory {
		public VirtualCategory (string name, List<string> goodsItemIds) {
		}
	}

	public class VirtualCurrency {
	}

	public class VirtualCurrencyPack {
	}

	public static class StoreEvents {
		public static event Action OnSoomlaStoreInitialized;

		internal static void StoreInitialized () {
			OnSoomlaStoreInitialized?.Invoke();
		}
	}

	public static class SoomlaStore {
		internal static IStoreAssets assets;

		/// <summary>
		/// Keeps the catalogue, then reports the store ready.
		/// </summary>
		public static void Initialize (IStoreAssets storeAssets) {
			assets = storeAssets;
			StoreEvents.StoreInitialized();
		}
	}

	/// <summary>
	/// Balances of the catalogue's goods. A purchase is never paid here.
	/// </summary>
	public static class StoreInventory {
		private static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

		public static int GetItemBalance (string itemId) {
			return balances.ContainsKey(itemId) ? balances[itemId] : 0;
		}

		/// <summary>
		/// Asks the market for the good; the answer is unpaid, so no balance changes. An item the
		/// catalogue doesn't hold throws.
		/// </summary>
		public static void BuyItem (string itemId) {
			if (Array.Find(SoomlaStore.assets.GetGoods(), g => g.ItemId == itemId) == null) {
				throw new UnityException();
			}
			Console.WriteLine("purchase " + itemId + " unpaid");
		}

		/// <summary>
		/// Gives the good without a purchase; for tests only.
		/// </summary>
		public static void GiveItem (string itemId, int amount) {
			balances[itemId] = GetItemBalance(itemId) + amount;
		}
	}
}
