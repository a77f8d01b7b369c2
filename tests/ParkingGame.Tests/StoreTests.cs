/*
 * Checks the currency shop and the end-screen offer of the next vehicle. FinishLevel01 builds the
 * menu manager, shop, game manager and end screen, plays and saves level01, ends the game and
 * opens the end menu. The tests then click shop buttons or reopen menus, and read the popup state,
 * the currency count and the current menu. The vehicle order, the purchases and the interval
 * counter are checked directly through their static members.
 */
using System;
using System.Linq;
using IAP;
using ParkingGame.Domain;
using ParkingGame.Gameplay;
using ParkingGame.UI;
using UnityEngine;
using Xunit;

namespace ParkingGame.Tests
{
    public class StoreTests : SceneTest
    {
        /// <summary>
        /// Set by FinishLevel01 so each test can reach the objects it built.
        /// </summary>
        private MenuManager menus;
        private CurrencyMenus shop;
        private GameManager game;
        private ShowCurrencyPopupAtEndScreen endScreen;

        /// <summary>
        /// Plays level01 with the starter car, saves it with the stars given and opens the end
        /// screen.
        /// </summary>
        private void FinishLevel01(int stars)
        {
            menus = Scenes.Add<MenuManager>("MenuManager");
            shop = Scenes.Shop();
            game = Scenes.Add<GameManager>("GameManager");
            endScreen = Scenes.EndScreen();
            endScreen.gameObject.SendMessage("Start");
            LoadLevel("level01");
            game.OnGameStarted();
            // The save falls between game start and finish. Its stars decide the offer: none with
            // 0 stars, one with 1 or 3.
            Scenes.SaveLevel(VehicleType.Porsche_Cayman, "level01", stars, 500, 40);
            game.OnGameFinished();
            OpenEndGameMenu();
        }

        private void OpenEndGameMenu()
        {
            // Another menu opens first, so each call moves the current menu away from the end menu
            // and back to it.
            menus.OpenMenu(Scenes.Add<MenuWindow>("OptionsMenu"));
            menus.OpenMenu(Scenes.Add<MenuWindow>("EndGameMenu"));
        }

        [Fact]
        public void VehicleOrderFollowsTheLevelsAndKnowsTheNextAndTheLatestUnlocked()
        {
            // The order is expected to match the enum's declared order. Porsche_Cayman is followed
            // by MB_GKlasse, Mini_Cooper_Rally has no next vehicle, and on a fresh save the latest
            // unlocked index is 0.
            Assert.Equal(Enum.GetValues(typeof(VehicleType)).Cast<VehicleType>(), ShowCurrencyPopupAtEndScreen.VehicleTypesOrder);
            VehicleType next;
            Assert.True(ShowCurrencyPopupAtEndScreen.TryGetNextVehicle(VehicleType.Porsche_Cayman, out next));
            Assert.Equal(VehicleType.MB_GKlasse, next);
            Assert.False(ShowCurrencyPopupAtEndScreen.TryGetNextVehicle(VehicleType.Mini_Cooper_Rally, out next));
            Assert.Equal(0, ShowCurrencyPopupAtEndScreen.LatestUnlockedVehicleIndex());

            // 12000 buys the Corvette and leaves 2000, which is too little for MB_GKlasse. The
            // latest unlocked index is still expected to jump to 2 with index 1 unbought.
            StoreManager.Instance.CurrencyCount = 12000;
            Assert.True(StoreManager.Instance.BuyWithCurrency(IAPItemID.Chevy_Corvette));
            Assert.False(StoreManager.Instance.BuyWithCurrency(IAPItemID.MB_GKlasse));

            Assert.Equal(2000, StoreManager.Instance.CurrencyCount);
            Assert.Equal(2, ShowCurrencyPopupAtEndScreen.LatestUnlockedVehicleIndex());
        }

        [Fact]
        public void AClearedLevelOffersTheNextVehicleAndBuyingItCongratulates()
        {
            // 5000 is expected to pay exactly for MB_GKlasse, leaving 0 after the buy.
            StoreManager.Instance.CurrencyCount = 5000;
            FinishLevel01(stars: 1);
            Assert.True(shop.popup.activeSelf);
            Assert.Equal(VehicleType.MB_GKlasse, CurrencyMenus.vehicleType);

            Scenes.Click(shop.buyButton);

            Assert.False(shop.popup.activeSelf);
            Assert.Equal(0, StoreManager.Instance.CurrencyCount);
            // The buy is expected to open the congratulations menu, with only the MB_GKlasse image
            // active and that vehicle set for the garage.
            Assert.Same(endScreen.CongratulationsCurrencyPurchase, menus.CurrentMenu);
            Assert.Equal(new[] { "MB_GKlasse" }, endScreen.CongratulationsCurrencyPurchaseImagesParent.transform
                .Cast<Transform>().Where(image => image.gameObject.activeSelf).Select(image => image.name));
            Assert.Equal(VehicleType.MB_GKlasse, endScreen.CongratulationsCurrencyPurchaseSetGarageVehicleType.vehicleType);
        }

        [Fact]
        public void NoOfferWhileTheLevelIsNotCleared()
        {
            FinishLevel01(stars: 0);

            Assert.False(shop.popup.activeSelf);
        }

        [Fact]
        public void TheOfferComesOncePerGameAndClosingItListensToCurrencyAgain()
        {
            // Setting the currency after the first close is expected to reopen the popup. Once
            // closed again the offer stays away until a new game starts.
            FinishLevel01(stars: 3);
            Scenes.Click(shop.closeButton);
            StoreManager.Instance.CurrencyCount = 100;
            Assert.True(shop.popup.activeSelf);

            Scenes.Click(shop.closeButton);
            OpenEndGameMenu();
            Assert.False(shop.popup.activeSelf);

            game.OnGameStarted();
            OpenEndGameMenu();
            Assert.True(shop.popup.activeSelf);
        }

        [Fact]
        public void ADestroyedEndScreenNoLongerClosesTheShop()
        {
            FinishLevel01(stars: 0);
            // Once the end screen is destroyed, opening another menu is expected to leave the
            // popup from OpenCommon open.
            UnityEngine.Object.Destroy(endScreen.gameObject);
            CurrencyMenus.OpenCommon(VehicleType.Lincoln);

            menus.OpenMenu(Scenes.Add<MenuWindow>("OptionsMenu"));

            Assert.True(shop.popup.activeSelf);
        }

        [Fact]
        public void IntervalActionLetsEveryIntervalthCheckThrough()
        {
            // RemoteSettings gives the default interval of 3, and the skipped count starts from
            // SceneTest's emptied PlayerPrefs, so every third Check is expected to return true.
            var interval = new IntervalAction(PrefNamesInt.EndGameBuyNextVehiclePopupSkippedCount,
                RemoteParamName.END_GAME_BUY_NEXT_VEHICLE_POPUP_INTERVAL, 3);

            Assert.Equal(new[] { false, false, true, false, false, true }, Enumerable.Range(0, 6).Select(i => interval.Check()));
        }
    }
}
