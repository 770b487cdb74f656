// Stand-in for Soomla Store (Soomla.Store): billing that answers unpaid; only StoreEvents.RaiseMarketPurchase completes a purchase.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public static class SoomlaStore
	{
		static IStoreAssets assets;

		/// <summary>
		/// Keeps the catalogue and, as the store does on start, refreshes
		/// the market items' details.
		/// </summary>
		public static void Initialize(IStoreAssets storeAssets)
		{
			assets = storeAssets;
			RefreshMarketItemsDetails();
		}

		public static void RefreshMarketItemsDetails()
		{
			if (assets == null)
			{
				Debug.LogError("SOOMLA: store not initialized, market items not refreshed");
				return;
			}
			List<MarketItem> items = new List<MarketItem>();
			foreach (PurchasableVirtualItem item in MarketItems())
				items.Add(((PurchaseWithMarket)item.PurchaseType).MarketItem);
			StoreEvents.OnMarketItemsRefreshFinished(items);
		}

		/// <summary>
		/// No payment can be made here: the purchase is left unfinished and nothing is credited.
		/// </summary>
		public static void BuyMarketItem(string productId, string payload)
		{
			Console.WriteLine("SOOMLA: BuyMarketItem " + productId + " (payload " + payload + "): unpaid, no purchase completed");
		}

		/// <summary>
		/// There are no past purchases to restore.
		/// </summary>
		public static void RestoreTransactions()
		{
			Console.WriteLine("SOOMLA: RestoreTransactions: nothing to restore");
		}

		static List<PurchasableVirtualItem> MarketItems()
		{
			List<PurchasableVirtualItem> items = new List<PurchasableVirtualItem>();
			foreach (VirtualGood good in assets.GetGoods())
				if (good.PurchaseType is PurchaseWithMarket)
					items.Add(good);
			foreach (VirtualCurrencyPack pack in assets.GetCurrencyPacks())
				if (pack.PurchaseType is PurchaseWithMarket)
					items.Add(pack);
			return items;
		}
	}

	public static class StoreEvents
	{
		public static Action<List<MarketItem>> OnMarketItemsRefreshFinished = delegate { };
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };

		/// <summary>
		/// Test entry: the market reports a completed, paid purchase of item. Nothing in the
		/// stand-ins calls it.
		/// </summary>
		public static void RaiseMarketPurchase(PurchasableVirtualItem item, string payload, Dictionary<string, string> extra)
		{
			OnMarketPurchase(item, payload, extra);
		}
	}
}
