/*
 * Holds the titles, messages and button labels for in-app purchase popups, with shared static
 * instances for purchase queries, purchase results, restores and an unready store. It also defines
 * a serializable record pairing a game item with a count. A message may carry a {0} placeholder,
 * which GetPopupMessage fills in.
 */
using System;

namespace IAP
{
    [Serializable]
    public class PopupContent
    {
        public string title;
        public string message;
        public string[] buttons;

        public PopupContent(string title, string message, string[] buttons)
        {
            this.title = title;
            this.message = message;
            this.buttons = buttons;
        }

        /// <summary>
        /// Leaves title and message empty but buttons null, so code reading buttons must check for
        /// null.
        /// </summary>
        public PopupContent()
            : this(string.Empty, string.Empty, null)
        {
        }

        /// <summary>
        /// Passes message through string.Format, so param only appears where message holds {0}:
        /// contentPurchuaseAlreadyDone with "Pro Pack" gives "You have already purchased Pro Pack.
        /// Thank you!", while other messages come back unchanged.
        /// </summary>
        public string GetPopupMessage(string param)
        {
            return string.Format(message,param);
        }

        /// <summary>
        /// These shared instances are public and mutable, so changing one changes that popup for
        /// every caller.
        /// </summary>
        public static PopupContent contentPurchuaseQuery = new PopupContent("Content Purchase",
            "Not yet unlocked. Would you like to unlock it now?", new[] { "No", "Yes" });

        public static PopupContent contentPurchuaseFail = new PopupContent("Purchase Failed",
            "Purchase failed. Please try again.", new[] { "OK" });

        public static PopupContent contentPurchuaseSuccess = new PopupContent("Purchase Successful",
            "Purchase was successful. Thank you!", new string[] { "OK" });

        public static PopupContent contentPurchuaseAlreadyDone = new PopupContent("Purchase Already Done",
            "You have already purchased {0}. Thank you!", new[] { "OK" });

        public static PopupContent restoreFail = new PopupContent("Restore Failed",
            "Restore failed. Please try again.", new[] { "OK" });

        public static PopupContent restoreSuccess = new PopupContent("Restore Successful",
            "Restore was successful.", new string[] { "OK" });

        public static PopupContent storeNotReady = new PopupContent("Store not ready",
            "In app store is not yet ready. Please try again in a minute or check internet connection.",
            new string[] { "OK" });
    }


    [Serializable]
    public class IAPGameItemPackData
    {
        public GameItemID itemID;
        public int count;
    }

}
