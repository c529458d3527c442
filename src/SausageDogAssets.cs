/*
 * Describes the store catalog for the Soomla store: one coin currency, one category of thirty-six
 * characters, and thirty-six equippable character goods, each bought through the platform market
 * at the same price. The goods' item ids (char_1 to char_36) tie them to the category list, while
 * separate market product ids (iap_ch_1 to iap_ch_36) name what the market sells. The IStoreAssets
 * methods hand these static objects to the store in arrays, so a new character needs a product id
 * constant, a good, an entry in the category list and an entry in GetGoods, all kept in step.
 */
using Soomla.Store;

/// Concrete class of IStoreAssets. Demonstrates a small virtual economy.
public class SausageDogAssets : IStoreAssets {
    
	/// <summary>
	/// Item id of the coin currency; no currency pack or good in this class costs or grants coins.
	/// </summary>
	public const string COINS_CURRENCY_ITEM_ID = "currency_coins";

	/// <summary>
	/// Market product ids, one per character: constant N feeds the PurchaseWithMarket of char_N_VG,
	/// so CHAR_7_ITEM_ID (iap_ch_7) is the product requested from the market when buying the good
	/// whose own item id is char_7. These strings differ from the goods' item ids.
	/// </summary>
	public const string CHAR_1_ITEM_ID = "iap_ch_1";
	public const string CHAR_2_ITEM_ID = "iap_ch_2";
	public const string CHAR_3_ITEM_ID = "iap_ch_3";
	public const string CHAR_4_ITEM_ID = "iap_ch_4";
	public const string CHAR_5_ITEM_ID = "iap_ch_5";
	public const string CHAR_6_ITEM_ID = "iap_ch_6";
	public const string CHAR_7_ITEM_ID = "iap_ch_7";
	public const string CHAR_8_ITEM_ID = "iap_ch_8";
	public const string CHAR_9_ITEM_ID = "iap_ch_9";
	public const string CHAR_10_ITEM_ID = "iap_ch_10";
	public const string CHAR_11_ITEM_ID = "iap_ch_11";
	public const string CHAR_12_ITEM_ID = "iap_ch_12";
	public const string CHAR_13_ITEM_ID = "iap_ch_13";
	public const string CHAR_14_ITEM_ID = "iap_ch_14";
	public const string CHAR_15_ITEM_ID = "iap_ch_15";
	public const string CHAR_16_ITEM_ID = "iap_ch_16";
	public const string CHAR_17_ITEM_ID = "iap_ch_17";
	public const string CHAR_18_ITEM_ID = "iap_ch_18";
	public const string CHAR_19_ITEM_ID = "iap_ch_19";
	public const string CHAR_20_ITEM_ID = "iap_ch_20";

	/// <summary>
	/// Ids 21 to 36 follow the same pattern; each is used exactly once, by the good with the same
	/// number.
	/// </summary>
	public const string CHAR_21_ITEM_ID = "iap_ch_21";
	public const string CHAR_22_ITEM_ID = "iap_ch_22";
	public const string CHAR_23_ITEM_ID = "iap_ch_23";
	public const string CHAR_24_ITEM_ID = "iap_ch_24";
	public const string CHAR_25_ITEM_ID = "iap_ch_25";
	public const string CHAR_26_ITEM_ID = "iap_ch_26";
	public const string CHAR_27_ITEM_ID = "iap_ch_27";
	public const string CHAR_28_ITEM_ID = "iap_ch_28";
	public const string CHAR_29_ITEM_ID = "iap_ch_29";
	public const string CHAR_30_ITEM_ID = "iap_ch_30";
	public const string CHAR_31_ITEM_ID = "iap_ch_31";
	public const string CHAR_32_ITEM_ID = "iap_ch_32";
	public const string CHAR_33_ITEM_ID = "iap_ch_33";
	public const string CHAR_34_ITEM_ID = "iap_ch_34";
	public const string CHAR_35_ITEM_ID = "iap_ch_35";
	public const string CHAR_36_ITEM_ID = "iap_ch_36";

	/// <summary>
	/// Price passed to every character's PurchaseWithMarket, so all thirty-six cost 0.99; changing
	/// it changes every good at once.
	/// </summary>
	public const double CHAR_PRICE = 0.99;

	/** Virtual Currencies **/

	public static VirtualCurrency COINS_CURRENCY = new VirtualCurrency(
		"Coins",							// name
		"", 								// description
		COINS_CURRENCY_ITEM_ID				// item id
	);

	/// <summary>
	/// Category named chars that lists the goods' item ids, not the market ids: entry char_N
	/// matches the fourth constructor argument of char_N_VG. The goods use EquippingModel.CATEGORY,
	/// under which Soomla lets only one good of a category be equipped at a time, so equipping one
	/// character unequips whichever other character in this list was equipped.
	/// </summary>
	public static VirtualCategory CHARS_CATEGORY = new VirtualCategory (
		"chars", new System.Collections.Generic.List<string>(new string[]{
		"char_1",
		"char_2",
		"char_3",
		"char_4",
		"char_5",
		"char_6",
		"char_7",
		"char_8",
		"char_9",
		"char_10",
		"char_11",
		"char_12",
		"char_13",
		"char_14",
		"char_15",
		"char_16",
		"char_17",
		"char_18",
		"char_19",
		"char_20",
		"char_21",
		"char_22",
		"char_23",
		"char_24",
		"char_25",
		"char_26",
		"char_27",
		"char_28",
		"char_29",
		"char_30",
		"char_31",
		"char_32",
		"char_33",
		"char_34",
		"char_35",
		"char_36"
		})
	);

	/// <summary>
	/// Thirty-six goods built the same way: the CATEGORY equipping model, a display name "char N",
	/// a shared description, the item id char_N, and a market purchase of product iap_ch_N at
	/// CHAR_PRICE. For example, char_12_VG has item id char_12 and is sold as iap_ch_12 for 0.99.
	/// They are declared as one comma-separated list of VirtualGood fields, so they are created
	/// when the class's static fields are initialized, before any method here can return them.
	/// Every method call hands out these same instances rather than new ones.
	/// </summary>
	public static VirtualGood 
	char_1_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 1",
		"This char is great",
		"char_1",
		new PurchaseWithMarket(
			CHAR_1_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_2_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 2",
		"This char is great",
		"char_2",
		new PurchaseWithMarket(
			CHAR_2_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_3_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 3",
		"This char is great",
		"char_3",
		new PurchaseWithMarket(
			CHAR_3_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_4_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 4",
		"This char is great",
		"char_4",
		new PurchaseWithMarket(
			CHAR_4_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_5_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 5",
		"This char is great",
		"char_5",
		new PurchaseWithMarket(
			CHAR_5_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_6_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 6",
		"This char is great",
		"char_6",
		new PurchaseWithMarket(
			CHAR_6_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_7_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 7",
		"This char is great",
		"char_7",
		new PurchaseWithMarket(
			CHAR_7_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_8_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 8",
		"This char is great",
		"char_8",
		new PurchaseWithMarket(
			CHAR_8_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_9_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 9",
		"This char is great",
		"char_9",
		new PurchaseWithMarket(
			CHAR_9_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_10_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 10",
		"This char is great",
		"char_10",
		new PurchaseWithMarket(
			CHAR_10_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_11_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 11",
		"This char is great",
		"char_11",
		new PurchaseWithMarket(
			CHAR_11_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_12_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 12",
		"This char is great",
		"char_12",
		new PurchaseWithMarket(
			CHAR_12_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_13_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 13",
		"This char is great",
		"char_13",
		new PurchaseWithMarket(
			CHAR_13_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_14_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 14",
		"This char is great",
		"char_14",
		new PurchaseWithMarket(
			CHAR_14_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_15_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 15",
		"This char is great",
		"char_15",
		new PurchaseWithMarket(
			CHAR_15_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_16_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 16",
		"This char is great",
		"char_16",
		new PurchaseWithMarket(
			CHAR_16_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_17_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 17",
		"This char is great",
		"char_17",
		new PurchaseWithMarket(
			CHAR_17_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_18_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 18",
		"This char is great",
		"char_18",
		new PurchaseWithMarket(
			CHAR_18_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_19_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 19",
		"This char is great",
		"char_19",
		new PurchaseWithMarket(
			CHAR_19_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_20_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 20",
		"This char is great",
		"char_20",
		new PurchaseWithMarket(
			CHAR_20_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_21_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 21",
		"This char is great",
		"char_21",
		new PurchaseWithMarket(
			CHAR_21_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_22_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 22",
		"This char is great",
		"char_22",
		new PurchaseWithMarket(
			CHAR_22_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_23_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 23",
		"This char is great",
		"char_23",
		new PurchaseWithMarket(
			CHAR_23_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_24_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 24",
		"This char is great",
		"char_24",
		new PurchaseWithMarket(
			CHAR_24_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_25_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 25",
		"This char is great",
		"char_25",
		new PurchaseWithMarket(
			CHAR_25_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_26_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 26",
		"This char is great",
		"char_26",
		new PurchaseWithMarket(
			CHAR_26_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_27_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 27",
		"This char is great",
		"char_27",
		new PurchaseWithMarket(
			CHAR_27_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_28_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 28",
		"This char is great",
		"char_28",
		new PurchaseWithMarket(
			CHAR_28_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_29_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 29",
		"This char is great",
		"char_29",
		new PurchaseWithMarket(
			CHAR_29_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_30_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 30",
		"This char is great",
		"char_30",
		new PurchaseWithMarket(
			CHAR_30_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_31_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 31",
		"This char is great",
		"char_31",
		new PurchaseWithMarket(
			CHAR_31_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_32_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 32",
		"This char is great",
		"char_32",
		new PurchaseWithMarket(
			CHAR_32_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_33_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 33",
		"This char is great",
		"char_33",
		new PurchaseWithMarket(
			CHAR_33_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_34_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 34",
		"This char is great",
		"char_34",
		new PurchaseWithMarket(
			CHAR_34_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_35_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 35",
		"This char is great",
		"char_35",
		new PurchaseWithMarket(
			CHAR_35_ITEM_ID,
			CHAR_PRICE
		)
	),
	char_36_VG = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"char 36",
		"This char is great",
		"char_36",
		new PurchaseWithMarket(
			CHAR_36_ITEM_ID,
			CHAR_PRICE
		)
	)
	;

	/** IStoreAssets **/

	/// see parent
	public int GetVersion() {
		// Version number of these assets reported to the store; Soomla compares it with the
		// version it saw before to decide whether to reload the catalog, so it goes up whenever
		// the goods, ids, prices or categories here change.
		return 20;
	}

	/// see parent
	public VirtualCurrency[] GetCurrencies() {
		// Returns a fresh one-element array on each call, wrapping the shared COINS_CURRENCY
		// instance.
		return new VirtualCurrency[]{COINS_CURRENCY};
	}

	/// see parent
	public VirtualGood[] GetGoods() {
		// Lists every character good in numeric order, char_1_VG first, matching the order of the
		// category's id list; a good left out of this array is not handed to the store even if its
		// field and category entry exist.
		return new VirtualGood[]{
			char_1_VG,
			char_2_VG,
			char_3_VG,
			char_4_VG,
			char_5_VG,
			char_6_VG,
			char_7_VG,
			char_8_VG,
			char_9_VG,
			char_10_VG,
			char_11_VG,
			char_12_VG,
			char_13_VG,
			char_14_VG,
			char_15_VG,
			char_16_VG,
			char_17_VG,
			char_18_VG,
			char_19_VG,
			char_20_VG,
			char_21_VG,
			char_22_VG,
			char_23_VG,
			char_24_VG,
			char_25_VG,
			char_26_VG,
			char_27_VG,
			char_28_VG,
			char_29_VG,
			char_30_VG,
			char_31_VG,
			char_32_VG,
			char_33_VG,
			char_34_VG,
			char_35_VG,
			char_36_VG
		};
	}

	/// see parent
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		// No currency packs: an empty array rather than null, so nothing in the catalog sells the
		// coin currency.
		return new VirtualCurrencyPack[]{};
	}

	/// see parent
	public VirtualCategory[] GetCategories() {
		// Returns the single chars category, which holds the item id of every good returned by
		// GetGoods.
		return new VirtualCategory[]{CHARS_CATEGORY};
	}
}
