using System.Collections.Generic;
using IAP;
using ParkingGame.GameConfiguration;
using ParkingGame.Levels;
using Settings;
using UnityEngine;

namespace ParkingGame.Scoring
{
    public enum LevelState
    {
        NotOpened,
        Opened,
        locked
    }

    public class LevelScoreData
    {
        public LevelState LevelState;
        public int StarCount;
        public int ScoreBest;
        public float TimeBest;
    }

    public class LevelScoreDataManager
    {
        private const string AllLevelsUnlockedKey = "AllLevelsUnlocked";

        public static readonly LevelScoreDataManager Instance = new LevelScoreDataManager();

        /// <summary>
        /// One entry per level of the mode, in LevelDataManager's order, read from PlayerPrefs
        /// under "mode.difficulty.vehicle.level." + Stars, Score and Time (whole seconds). A level
        /// whose vehicle is gated by an item not bought is locked until UnlockAllLevels; else it
        /// is Opened once it has stars.
        /// </summary>
        public List<LevelScoreData> LoadModeScores(GameMode mode, GameDifficulty difficulty, VehicleType vehicle)
        {
            var scores = new List<LevelScoreData>();
            foreach (string level in LevelDataManager.Instance.GetLevelList(mode))
            {
                string key = string.Join(".", mode, difficulty, vehicle, level) + ".";
                var data = new LevelScoreData
                {
                    StarCount = PlayerPrefs.GetInt(key + "Stars"),
                    ScoreBest = PlayerPrefs.GetInt(key + "Score"),
                    TimeBest = PlayerPrefs.GetInt(key + "Time")
                };
                IAPItemID item;
                VehicleType levelVehicle = GameConfigDataManager.Instance.Config.ModeConfigs[mode].LevelsConfig[level].VehicleType;
                if (IAPStoreData.vehiclesToIAPsMap.TryGetValue(levelVehicle, out item)
                    && !StoreManager.Instance.ItemOrDependenciesPurchaseCheck(item)
                    && PlayerPrefs.GetInt(AllLevelsUnlockedKey) == 0)
                {
                    data.LevelState = LevelState.locked;
                }
                else
                {
                    data.LevelState = data.StarCount > 0 ? LevelState.Opened : LevelState.NotOpened;
                }
                scores.Add(data);
            }
            return scores;
        }

        public void UnlockAllLevels()
        {
            PlayerPrefs.SetInt(AllLevelsUnlockedKey, 1);
        }
    }
}
