/*
 * Checks the garage and menu UI scripts: the label with the current vehicle's alias, the menu item
 * that pulses while its menu is open, and the count of passed missions per vehicle. Each test
 * builds its objects through Scenes and sends Start by hand. It then changes shared singletons,
 * such as the garage config, the level settings or the store, and expects the UI to follow with no
 * further message.
 */
using System.Collections.Generic;
using System.Linq;
using Billing;
using Garage;
using IAP;
using Settings;
using UnityEngine;
using Xunit;

namespace ParkingGame.Tests
{
    public class GarageAndMenuTests : SceneTest
    {
        /// <summary>
        /// Builds a label that carries SetGarageVehicleName and starts it; on a fresh save the
        /// first test expects the starter vehicle's alias.
        /// </summary>
        private static Label GarageVehicleLabel()
        {
            Label label = Scenes.NewLabel("GarageVehicleName", null);
            label.gameObject.AddComponent<SetGarageVehicleName>();
            label.gameObject.SendMessage("Start");
            return label;
        }

        [Fact]
        public void GarageLabelShowsTheAliasOfEachCurrentVehicle()
        {
            Label label = GarageVehicleLabel();
            Assert.Equal("SPORTS CAR", label.Text);

            // No message is sent after this change, so the label is expected to update as soon as
            // CurrentVehicleType is set.
            GarageConfigDataManager.Instance.Config.CurrentVehicleType = VehicleType.Knaus_Camper;

            Assert.Equal("CAMPER VAN", label.Text);
        }

        [Fact]
        public void AStoredValueThatIsNoVehicleShowsTheLevelsVehicle()
        {
            // 99 is stored as a value that is no VehicleType; the label is then expected to show
            // the level settings' vehicle, so BMWi8 gives "HYBRID SPORTS".
            PlayerPrefs.SetInt("CurrentVehicleType", 99);
            GameSettings.Instance.levelSettings.VehicleType = VehicleType.BMWi8;

            Assert.Equal("HYBRID SPORTS", GarageVehicleLabel().Text);
        }

        [Fact]
        public void MenuItemPulsesWhileItsMenuIsOpenAndStopsWhenItCloses()
        {
            var menus = Scenes.Add<MenuManager>("MenuManager");
            var menu = Scenes.Add<MenuWindow>("MainMenu");
            // The pulsing item belongs to MainMenu; while another menu is open, one Update is
            // expected to leave it fully transparent.
            exSpriteFont font = Scenes.PulsingItem(menu);
            font.gameObject.SendMessage("Start");
            menus.OpenMenu(Scenes.Add<MenuWindow>("OptionsMenu"));
            font.gameObject.SendMessage("Update");
            Assert.Equal(0f, font.topColor.a);

            menus.OpenMenu(menu);
            var alphas = new List<float>();
            // Over 150 updates the alpha is expected to reach 1 at least once; a last alpha
            // between 0.01 and 0.99 and a scale above 1 show the pulse is still running.
            for (int i = 0; i < 150; i++)
            {
                font.gameObject.SendMessage("Update");
                alphas.Add(font.topColor.a);
            }
            Assert.Equal(1f, alphas.Max());
            Assert.InRange(alphas.Last(), 0.01f, 0.99f);
            Assert.True(font.transform.localScale.x > 1f);

            // Once another menu replaces its own, the item is expected to stop, so one more Update
            // leaves the alpha at its last value.
            menus.OpenMenu(Scenes.Add<MenuWindow>("OptionsMenu"));
            font.gameObject.SendMessage("Update");
            Assert.Equal(alphas.Last(), font.topColor.a);
        }

        [Fact]
        public void MissionCountShowsPassedOfTotalUntilAVehicleIsGatedAndRefreshesOnPurchase()
        {
            // Saves level01 for Porsche_Cayman with 2 stars, score 900 and time 60, which is
            // expected to count as passed and give "1/1".
            Scenes.SaveLevel(VehicleType.Porsche_Cayman, "level01", 2, 900, 60);
            MissionCountForSpecifiedVehicle free = Scenes.MissionCount(VehicleType.Porsche_Cayman);
            // On a fresh save MB_GKlasse is expected to be gated, so only its locked root is
            // active.
            MissionCountForSpecifiedVehicle gated = Scenes.MissionCount(VehicleType.MB_GKlasse);
            free.gameObject.SendMessage("Start");
            gated.gameObject.SendMessage("Start");

            Assert.Equal("1/1", free.spriteText.text);
            Assert.True(free.stateUnlocked.activeSelf && !free.stateLocked.activeSelf);
            Assert.True(gated.stateLocked.activeSelf && !gated.stateUnlocked.activeSelf);

            // With answerPaid set the store's purchase is treated as paid; the gated count is
            // expected to refresh with no new Start, giving "0/1" and the unlocked root.
            AppStore.answerPaid = true;
            StoreManager.Instance.Purchase(IAPItemID.MB_GKlasse);

            Assert.Equal("0/1", gated.spriteText.text);
            Assert.True(gated.stateUnlocked.activeSelf && !gated.stateLocked.activeSelf);
        }

        [Fact]
        public void MissionCountFollowsTheGameModeAndAVehicleGivenLater()
        {
            MissionCountForSpecifiedVehicle count = Scenes.MissionCount(VehicleType.Porsche_Cayman);
            count.gameObject.SendMessage("Start");

            // Changing the game mode is expected to refresh the text to "0/0" with no message.
            GameSettings.Instance.levelSettings.GameMode = GameMode.FreeRoam;
            Assert.Equal("0/0", count.spriteText.text);

            // A vehicle given after Start is applied at once; on a fresh save Ferrari_F40 is
            // expected to be locked.
            count.SetGarageVehicle(VehicleType.Ferrari_F40);
            Assert.True(count.stateLocked.activeSelf);
        }
    }
}
