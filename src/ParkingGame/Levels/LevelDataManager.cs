using System.Linq;
using ParkingGame.GameConfiguration;
using Settings;

namespace ParkingGame.Levels
{
    public class LevelDataManager
    {
        public static readonly LevelDataManager Instance = new LevelDataManager();

        /// <summary>
        /// The mode's level names in natural order: level9 before level10.
        /// </summary>
        public string[] GetLevelList(GameMode mode)
        {
            return GameConfigDataManager.Instance.Config.ModeConfigs[mode].LevelsConfig.Keys
                .OrderBy(name => name, new NaturalSortComparer<string>(inverse: true))
                .ToArray();
        }
    }
}
