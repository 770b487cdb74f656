/*
 * Gives the Soomla store its catalog through IStoreAssets: five single-use coin packs, each sold
 * through the platform market at 0.99, one empty "General" category, and no virtual currencies or
 * currency packs.
 */
using System.Collections.Generic;
using Soomla.Store;

public class PDStoreAsset : IStoreAssets {

	public const string COINS_PACK_1_ITEM_ID = "coins_pack_1";
	public const string COINS_PACK_2_ITEM_ID = "coins_pack_2";
	public const string COINS_PACK_3_ITEM_ID = "coins_pack_3";
	public const string COINS_PACK_4_ITEM_ID = "coins_pack_4";
	public const string COINS_PACK_5_ITEM_ID = "coins_pack_5";

	/// <summary>
	/// Soomla's SingleUseVG takes name, description, item id and purchase type, so each pack uses
	/// its id string as both name and item id, and the same string as the market product id.
	/// </summary>
	public static VirtualGood COIN_PACK_1 = new SingleUseVG (
		        COINS_PACK_1_ITEM_ID,
		        "pack of coins 1",
				
				COINS_PACK_1_ITEM_ID,
				new PurchaseWithMarket (COINS_PACK_1_ITEM_ID, 0.99)
	);

	public static VirtualGood COIN_PACK_2 = new SingleUseVG(
		COINS_PACK_2_ITEM_ID,
		"pack of coins 2",
		
		COINS_PACK_2_ITEM_ID,
		new PurchaseWithMarket(COINS_PACK_2_ITEM_ID, 0.99)
	);

	public static VirtualGood COIN_PACK_3 = new SingleUseVG(
		COINS_PACK_3_ITEM_ID,
		"pack of coins 3",
		
		COINS_PACK_3_ITEM_ID,
		new PurchaseWithMarket(COINS_PACK_3_ITEM_ID, 0.99)
	);

	public static VirtualGood COIN_PACK_4 = new SingleUseVG(
		COINS_PACK_4_ITEM_ID,
		"pack of coins 4",
		
		COINS_PACK_4_ITEM_ID,
		new PurchaseWithMarket(COINS_PACK_4_ITEM_ID, 0.99)
	);

	public static VirtualGood COIN_PACK_5 = new SingleUseVG(
		COINS_PACK_5_ITEM_ID,
		"pack of coins 5",
		
		COINS_PACK_5_ITEM_ID,
		new PurchaseWithMarket(COINS_PACK_5_ITEM_ID, 0.99)
	);

	/// <summary>
	/// The category lists no item ids, so none of the packs is assigned to it.
	/// </summary>
	public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
				"General", new List<string>(new string[] { })
				);

	public VirtualGood[] GetGoods() {
		return new[] {
			COIN_PACK_1,
			COIN_PACK_2,
			COIN_PACK_3,
			COIN_PACK_4,
			COIN_PACK_5
		};
	}

	/// <summary>
	/// The version number signals that the asset definitions have changed, so it should go up
	/// whenever the goods above change.
	/// </summary>
	public int GetVersion() {
		return 7;
	}
	
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{
		};
	}

	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{
		};
	}

	public VirtualCategory[] GetCategories() {
		return new[]{
			GENERAL_CATEGORY,
		};
	}
}
