using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Purchasing;

namespace NewIAPSetup
{
	/// <summary>
	/// The store: the catalog of packs (IAPInfo), purchases through the app store, and the content
	/// of packs and prizes. A pack's content is given only when the store hands over a paid
	/// purchase (ProcessPurchase); starting a purchase gives nothing.
	/// </summary>
	public class IAPManager : SingletonBase<IAPManager>, IStoreListener
	{
		[SerializeField]
		private List<IAPInfo> _iapInfos = new List<IAPInfo>();

		private IStoreController _storeController;
		private string _purchaseLocation = string.Empty;

		/// <summary>Opens the store with the catalog's products.</summary>
		public IEnumerator Init()
		{
			ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			foreach (IAPInfo info in _iapInfos)
			{
				builder.AddProduct(info.SKU, info.NonConsumable ? ProductType.NonConsumable : ProductType.Consumable);
			}
			UnityPurchasing.Initialize(this, builder);
			yield break;
		}

		public IAPInfo GetIapInfo(SKUEnum sku)
		{
			return _iapInfos.Find(info => info.SkuEnum == sku);
		}

		/// <summary>Starts the purchase of a pack; location names the screen it was bought from.</summary>
		public void BuyProduct(SKUEnum sku, string location)
		{
			IAPInfo info = GetIapInfo(sku);
			if (_storeController == null || info == null)
			{
				Debug.LogWarning("IAPManager: " + sku + " can not be bought now");
				DDSportsEventManager.AddSportsEvent(DDSportsEvents.Store_Answered, false);
				return;
			}
			_purchaseLocation = location;
			_storeController.InitiatePurchase(info.SKU);
		}

		/// <summary>
		/// Gives a content item's energy and tickets, and its skins unless they are refunded
		/// (unlockSkins false); returns its coins for the caller to pay together.
		/// </summary>
		public int GiveContent(IAPContent content, bool isPrize, bool unlockSkins)
		{
			string source = isPrize ? "Prize" : "IAP";
			Serializer.PlayerDataObject playerData = SingletonBase<GameManager>.Instance.PlayerData;
			if (content.Energy > 0)
			{
				SingletonBase<ResourceManager>.Instance.GiveRawEnergy(content.Energy, source);
			}
			if (content.Tickets > 0)
			{
				playerData.tickets += content.Tickets;
			}
			if (unlockSkins && content.SkinIDs != null)
			{
				foreach (string skin in content.SkinIDs)
				{
					foreach (SkinGroups group in Enum.GetValues(typeof(SkinGroups)))
					{
						playerData.UnlockedParts.Add(skin + group);
					}
				}
			}
			SingletonBase<GameManager>.Instance.SaveGame();
			return content.Coins;
		}

		public void GiveCoins(int amount)
		{
			SingletonBase<ResourceManager>.Instance.GiveCoins(amount, "IAP");
		}

		/// <summary>
		/// Time left of a pack that is offered for a limited time, counted from the first time it
		/// was asked for; TimeSpan.MaxValue for a pack without a limit.
		/// </summary>
		public TimeSpan TimeUntilBundleExpires(string sku)
		{
			IAPInfo info = _iapInfos.Find(i => i.SkuEnum.ToString() == sku);
			if (info == null || info.MinutesTheOfferLasts <= 0)
			{
				return TimeSpan.MaxValue;
			}
			string key = "IAPBundleStart_" + sku;
			DateTime now = SingletonBase<GameManager>.Instance.GetServerOrDeviceTime();
			DateTime start;
			if (!DateTime.TryParse(SingletonBase<GameManager>.Instance.GetString(key), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out start))
			{
				start = now;
				SingletonBase<GameManager>.Instance.SetString(key, start.ToString("o", CultureInfo.InvariantCulture));
			}
			return start.AddMinutes(info.MinutesTheOfferLasts) - now;
		}

		#region IStoreListener

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			_storeController = controller;
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.LogWarning("IAPManager: the store did not open: " + error);
		}

		/// <summary>A paid purchase: the pack's content is given, its coins paid at once.</summary>
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			IAPInfo info = _iapInfos.Find(i => i.SKU == e.purchasedProduct.definition.id);
			if (info == null)
			{
				Debug.LogError("IAPManager: bought an unknown product " + e.purchasedProduct.definition.id);
				return PurchaseProcessingResult.Complete;
			}
			int coins = 0;
			foreach (IAPContent content in info.ContentPackage)
			{
				coins += GiveContent(content, false, true);
			}
			if (coins > 0)
			{
				GiveCoins(coins);
				SingletonBase<DialogManager>.Instance.GetDialog<CoinsPurchasedDialog>().Show(coins);
			}
			Debug.Log("IAPManager: " + info.SKU + " bought in " + _purchaseLocation);
			DDSportsEventManager.AddSportsEvent(DDSportsEvents.ItemBought, info.SkuEnum);
			DDSportsEventManager.AddSportsEvent(DDSportsEvents.Store_Answered, true);
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
		{
			Debug.Log("IAPManager: purchase of " + product.definition.id + " failed: " + reason);
			DDSportsEventManager.AddSportsEvent(DDSportsEvents.Store_Answered, false);
		}

		#endregion
	}
}
