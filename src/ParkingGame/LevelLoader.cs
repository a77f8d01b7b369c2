/*
 * Prepares the menu's chosen level for play and then loads a scene. The level's config, or failing
 * that the mode's, can override the vehicle and scenery, and these overrides are written back into
 * the shared menu settings. A snapshot of those settings is then stored as the loaded-level
 * settings.
 */
using System;
using ParkingGame.GameConfiguration;
using Settings;
using UnityEngine.SceneManagement;

namespace ParkingGame
{
    public static class UnitySceneManager
    {
        public const string GameSceneName = "Game";
    }

    public static class LevelLoader
    {
        /// <summary>
        /// Takes the chosen level's vehicle and scenery from its config (the level's, else the
        /// mode's; kept when neither gives one), copies the settings to loadedLevelSettings and
        /// loads the scene.
        /// </summary>
        public static void LoadLevel(string sceneName)
        {
            LevelSettings settings = GameSettings.Instance.levelSettings;
            GameModeConfig modeConfig = GameConfigDataManager.Instance.ModeConfig;
            ModeLevelConfig levelConfig = null;
            if (modeConfig != null)
            {
                // When the level name is not in the mode's config, levelConfig stays null. The
                // vehicle then comes from the mode, and the scenery is left as it was.
                modeConfig.LevelsConfig.TryGetValue(settings.LevelName, out levelConfig);
            }
            // A value outside VehicleType's 20 members, such as (VehicleType)25, is not used, so
            // the mode's vehicle is tried next.
            if (levelConfig != null && Enum.IsDefined(typeof(VehicleType), levelConfig.VehicleType))
            {
                settings.VehicleType = levelConfig.VehicleType;
            }
            else if (modeConfig != null && Enum.IsDefined(typeof(VehicleType), modeConfig.VehicleType))
            {
                settings.VehicleType = modeConfig.VehicleType;
            }
            if (levelConfig != null && levelConfig.SceneryName != null)
            {
                settings.SceneryName = levelConfig.SceneryName;
            }
            // The copy is a new object, so later menu changes don't reach it and none of the
            // levelSettings event subscribers are carried over.
            GameSettings.Instance.loadedLevelSettings = new LevelSettings
            {
                LevelName = settings.LevelName,
                GameMode = settings.GameMode,
                GameDifficulty = settings.GameDifficulty,
                VehicleType = settings.VehicleType,
                SceneryName = settings.SceneryName
            };
            // Loading comes last, so the new scene's scripts find loadedLevelSettings already
            // filled.
            SceneManager.LoadScene(sceneName);
        }
    }
}
