/*
 * Runs a single shop popup that offers one vehicle at a time: OpenCommon records the vehicle in a
 * static field and shows the popup of the instance whose Awake ran last, and CloseAll hides it.
 * Buying pays with currency when StoreManager accepts, otherwise starts an in-app purchase whose
 * success is matched back to the offered vehicle's item; both paths hide the popup and raise
 * SpecificGarageVehicleBought. The close button hides it and raises NothingBought. OpenCommon
 * needs an instance that has run Awake.
 */
using UnityEngine;

namespace IAP
{
    /// <summary>
    /// The shop popup that offers one vehicle. Its static face lets any screen open and close it.
    /// </summary>
    public class CurrencyMenus : MonoBehaviour
    {
        private static CurrencyMenus instance;

        public static event PMAction SpecificGarageVehicleBought;
        public static event PMAction NothingBought;

        /// <summary>
        /// The vehicle the popup offers.
        /// </summary>
        public static VehicleType vehicleType;

        public GameObject popup;
        public Button buyButton;
        public Button closeButton;

        private void Awake()
        {
            // The instance whose Awake ran last is the one the static methods use.
            instance = this;
            buyButton.ButtonUp += HandleBuyButtonUp;
            closeButton.ButtonUp += HandleCloseButtonUp;
            StoreManager.Instance.InAppPurchuaseSuccess += HandleInAppPurchuaseSuccess;
        }

        private void OnDestroy()
        {
            // StoreManager is shared and outlives the shop, so the handler is removed to stop a
            // destroyed shop from being called.
            StoreManager.Instance.InAppPurchuaseSuccess -= HandleInAppPurchuaseSuccess;
            if (instance == this)
            {
                instance = null;
            }
        }

        public static void OpenCommon(VehicleType vehicle)
        {
            vehicleType = vehicle;
            // Throws NullReferenceException when no instance exists; CloseAll checks for that,
            // this does not.
            instance.popup.SetActive(true);
        }

        public static void CloseAll()
        {
            if (instance != null)
            {
                instance.popup.SetActive(false);
            }
        }

        /// <summary>
        /// Pays with currency when the count covers the price, else buys in-app.
        /// </summary>
        private void HandleBuyButtonUp(Button button)
        {
            // Throws KeyNotFoundException for a vehicle with no item in the map.
            IAPItemID item = IAPStoreData.vehiclesToIAPsMap[vehicleType];
            if (StoreManager.Instance.BuyWithCurrency(item))
            {
                Bought();
            }
            else
            {
                StoreManager.Instance.Purchase(item);
            }
        }

        private void HandleInAppPurchuaseSuccess(string item)
        {
            // Purchases that succeed while the popup is hidden, or for another item, leave the
            // shop alone.
            if (popup.activeSelf && item == IAPStoreData.vehiclesToIAPsMap[vehicleType].ToString())
            {
                Bought();
            }
        }

        private void Bought()
        {
            CloseAll();
            if (SpecificGarageVehicleBought != null)
            {
                SpecificGarageVehicleBought();
            }
        }

        private void HandleCloseButtonUp(Button button)
        {
            CloseAll();
            if (NothingBought != null)
            {
                NothingBought();
            }
        }
    }
}
