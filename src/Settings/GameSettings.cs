/*
 * Holds the game's shared settings: one GameSettings instance carrying the menu's current choice
 * and the copy taken at level load. LevelSettings raises GameModeChanged or GameDifficultyChanged
 * only when its property receives a different value, and it passes that new value. Its plain
 * fields raise nothing when set.
 */
using System;

namespace Settings
{
    public enum GameMode
    {
        Missions,
        FreeRoam
    }

    public enum GameDifficulty
    {
        Normal,
        Hard
    }

    public class LevelSettings
    {
        private GameMode gameMode;
        private GameDifficulty gameDifficulty;

        public event Action<GameMode> GameModeChanged;
        public event Action<GameDifficulty> GameDifficultyChanged;

        public string LevelName;
        public VehicleType VehicleType;
        public string SceneryName;

        public GameMode GameMode
        {
            get { return gameMode; }
            set
            {
                // Assigning the current mode again raises nothing, so listeners such as level
                // lists don't rebuild needlessly.
                if (gameMode != value)
                {
                    gameMode = value;
                    // The event is null while it has no subscribers.
                    if (GameModeChanged != null)
                    {
                        // The field is updated before the handlers run, so a handler that reads
                        // GameMode sees the new value.
                        GameModeChanged(value);
                    }
                }
            }
        }

        public GameDifficulty GameDifficulty
        {
            get { return gameDifficulty; }
            set
            {
                if (gameDifficulty != value)
                {
                    gameDifficulty = value;
                    if (GameDifficultyChanged != null)
                    {
                        GameDifficultyChanged(value);
                    }
                }
            }
        }
    }

    public class GameSettings
    {
        /// <summary>
        /// Created once and shared by menus and the level loader.
        /// </summary>
        public static readonly GameSettings Instance = new GameSettings();

        /// <summary>
        /// What the menus choose.
        /// </summary>
        public LevelSettings levelSettings = new LevelSettings();

        /// <summary>
        /// A copy of levelSettings taken when a level is loaded.
        /// </summary>
        public LevelSettings loadedLevelSettings = new LevelSettings();
    }
}
