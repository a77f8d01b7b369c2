/*
 * Checks the mission list, in which MissionListManager builds one MissionButton per level from the
 * level config and the saved scores. The tests cover how a button shows its state, reward, stars
 * and fallbacks, and how the list follows the game settings and the end of a game. They also cover
 * what a click does: an open level loads with its own vehicle, and a locked one opens the shop for
 * that vehicle. Start is sent by hand and the buttons are read back with Scenes.Buttons. The
 * garage config and store singletons carry the changes from one step to the next.
 */
using System.Collections.Generic;
using System.Linq;
using Billing;
using Garage;
using IAP;
using ParkingGame.Gameplay;
using ParkingGame.Levels;
using ParkingGame.Scoring;
using Settings;
using UnityEngine.SceneManagement;
using Xunit;

namespace ParkingGame.Tests
{
    public class MissionTests : SceneTest
    {
        /// <summary>
        /// Reaches CreateElement for a level the list would not build.
        /// </summary>
        private class SingleLevelList : MissionListManager
        {
            public void Create(string level, MissionButton button)
            {
                CreateElement(level, button, new LevelScoreData());
            }
        }

        /// <summary>
        /// The shared garage config, which the list, the shop and these tests all read and write.
        /// </summary>
        private static GarageConfig Garage
        {
            get { return GarageConfigDataManager.Instance.Config; }
        }

        /// <summary>
        /// Sending Start is what builds the list's buttons.
        /// </summary>
        private static MissionListManager StartList()
        {
            MissionListManager missions = Scenes.MissionList();
            missions.gameObject.SendMessage("Start");
            return missions;
        }

        [Fact]
        public void ListShowsEveryMissionOfTheConfigScrolledToTheGarageVehicle()
        {
            Garage.CurrentVehicleType = VehicleType.Chevy_Corvette;
            MissionListManager missions = StartList();
            List<MissionButton> buttons = Scenes.Buttons(missions);

            // The config is expected to hold 20 missions. On a fresh save the first is NotOpened
            // and the second locked.
            Assert.Equal(20, buttons.Count);
            MissionButton first = buttons[0];
            Assert.Equal(new[] { "1", "Parking", "1,000", "1.20", "Park the sports car between the two vans on Main Street." },
                new[] { first.levelNumber.Text, first.levelType.Text, first.reward.Text, first.distance.Text, first.description.Text });
            Assert.True(first.stateParent[(int)LevelState.NotOpened].activeSelf);
            Assert.True(buttons[1].stateParent[(int)LevelState.locked].activeSelf);
            // Each image is expected to sit 75.5 units left of its button.
            Assert.Equal(-75.5f, missions.images[1].transform.position.x - buttons[1].transform.position.x);
            // With Chevy_Corvette in the garage the list is expected to scroll to element 2, the
            // third mission.
            Assert.Equal(2, missions.list.CalculateCurrentElement());
        }

        [Fact]
        public void EachStarTakesAQuarterOfTheRewardAndThreeShowTheTick()
        {
            // Unlocking every level makes level01 Opened. One star is expected to take a quarter
            // of the 1,000 reward, showing 750. The score of 4200 is expected as "4,200" and 83
            // seconds as "01:23".
            LevelScoreDataManager.Instance.UnlockAllLevels();
            Scenes.SaveLevel(VehicleType.Porsche_Cayman, "level01", 1, 4200, 83);
            Scenes.SaveLevel(VehicleType.Porsche_Cayman, "level02", 3, 9000, 30);
            List<MissionButton> buttons = Scenes.Buttons(StartList());

            Assert.Equal(new[] { "750", "4,200", "01:23" }, new[] { buttons[0].reward.Text, buttons[0].levelScore.Text, buttons[0].levelTime.Text });
            Assert.Equal(new[] { true, false, false }, buttons[0].stars.Select(star => star.activeSelf));
            Assert.True(buttons[0].stateParent[(int)LevelState.Opened].activeSelf);
            // With three stars on level02 the reward label is expected hidden and the tick shown
            // in its place.
            Assert.False(buttons[1].reward.gameObject.activeSelf);
            Assert.True(buttons[1].tick.activeSelf);
        }

        [Fact]
        public void ALevelMissingFromTheTablesShowsItsFallbacks()
        {
            // The element prefab itself is filled, so its fields can be read back without finding
            // an instance.
            MissionButton button = Scenes.MissionList().elementPrefab;

            // level101 is in no table, so the number is expected from the name alone ("101"). The
            // type, description and distance are expected to fall back to "none", "N/A" and
            // "0.00", and the tick to show.
            Scenes.Add<SingleLevelList>("List").Create("level101", button);

            Assert.Equal(new[] { "101", "none", "N/A", "0.00" },
                new[] { button.levelNumber.Text, button.levelType.Text, button.description.Text, button.distance.Text });
            Assert.True(button.tick.activeSelf);
        }

        [Fact]
        public void AStateWithoutItsRootHidesTheOtherRoots()
        {
            MissionButton button = Scenes.Buttons(StartList())[0];
            // With the Opened root removed, setting Opened must still leave every remaining root
            // inactive.
            button.stateParent[(int)LevelState.Opened] = null;

            button.State = LevelState.Opened;

            Assert.DoesNotContain(button.stateParent, root => root != null && root.activeSelf);
        }

        [Fact]
        public void DuringAGameTheListKeepsItsEntryAcrossRebuildsAndFollowsTheGameEnd()
        {
            // A GameManager in the scene puts the list in the game case, where it keeps its chosen
            // entry.
            GameManager game = Scenes.Add<GameManager>("GameManager");
            MissionListManager missions = StartList();
            // Entry 4 is set by hand. A settings change rebuilds the list and is expected to keep
            // 4; the end of the game is expected to reset it to 0.
            missions.list.SetCurrentElement(4, false);

            GameSettings.Instance.levelSettings.GameDifficulty = GameDifficulty.Hard;
            Assert.Equal(20, Scenes.Buttons(missions).Count);
            Assert.Equal(4, missions.list.CalculateCurrentElement());

            game.OnGameFinished();
            Assert.Equal(0, missions.list.CalculateCurrentElement());

            // In FreeRoam the list is expected to be rebuilt as one button labelled "FreeRoam".
            GameSettings.Instance.levelSettings.GameMode = GameMode.FreeRoam;
            Assert.Equal(new[] { "FreeRoam" }, Scenes.Buttons(missions).Select(button => button.levelNumber.Text));
        }

        [Fact]
        public void NaturalOrderPutsLevel9BeforeLevel10()
        {
            var names = new[] { "level10", "level9", "level1" };

            // inverse true is expected to sort ascending by the number in the name, so level9
            // comes before level10; false gives the reverse.
            Assert.Equal(new[] { "level1", "level9", "level10" }, names.OrderBy(n => n, new NaturalSortComparer<string>(inverse: true)));
            Assert.Equal(new[] { "level10", "level9", "level1" }, names.OrderBy(n => n, new NaturalSortComparer<string>(inverse: false)));
        }

        [Fact]
        public void ClickingAnOpenLevelLoadsItWithItsVehicleAndScenery()
        {
            // The active scene starts as "Menu", so a switch to "Game" shows that the click loaded
            // a scene.
            SceneManager.LoadScene("Menu");
            // The level's own vehicle, Mini_Cooper_Rally, is expected to replace the Mustang set
            // here, in a LevelSettings object separate from levelSettings.
            GameSettings.Instance.levelSettings.VehicleType = VehicleType.Mustang;
            MissionButton level20 = Scenes.Buttons(StartList())[19];
            LevelScoreDataManager.Instance.UnlockAllLevels();
            // Unlocking every level and setting Opened makes the click load the level instead of
            // opening the shop.
            level20.State = LevelState.Opened;

            Scenes.Click(level20);

            LevelSettings loaded = GameSettings.Instance.loadedLevelSettings;
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.Equal(new object[] { "level20", VehicleType.Mini_Cooper_Rally, "Airport" }, new object[] { loaded.LevelName, loaded.VehicleType, loaded.SceneryName });
            Assert.NotSame(GameSettings.Instance.levelSettings, loaded);
        }

        [Fact]
        public void ClosingTheShopOfALockedLevelRestoresTheGarageVehicle()
        {
            CurrencyMenus shop = Scenes.Shop();
            // On a fresh save level03 is locked. Clicking it is expected to open the popup for
            // Chevy_Corvette and to switch the garage to that car at once.
            MissionButton level03 = Scenes.Buttons(StartList())[2];

            Scenes.Click(level03);
            Assert.True(shop.popup.activeSelf);
            Assert.Equal(VehicleType.Chevy_Corvette, CurrencyMenus.vehicleType);
            Assert.Equal(VehicleType.Chevy_Corvette, Garage.CurrentVehicleType);

            // With no currency the buy leaves the popup open. Closing it is expected to put the
            // starter Porsche_Cayman back, with nothing bought.
            Scenes.Click(shop.buyButton);
            Assert.True(shop.popup.activeSelf);
            Scenes.Click(shop.closeButton);

            Assert.Equal(VehicleType.Porsche_Cayman, Garage.CurrentVehicleType);
            Assert.False(StoreManager.Instance.ItemOrDependenciesPurchaseCheck(IAPItemID.Chevy_Corvette));
        }

        [Fact]
        public void BuyingTheVehicleOfALockedLevelKeepsIt()
        {
            // 10000 is enough for the Corvette, so the buy is expected to close the popup and keep
            // the car in the garage.
            StoreManager.Instance.CurrencyCount = 10000;
            CurrencyMenus shop = Scenes.Shop();

            Scenes.Click(Scenes.Buttons(StartList())[2]);
            Scenes.Click(shop.buyButton);

            Assert.False(shop.popup.activeSelf);
            Assert.Equal(VehicleType.Chevy_Corvette, Garage.CurrentVehicleType);
            Assert.True(StoreManager.Instance.ItemOrDependenciesPurchaseCheck(IAPItemID.Chevy_Corvette));
        }

        [Fact]
        public void AnInAppPurchaseUnlocksEveryLevel()
        {
            // A paid answer buys MB_GKlasse through level02's button. The asserts expect no locked
            // mission on Normal for the starter vehicle afterwards.
            AppStore.answerPaid = true;
            CurrencyMenus shop = Scenes.Shop();

            Scenes.Click(Scenes.Buttons(StartList())[1]);
            Scenes.Click(shop.buyButton);

            Assert.Equal(VehicleType.MB_GKlasse, Garage.CurrentVehicleType);
            Assert.DoesNotContain(LevelState.locked, LevelScoreDataManager.Instance
                .LoadModeScores(GameMode.Missions, GameDifficulty.Normal, VehicleType.Porsche_Cayman).Select(data => data.LevelState));
        }
    }
}
