// Stand-in for the Soomla store plug-in (no registry serves it): the virtual economy (currencies,
// goods, categories, balances and equipped goods kept between launches) is done for real; the
// market's billing is not rebuilt and answers UNPAID. Events arrive on the next frame, as a
// device's store answers through the engine's message queue.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class VirtualItem
	{
		public string Name, Description, ItemId;
		protected VirtualItem(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
	}
	public class VirtualCurrency : VirtualItem { public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { } }

	public abstract class PurchaseType { }
	public class MarketItem
	{
		public string ProductId;
		public double Price;
		/// <summary>The market's price text: empty until the market items are refreshed.</summary>
		public string MarketPriceAndCurrency = "";
		public MarketItem(string productId, double price) { ProductId = productId; Price = price; }
	}
	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;
		public PurchaseWithMarket(string productId, double price) { MarketItem = new MarketItem(productId, price); }
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;
		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) { PurchaseType = purchaseType; }
	}
	public class VirtualGood : PurchasableVirtualItem { public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { } }
	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public VirtualCurrencyPack(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}
	public class EquippableVG : VirtualGood
	{
		public enum EquippingModel { LOCAL, CATEGORY, GLOBAL }
		public EquippingModel Equipping;
		public EquippableVG(EquippingModel model, string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { Equipping = model; }
	}
	public class VirtualCategory
	{
		public string Name; public List<string> GoodItemIds;
		public VirtualCategory(string name, List<string> goodItemIds) { Name = name; GoodItemIds = goodItemIds; }
	}

	public static class StoreEvents
	{
		public static Action OnMarketItemsRefreshStarted = delegate { };
		public static Action<List<MarketItem>> OnMarketItemsRefreshFinished = delegate { };
		public static Action<string> OnMarketItemsRefreshFailed = delegate { };
		public static Action<EquippableVG> OnGoodUnEquipped = delegate { };
		public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };

		/// <summary>Raises an event on the next frame, to every handler subscribed when it was raised.</summary>
		internal static void Raise<T>(T handlers, Action<T> call) where T : Delegate
		{
			Engine.Post(() =>
			{
				foreach (var h in handlers.GetInvocationList())
				{
					try { call((T)h); } catch (Exception ex) { Engine.LogException(ex); }
				}
			});
		}
	}

	public static class StoreInfo
	{
		internal static Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
		internal static List<VirtualCategory> categories = new List<VirtualCategory>();
		public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
		{
			return items.Values.OfType<PurchasableVirtualItem>().FirstOrDefault(i => i.PurchaseType is PurchaseWithMarket m && m.MarketItem.ProductId == productId);
		}
		internal static VirtualItem Get(string itemId)
		{
			// An unknown id throws a plain ArgumentException here, with the Soomla name only in
			// its message, while Soomla throws its own VirtualItemNotFoundException type.
			if (!items.TryGetValue(itemId, out var i)) throw new ArgumentException("VirtualItemNotFoundException: " + itemId);
			return i;
		}
	}

	public static class SoomlaStore
	{
		/// <summary>Registers the assets and refreshes the market items (their price text comes from the asset's price).</summary>
		public static bool Initialize(IStoreAssets assets)
		{
			StoreInfo.items.Clear();
			foreach (var c in assets.GetCurrencies()) StoreInfo.items[c.ItemId] = c;
			foreach (var g in assets.GetGoods()) StoreInfo.items[g.ItemId] = g;
			foreach (var p in assets.GetCurrencyPacks()) StoreInfo.items[p.ItemId] = p;
			StoreInfo.categories = assets.GetCategories().ToList();
			StoreInventory.Load();
			StoreEvents.Raise(StoreEvents.OnMarketItemsRefreshStarted, h => h());
			var market = StoreInfo.items.Values.OfType<PurchasableVirtualItem>().Select(i => i.PurchaseType).OfType<PurchaseWithMarket>().Select(m => m.MarketItem).ToList();
			foreach (var m in market) m.MarketPriceAndCurrency = m.Price.ToString("C", CultureInfo.GetCultureInfo("en-US"));
			StoreEvents.Raise(StoreEvents.OnMarketItemsRefreshFinished, h => h(market));
			return true;
		}
		/// <summary>Billing is not rebuilt: nothing was ever paid, so nothing is restored.</summary>
		public static void RestoreTransactions()
		{
			Debug.Log("Billing: restore purchases - nothing to restore (billing is not available here)");
			StoreEvents.Raise(StoreEvents.OnRestoreTransactionsFinished, h => h(true));
		}
	}

	public static class StoreInventory
	{
		static Dictionary<string, int> balances = new Dictionary<string, int>();
		static HashSet<string> equipped = new HashSet<string>();
		static string File { get { return Path.Combine(Application.persistentDataPath, "store.txt"); } }

		internal static void Load()
		{
			balances.Clear(); equipped.Clear();
			if (!System.IO.File.Exists(File)) return;
			foreach (var line in System.IO.File.ReadAllLines(File))
			{
				var p = line.Split('\t');
				balances[p[0]] = int.Parse(p[1], CultureInfo.InvariantCulture);
				if (p.Length > 2 && p[2] == "equipped") equipped.Add(p[0]);
			}
		}
		static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllLines(File, balances.OrderBy(b => b.Key).Select(b => b.Key + "\t" + b.Value + (equipped.Contains(b.Key) ? "\tequipped" : "")));
		}

		public static int GetItemBalance(string itemId) { StoreInfo.Get(itemId); return balances.TryGetValue(itemId, out var b) ? b : 0; }
		/// <summary>
		/// Giving and taking change the balance without raising any event here, while Soomla raises
		/// its currency or good balance-changed events.
		/// </summary>
		public static void GiveItem(string itemId, int amount) { balances[itemId] = GetItemBalance(itemId) + amount; Save(); }
		public static void TakeItem(string itemId, int amount) { balances[itemId] = Math.Max(0, GetItemBalance(itemId) - amount); if (balances[itemId] == 0) equipped.Remove(itemId); Save(); }
		public static bool IsVirtualGoodEquipped(string itemId) { StoreInfo.Get(itemId); return equipped.Contains(itemId); }

		/// <summary>Equips an owned good; with the CATEGORY model the others of its category are unequipped.</summary>
		public static void EquipVirtualGood(string itemId)
		{
			var good = StoreInfo.Get(itemId) as EquippableVG;
			// A missing balance throws InvalidOperationException here, where Soomla throws its own
			// NotEnoughGoodsException type.
			if (good == null || GetItemBalance(itemId) <= 0) throw new InvalidOperationException("NotEnoughGoodsException: " + itemId);
			// Only the CATEGORY model unequips other goods here, so GLOBAL acts like LOCAL, while
			// Soomla's GLOBAL model unequips every other equippable good.
			if (good.Equipping == EquippableVG.EquippingModel.CATEGORY)
				foreach (var cat in StoreInfo.categories.Where(c => c.GoodItemIds.Contains(itemId)))
					foreach (var other in cat.GoodItemIds.Distinct().Where(o => o != itemId && equipped.Contains(o)).ToList())
						UnEquipVirtualGood(other);
			// Equipping raises no event here, while Soomla raises its good-equipped event.
			equipped.Add(itemId);
			Save();
		}
		public static void UnEquipVirtualGood(string itemId)
		{
			var good = (EquippableVG)StoreInfo.Get(itemId);
			equipped.Remove(itemId);
			Save();
			StoreEvents.Raise(StoreEvents.OnGoodUnEquipped, h => h(good));
		}

		/// <summary>Goods are sold through the market, whose billing is not rebuilt: the purchase stays unpaid and nothing is given.</summary>
		public static void BuyItem(string itemId)
		{
			var item = (PurchasableVirtualItem)StoreInfo.Get(itemId);
			var market = item.PurchaseType as PurchaseWithMarket;
			Debug.Log("Billing: purchase of " + (market != null ? market.MarketItem.ProductId : itemId) + " not paid (billing is not available here)");
		}
	}
}

namespace Soomla.Store.Example
{
	/// <summary>Stand-in for the store SDK's sample window: a plain window object.</summary>
	public class ExampleWindow : MonoBehaviour
	{
		public static ExampleWindow Instance;
		public static void OpenWindow()
		{
			if (Instance == null) Instance = new GameObject("ExampleWindow").AddComponent<ExampleWindow>();
			Debug.Log("ExampleWindow: opened");
		}
	}
}
