/*
 * Parses the game configuration XML from Resources once, when the shared instance is first used,
 * into modes keyed by GameMode, each with its vehicle, its own parameters and its levels keyed by
 * name; each level keeps its vehicle, scenery and parameters. TryGetCustomParameter walks mode,
 * then level, then parameter name and returns false at the first missing key. ModeConfig picks the
 * mode from the current level settings.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Settings;
using UnityEngine;

namespace ParkingGame.GameConfiguration
{
    public enum SimpleConfigurationParameters
    {
        LevelUnlockInterval
    }

    /// <summary>
    /// A level's vehicle and scenery; a vehicle the file does not give is (VehicleType)(-1).
    /// </summary>
    public class ModeLevelConfig
    {
        public VehicleType VehicleType;
        public string SceneryName;
        /// <summary>
        /// Values are boxed as int, float or string, keyed by the name attribute.
        /// </summary>
        internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
    }

    public class GameModeConfig
    {
        public VehicleType VehicleType;
        public readonly Dictionary<string, ModeLevelConfig> LevelsConfig = new Dictionary<string, ModeLevelConfig>();
        internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
    }

    public class GameConfig
    {
        public readonly Dictionary<GameMode, GameModeConfig> ModeConfigs = new Dictionary<GameMode, GameModeConfig>();

        /// <summary>
        /// A level's parameter, typed as the file gives it: int, float or string.
        /// </summary>
        public bool TryGetCustomParameter(GameMode mode, string levelName, string name, out object value)
        {
            GameModeConfig modeConfig;
            ModeLevelConfig levelConfig;
            value = null;
            // The && chain stops at the first missing key, leaving value null.
            return ModeConfigs.TryGetValue(mode, out modeConfig)
                && modeConfig.LevelsConfig.TryGetValue(levelName, out levelConfig)
                && levelConfig.parameters.TryGetValue(name, out value);
        }

        /// <summary>
        /// A mode's parameter, typed as the file gives it.
        /// </summary>
        public bool TryGetCustomParameter(GameMode mode, SimpleConfigurationParameters parameter, out object value)
        {
            GameModeConfig modeConfig;
            value = null;
            return ModeConfigs.TryGetValue(mode, out modeConfig)
                && modeConfig.parameters.TryGetValue(parameter.ToString(), out value);
        }
    }

    /// <summary>
    /// Loads Resources/GameConfig once: the modes, their levels and parameters.
    /// </summary>
    public class GameConfigDataManager
    {
        public static readonly GameConfigDataManager Instance = new GameConfigDataManager();

        public readonly GameConfig Config = new GameConfig();

        private GameConfigDataManager()
        {
            // The file is read in the static instance's initializer, so a missing resource or
            // malformed XML surfaces as TypeInitializationException on first use.
            XElement root = XDocument.Parse(Resources.Load<TextAsset>("GameConfig").text).Root;
            foreach (XElement mode in root.Elements("Mode"))
            {
                // The shape read is Mode elements, named by a GameMode name and with an optional
                // vehicle, holding int, float and string parameter elements and Level elements
                // with name, scenery and optional vehicle.
                var modeConfig = new GameModeConfig { VehicleType = ReadVehicle(mode) };
                ReadParameters(mode, modeConfig.parameters);
                foreach (XElement level in mode.Elements("Level"))
                {
                    var levelConfig = new ModeLevelConfig
                    {
                        VehicleType = ReadVehicle(level),
                        SceneryName = (string)level.Attribute("scenery")
                    };
                    ReadParameters(level, levelConfig.parameters);
                    // Two levels with the same name in one mode throw ArgumentException; a level
                    // without a name throws ArgumentNullException.
                    modeConfig.LevelsConfig.Add((string)level.Attribute("name"), levelConfig);
                }
                // The name must match a GameMode name exactly, case included; a repeated mode
                // throws.
                Config.ModeConfigs.Add((GameMode)Enum.Parse(typeof(GameMode), (string)mode.Attribute("name")), modeConfig);
            }
        }

        /// <summary>
        /// The current game mode's config, or null.
        /// </summary>
        public GameModeConfig ModeConfig
        {
            get
            {
                GameModeConfig modeConfig;
                // TryGetValue leaves modeConfig null when the current mode has no entry.
                Config.ModeConfigs.TryGetValue(GameSettings.Instance.levelSettings.GameMode, out modeConfig);
                return modeConfig;
            }
        }

        private static VehicleType ReadVehicle(XElement element)
        {
            string vehicle = (string)element.Attribute("vehicle");
            // An unknown vehicle name throws ArgumentException rather than falling back to -1.
            return vehicle == null ? (VehicleType)(-1) : (VehicleType)Enum.Parse(typeof(VehicleType), vehicle);
        }

        private static void ReadParameters(XElement element, Dictionary<string, object> parameters)
        {
            // Ints, floats and strings are read in that order into one dictionary, so a name
            // reused across types throws on the second Add.
            foreach (XElement parameter in element.Elements("int"))
            {
                // The explicit XElement conversion parses the text with XmlConvert,
                // culture-independent, and throws FormatException on bad text.
                parameters.Add((string)parameter.Attribute("name"), (int)parameter);
            }
            foreach (XElement parameter in element.Elements("float"))
            {
                parameters.Add((string)parameter.Attribute("name"), (float)parameter);
            }
            foreach (XElement parameter in element.Elements("string"))
            {
                parameters.Add((string)parameter.Attribute("name"), parameter.Value);
            }
        }
    }
}
