using System;
using Billing;
using UnityEngine;

namespace IAP
{
    /// <summary>
    /// The currency and the items bought, kept in PlayerPrefs; in-app purchases go through the app
    /// store.
    /// </summary>
    public class StoreManager
    {
        private const string CurrencyCountKey = "CurrencyCount";
        private const string PurchasedKeyPrefix = "Purchased.";

        public static readonly StoreManager Instance = new StoreManager();

        public event Action<int> CurrencyCountChanged;
        public event Action<string> InAppPurchuaseSuccess;
        public event Action<string> InAppPurchuaseFail;

        public int CurrencyCount
        {
            get { return PlayerPrefs.GetInt(CurrencyCountKey); }
            set
            {
                PlayerPrefs.SetInt(CurrencyCountKey, value);
                if (CurrencyCountChanged != null)
                {
                    CurrencyCountChanged(value);
                }
            }
        }

        /// <summary>
        /// True when the item was bought, or AllVehicles, which holds every vehicle item.
        /// </summary>
        public bool ItemOrDependenciesPurchaseCheck(IAPItemID item)
        {
            return PlayerPrefs.GetInt(PurchasedKeyPrefix + item) == 1
                || PlayerPrefs.GetInt(PurchasedKeyPrefix + IAPItemID.AllVehicles) == 1;
        }

        /// <summary>
        /// Pays the item's price when the currency covers it.
        /// </summary>
        public bool BuyWithCurrency(IAPItemID item)
        {
            int price = IAPStoreData.GetCurrencyPrice(item);
            if (CurrencyCount < price)
            {
                return false;
            }
            // Marked bought before the count changes, so listeners of the count see it bought.
            PlayerPrefs.SetInt(PurchasedKeyPrefix + item, 1);
            CurrencyCount -= price;
            return true;
        }

        public void Purchase(IAPItemID item)
        {
            AppStore.Purchase(item.ToString(), paid =>
            {
                if (paid)
                {
                    PlayerPrefs.SetInt(PurchasedKeyPrefix + item, 1);
                    if (InAppPurchuaseSuccess != null)
                    {
                        InAppPurchuaseSuccess(item.ToString());
                    }
                }
                else if (InAppPurchuaseFail != null)
                {
                    InAppPurchuaseFail(item.ToString());
                }
            });
        }
    }
}
