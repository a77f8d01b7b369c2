/*
 * Fills a level list with MissionButtons. For each level name it copies saved score data and
 * per-mode custom config parameters (description, reward, distance) onto a button, plus a display
 * type from a fixed name table. After the base list builds its elements, optional preview images
 * are reparented to the leading elements and placed left of the list's collider. The element to
 * select is tracked in currentActiveElement. It comes from the garage vehicle's position in a
 * fixed vehicle order, or, when a GameManager exists, from the list's own current element just
 * before clearing. Refresh is subscribed to game finish and restart to reselect it, and a static
 * event fires after the base list initialises.
 */
using UnityEngine;
using System.Collections.Generic;
using ParkingGame.Scoring;
using ParkingGame.GameConfiguration;
using System;
using ParkingGame.Gameplay;
using Garage;
using Settings;

namespace ParkingGame.Levels
{
    public class MissionListManager : BaseLevelListManager<MissionButton>
    {
        /// <summary>
        /// Maps level names to the display text shown by MissionButton.LevelType. Names missing
        /// from this table display "none".
        /// </summary>
        private static Dictionary<string, string> levelTypes = new Dictionary<string, string>
        {
            {"level01", "Parking"},
            {"level02", "Speed"},
            {"level03", "Parking"},
            {"level04", "Precision"},
            {"level05", "Parking"},
            {"level06", "Drift"},
            {"level07", "Drift"},
            {"level08", "Drift"},
            {"level09", "Drift"},
            {"level10", "Drift"},

            {"level11", "Offroad"},
            {"level12", "Parking"},
            {"level13", "Precision"},
            {"level14", "Speed"},
            {"level15", "Offroad"},
            {"level16", "Precision"},
            {"level17", "Precision"},
            {"level18", "Parking"},
            {"level19", "Speed"},
            {"level20", "Precision"},

            {"level21", "Parking"},
            {"level22", "Parking"},
            {"level23", "Speed"},
            {"level24", "Speed"},
            {"level25", "Parking"},
            {"level26", "Precision"},
            {"level27", "Parking"},
            {"level28", "Parking"},
            {"level29", "Precision"},
            {"level30", "Drift"},

            {"level31", "Drift"},
            {"level32", "Precision"},
            {"level33", "Drift"},
            {"level34", "Drift"},
            {"level35", "Drift"},
            {"level36", "Precision"},
            {"level37", "Parking"},
            {"level38", "Precision"},
            {"level39", "Speed"},
            {"level40", "Speed"},

            {"level41", "Precision"},
            {"level42", "Speed"},
            {"level43", "Precision"},
            {"level44", "Parking"},
            {"level45", "Parking"},
            {"level46", "Drift"},
            {"level47", "Drift"},
            {"level48", "Drift"},
            {"level49", "Drift"},
            {"level50", "Drift"},

            {"level51", "Speed"},
            {"level52", "Parking"},
            {"level53", "Parking"},
            {"level54", "Precision"},
            {"level55", "Speed"},
            {"level56", "Speed"},
            {"level57", "Drift"},
            {"level58", "Precision"},
            {"level59", "Precision"},
            {"level60", "Parking"},

            {"level61", "Speed"},
            {"level62", "Precision"},
            {"level63", "Speed"},
            {"level64", "Parking"},
            {"level65", "Parking"},
            {"level66", "Drift"},
            {"level67", "Drift"},
            {"level68", "Drift"},
            {"level69", "Drift"},
            {"level70", "Drift"},

            {"level71", "Speed"},
            {"level72", "Parking"},
            {"level73", "Precision"},
            {"level74", "Precision"},
            {"level75", "Drift"},
            {"level76", "Parking"},
            {"level77", "Parking"},
            {"level78", "Parking"},
            {"level79", "Precision"},
            {"level80", "Parking"},

            {"level81", "Parking"},
            {"level82", "Parking"},
            {"level83", "Parking"},
            {"level84", "Precision"},
            {"level85", "Precision"},
            {"level86", "Parking"},
            {"level87", "Speed"},
            {"level88", "Parking"},
            {"level89", "Speed"},
            {"level90", "Offroad"},

            {"level91", "Precision"},
            {"level92", "Parking"},
            {"level93", "Parking"},
            {"level94", "Precision"},
            {"level95", "Parking"},
            {"level96", "Speed"},
            {"level97", "Parking"},
            {"level98", "Precision"},
            {"level99", "Precision"},
            {"level100", "Parking"},

            {"FreeRoam", "Sandbox"},
        };
        private string getLevelType(string lvlName)
        {
            string levelTypesStr = "none";
            // TryGetValue overwrites the "none" initial value with null on a miss, so the miss
            // branch returns "none" explicitly.
            if(levelTypes.TryGetValue(lvlName, out levelTypesStr))
                return levelTypesStr;
            else
                return "none";
        }


        /// <summary>
        /// Stays -1 until computed. Array.IndexOf also yields -1 when the current vehicle is not in
        /// the order array.
        /// </summary>
        private int currentActiveElement = -1;

        /// <summary>
        /// Matched to list elements by index, and used only when there are at least as many images
        /// as elements.
        /// </summary>
        public GameObject[] images;

        /// <summary>
        /// Running horizontal offset for preview images. It is reset at the start of each
        /// CreateListElements call.
        /// </summary>
        private float move;

        /// <summary>
        /// Static, so subscribers hear from every instance. It is raised only after the base
        /// InitList has finished.
        /// </summary>
        public static event Action LevelListInitialized;
        private void OnLevelListInitialized()
        {
            if (LevelListInitialized != null)
            {
                LevelListInitialized();
            }
        }
        protected override void InitList()
        {
            base.InitList();

            OnLevelListInitialized();
        }

        protected override GameObject CreateElement(string name, MissionButton button, LevelScoreData data)
        {
            // State is set before StarCount. The locked state hides all stars, then StarCount
            // re-shows the display for the saved star count.
            button.State = data.LevelState;
            button.LevelName = name;
            button.Score = data.ScoreBest;
            button.StarCount = data.StarCount;
            button.gameObject.name = name;
            button.Time = data.TimeBest;
            GameMode gameMode = GameSettings.Instance.levelSettings.GameMode;
            object parameterValue;
            // Custom parameters are looked up by the current game mode and this level's name. A
            // stored description must be a string for the cast to succeed.
            if (GameConfigDataManager.Instance.Config.TryGetCustomParameter(gameMode, name, "description", out parameterValue))
            {
                button.Description = (string)parameterValue;
            }
            else
            {
                button.Description = "N/A";
            }
            if (GameConfigDataManager.Instance.Config.TryGetCustomParameter(gameMode, name, "reward", out parameterValue))
            {
                if (data.StarCount >= 3)
                {
                    button.Reward = 0;
                }
                else
                {
                    // The stored value must be a boxed int. Each star removes a quarter of the
                    // base reward: with a base of 1000, 0 stars gives 1000, 1 star 750, and 2
                    // stars 500. Three or more stars give 0, which shows the tick.
                    button.Reward = (int)((int)parameterValue * (1f - data.StarCount * 0.25f));
                }
            }
            else
            {
                button.Reward = 0;
            }
            button.LevelType = getLevelType(name);
            if (GameConfigDataManager.Instance.Config.TryGetCustomParameter(gameMode, name, "distance", out parameterValue))
            {
                // The stored value must be a boxed float. A missing distance still shows the
                // label, as "0.00".
                button.Distance = (float)parameterValue;
            }
            else
            {
                button.Distance = 0f;
            }
            return button.gameObject;
        }
        protected override void CreateListElements()
        {
            base.CreateListElements();

            move = 0f;
            // Images are placed only when the array covers every element. Otherwise none are
            // moved.
            if (images != null)
            {
                if (images.Length >= elements.Count)
                {
                    for (int i = 0; i < elements.Count; i++)
                    {
                        if (images[i] != null)
                        {
                            // Every placed image needs a BoundsObject component, because its
                            // bounds are read without a null check.
                            BoundsObject bounds = images[i].GetComponent<BoundsObject>();
                            // The image is reparented first so that the later localPosition change
                            // is relative to its element.
                            images[i].transform.parent = elements[i].transform;
                            Vector3 position = elements[i].transform.position;
                            position.x -= list.BoxCol.center.x;
                            position.x -= list.BoxCol.size.x / 2f;
                            // Shifts left by the collider's centre x, half the collider width and
                            // half the image width, putting the image's right edge just left of
                            // the list box.
                            position.x -= bounds.Bounds.extents.x;
                            images[i].transform.position = position;
                            images[i].transform.localPosition -= new Vector3(move, 0f, 0f);
                            // Each placed image is pushed 15.5 further left in local x than the
                            // previous one. For example, the third placed image is shifted 31.
                            move += 15.5f;
                        }
                    }
                }
            }
        }
        private void SetCurrentElement()
        {
            // The index of the garage's current vehicle in the fixed vehicle order becomes the
            // list element to select.
            currentActiveElement = Array.IndexOf(ShowCurrencyPopupAtEndScreen.VehicleTypesOrder, GarageConfigDataManager.Instance.Config.CurrentVehicleType);
        }

        protected override void Start()
        {
            // The index is computed before base.Start runs.
            SetCurrentElement();
            base.Start();

            if (GameManager.Instance != null)
            {
                // Reselects the element after a game ends or restarts, in case the current vehicle
                // changed.
                GameManager.Instance.GameFinished += Refresh;
                GameManager.Instance.GameRestart += Refresh;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unsubscribes only if a GameManager still exists, mirroring the conditional
            // subscription in Start.
            if (GameManager.Instance != null)
            {
                GameManager.Instance.GameFinished -= Refresh;
                GameManager.Instance.GameRestart -= Refresh;
            }
        }

        void Refresh()
        {
            SetCurrentElement();
            SetActiveElement();
        }

        /// <summary>
        /// Without a GameManager the index comes from the current vehicle. Inside a game, the
        /// list's current element is saved before clearing so SetActiveElement can restore it.
        /// </summary>
        protected override void ClearList()
        {
            if(GameManager.Instance == null)
            {
                SetCurrentElement();
            }
            else
            {
                currentActiveElement = list.CalculateCurrentElement();
            }
            base.ClearList();
        }

        protected override void SetActiveElement()
        {
            list.SetCurrentElement(currentActiveElement, false);
        }
    }
}
