/*
 * Drives one level-select button: it shows a level's number, best score, best time, stars, reward,
 * description, distance and type, and switches on the child object that matches the level's
 * LevelState. Setting State first turns off every state object, then activates the one at the
 * enum's index and hides all stars when the level is locked. On release, an unlocked level writes
 * its name into the shared level settings and loads the game scene. A locked level sets the
 * garage's current vehicle to the level's vehicle type and subscribes to currency-menu and store
 * events before opening the currency menu. The outcome handlers unsubscribe again, and either
 * restore the previous vehicle or keep the new one.
 */
using Garage;
using IAP;
using ParkingGame.GameConfiguration;
using ParkingGame.Gameplay;
using ParkingGame.Scoring;
using Settings;
using System;
using UnityEngine;

namespace ParkingGame.Levels
{
    public class MissionButton : Button, ILevelButton 
    {
        [Serializable]
        public class CarIcon
        {
            public VehicleType vehicle;
            public GameObject icon;
        }

        /// <summary>
        /// SetStarCount activates only the entry at index StarCount - 1, so each entry is a
        /// separate display for one, two or three stars, not a cumulative row. For example, 2 shows
        /// only stars[1], and 0 shows none. Entries are used without a null check.
        /// </summary>
        public GameObject[] stars = new GameObject[3];

        /// <summary>
        /// Shown when Reward is zero or less and hidden when a positive reward is displayed.
        /// </summary>
        public GameObject tick;

        public Label levelNumber;
        public Label levelScore;
        public Label levelTime;

        public Label description;
        public Label distance;
        public Label reward;
        
        public Label levelType;

        /// <summary>
        /// Indexed by the integer value of LevelState. Entries may be null, and a state whose value
        /// is at or past the array length activates nothing.
        /// </summary>
        public GameObject[] stateParent = new GameObject[3];
    
        private int starsScore;
        private string levelName;
        private int score;
        private LevelState state;

        private int starCount;

        public LevelState State
        {
            get { return state; }
            set
            {
                // Everything is turned off before the new state is applied, so at most one state
                // object stays active.
                DisableStates();

                state = value;
                if(stateParent.Length > (int)state)
                {
                    if (stateParent[(int)state] != null)
                    {
                        stateParent[(int)state].SetActive(true);
                    }
                }
                // This runs after the new state is stored because SetLevelData reads it. A later
                // StarCount assignment shows a star display again even when the level is locked.
                SetLevelData();
            }
        }
        public string LevelName
        {
            get { return levelName; }
            set
            {
                levelName = value;
                int number;
                // Replace is case-sensitive. For example, "level07" becomes "07", which parses to
                // 7 and displays "7". "FreeRoam" does not parse, so the full name is shown.
                if(Int32.TryParse(levelName.Replace("level", String.Empty), out number))
                {
                    levelNumber.Text = number.ToString();
                }
                else
                {
                    levelNumber.Text = levelName;
                }
            }
        }

        public string Description
        {
            set
            {
                if (description != null)
                {
                    // Null or empty text hides the label and clears it, so stale text is not left
                    // behind.
                    if (String.IsNullOrEmpty(value))
                    {
                        description.gameObject.SetActive(false);
                        description.Text = String.Empty;
                    }
                    else
                    {
                        description.gameObject.SetActive(true);
                        description.Text = value;
                    }
                }
                
            }
        }

        public int Reward
        {
            set
            {
                if (reward != null)
                {
                    // When the reward is zero or negative, the label is hidden and the tick shown,
                    // but the old reward text is kept.
                    if (value > 0)
                    {
                        reward.gameObject.SetActive(true);
                        if(tick != null)
                        {
                            tick.SetActive(false);
                        }
                        reward.Text = TextUtils.IntFormater(value);
                    }
                    else
                    {
                        reward.gameObject.SetActive(false);
                        if (tick != null)
                        {
                            tick.SetActive(true);
                        }
                    }
                }
            }
        }

        public string LevelType
        {
            set
            {
                if (levelType != null)
                {
                    levelType.gameObject.SetActive(true);
                    levelType.Text = value;
                }
            }
        }

        public float Distance
        {
            set
            {
                if (distance != null)
                {
                    distance.gameObject.SetActive(true);
                    // Formats with two decimals, so 1.5 shows "1.50". The label is activated even
                    // for zero.
                    distance.Text = value.ToString("F2");
                }
            }
        }

        public float Time
        {
            set
            {
                if (levelTime != null)
                {
                    // The text is updated before the visibility check, and a best time of exactly
                    // 0 hides the label.
                    levelTime.Text = TextUtils.TimeFormater(value);

                    if (value == 0f)
                    {
                        levelTime.gameObject.SetActive(false);
                    }
                    else
                    {
                        levelTime.gameObject.SetActive(true);
                    }
                }
            }
        }
        public int Score
        {
            get 
            { 
                return this.score;
            }
            set
            {
                // The value is stored even when no score label is assigned, so the getter still
                // returns it.
                score = value;
                if(levelScore != null)
                {
                    levelScore.Text = TextUtils.IntFormater(value);

                    if (value == 0)
                    {
                        levelScore.gameObject.SetActive(false);
                    }
                    else
                    {
                        levelScore.gameObject.SetActive(true);
                    }
                }
            }
        }
        public int StarCount
        {
            get
            {
                return this.starCount;
            }
            set
            {
                this.starCount = value;
                SetStarCount(value);
            }
        }

        private void OnDestroy()
        {
            CurrencyMenus.SpecificGarageVehicleBought -= HandleSpecificGarageVehicleBought;
            CurrencyMenus.NothingBought -= HandleNothingBought;
        }

        private void SetStarCount(int value)
        {
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].SetActive(i == (value - 1));
            }
        }
        
        /// <summary>
        /// Resolves the vehicle in this order: the per-level entry in the mode config, then the
        /// mode-wide vehicle type, then the given default. Each config value is used only if it is
        /// a defined VehicleType member.
        /// </summary>
        private VehicleType GetVehicleType(string levelName, VehicleType defaultVehicleType)
        {
            GameModeConfig gameModeConfig = GameConfigDataManager.Instance.ModeConfig;
            if (gameModeConfig != null)
            {
                ModeLevelConfig modeLevelConfig;
                if((gameModeConfig.LevelsConfig != null) && gameModeConfig.LevelsConfig.TryGetValue(levelName, out modeLevelConfig))
                {
                    if (Enum.IsDefined(typeof(VehicleType), modeLevelConfig.VehicleType))
                    {
                        return modeLevelConfig.VehicleType;
                    }
                }
                if (Enum.IsDefined(typeof(VehicleType), gameModeConfig.VehicleType))
                {
                    return gameModeConfig.VehicleType;
                }
            }

            return defaultVehicleType;
        }

        protected override void OnButtonUp()
        {
            // The (VehicleType)(-1) default is what is returned when neither config supplies a
            // defined type.
            VehicleType vehicleType = GetVehicleType(levelName, (VehicleType)(-1));

            if (state == LevelState.locked)
            {
                // The current vehicle is saved before it is overwritten so that
                // HandleNothingBought can put it back.
                previousGarageVehicle = GarageConfigDataManager.Instance.Config.CurrentVehicleType;
                GarageConfigDataManager.Instance.Config.CurrentVehicleType = vehicleType;
                CurrencyMenus.SpecificGarageVehicleBought += HandleSpecificGarageVehicleBought;
                CurrencyMenus.NothingBought += HandleNothingBought;
                // Handlers are attached before OpenCommon so that outcomes raised by the menu
                // reach them.
                ChangeInAppHAndlersAttachment(true);
                CurrencyMenus.OpenCommon(vehicleType);
            }
            else
            {
                // Only the unlocked path calls the base release behaviour, after the load has been
                // requested.
                LoadLevel();
                base.OnButtonUp();
            }
        }

        /// <summary>
        /// Undoes the locked-button press: it detaches the currency handlers and restores the
        /// vehicle that was current before the press.
        /// </summary>
        private void HandleNothingBought()
        {
            CurrencyMenus.NothingBought -= HandleNothingBought;
            CurrencyMenus.SpecificGarageVehicleBought -= HandleSpecificGarageVehicleBought;
            CurrencyMenus.SpecificGarageVehicleBought -= HandleNothingBought;

            GarageConfigDataManager.Instance.Config.CurrentVehicleType = previousGarageVehicle;
            previousGarageVehicle = (VehicleType)(-1);
        }

        /// <summary>
        /// A vehicle was bought, so the level's vehicle stays current and only the saved previous
        /// vehicle is cleared.
        /// </summary>
        private void HandleSpecificGarageVehicleBought()
        {
            CurrencyMenus.SpecificGarageVehicleBought -= HandleSpecificGarageVehicleBought;
            CurrencyMenus.SpecificGarageVehicleBought -= HandleNothingBought;
            CurrencyMenus.NothingBought -= HandleNothingBought;

            previousGarageVehicle = (VehicleType)(-1);
        }

        /// <summary>
        /// Public so it can be called outside a button press. The name is written into settings
        /// before the scene load starts.
        /// </summary>
        public void LoadLevel()
        {
            GameSettings.Instance.levelSettings.LevelName = LevelName;
            LevelLoader.LoadLevel(UnitySceneManager.GameSceneName);
        }

        private void HandleStoreManagerInstanceInAppPurchuaseFail(string obj)
        {
            // Each store handler detaches both handlers, so one attachment handles a single
            // purchase outcome.
            ChangeInAppHAndlersAttachment(false);
            Debug.Log("In APP: FAIL");
        }

        private void HandleStoreManagerInstanceInAppPurchuaseSuccess(string obj)
        {
            Debug.Log("In APP: SUCCESS");
            ChangeInAppHAndlersAttachment(false);
            // A successful purchase unlocks every level, not just this button's level.
            LevelScoreDataManager.Instance.UnlockAllLevels();
        }
        
        /// <summary>
        /// True adds both store handlers and false removes them. Because delegates allow
        /// duplicates, each attach needs a matching detach.
        /// </summary>
        public void ChangeInAppHAndlersAttachment(bool attachmentState)
        {
            if (attachmentState == true)
            {//Attach handlers
                StoreManager.Instance.InAppPurchuaseSuccess += HandleStoreManagerInstanceInAppPurchuaseSuccess;
                StoreManager.Instance.InAppPurchuaseFail += HandleStoreManagerInstanceInAppPurchuaseFail;
            }
            else
            {
                
                StoreManager.Instance.InAppPurchuaseSuccess -= HandleStoreManagerInstanceInAppPurchuaseSuccess;
                StoreManager.Instance.InAppPurchuaseFail -= HandleStoreManagerInstanceInAppPurchuaseFail;
            }
        }

        /// <summary>
        /// Acts only on the locked state. For other states the star displays are left as StarCount
        /// set them.
        /// </summary>
        private void SetLevelData()
        {
            if (state == LevelState.locked)
            {
                for (int i = 0; i < stars.Length; i++)
                {
                    stars[i].SetActive(false);
                }
            }
        }

        private void DisableStates()
        {
            foreach (GameObject go in stateParent)
            {
                if (go != null)
                {
                    go.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Holds the garage vehicle that was current before a locked button was pressed, and is
        /// reset to (VehicleType)(-1) after either currency outcome.
        /// </summary>
        private VehicleType previousGarageVehicle;
    }
}
