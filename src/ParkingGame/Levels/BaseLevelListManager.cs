/*
 * Keeps a ScrollList of level buttons in step with the shared menu settings. Start builds the list
 * and subscribes to mode and difficulty changes, and each change rebuilds the list. A rebuild
 * destroys the old buttons, clones the prefab once per level and then lets the subclass pick the
 * active one. Subclasses supply CreateElement, whose returned GameObject is what the ScrollList
 * places, and SetActiveElement.
 */
using System.Collections.Generic;
using Garage;
using ParkingGame.Scoring;
using Settings;
using UnityEngine;

namespace ParkingGame.Levels
{
    public interface ILevelButton
    {
    }

    /// <summary>
    /// Builds one element per level of the current mode in a ScrollList, and builds it again when
    /// the game mode or difficulty changes.
    /// </summary>
    public abstract class BaseLevelListManager<T> : MonoBehaviour where T : Button, ILevelButton
    {
        public T elementPrefab;
        public ScrollList list;

        /// <summary>
        /// Holds the cloned buttons so that ClearList can destroy them. The ScrollList drops
        /// destroyed entries itself on its next AddElement.
        /// </summary>
        protected readonly List<T> elements = new List<T>();

        protected virtual void Start()
        {
            InitList();
            // levelSettings is a shared singleton that outlives this object, so OnDestroy must
            // remove these handlers; otherwise a destroyed manager would still be asked to
            // rebuild.
            GameSettings.Instance.levelSettings.GameModeChanged += HandleGameModeChanged;
            GameSettings.Instance.levelSettings.GameDifficultyChanged += HandleGameDifficultyChanged;
        }

        protected virtual void OnDestroy()
        {
            GameSettings.Instance.levelSettings.GameModeChanged -= HandleGameModeChanged;
            GameSettings.Instance.levelSettings.GameDifficultyChanged -= HandleGameDifficultyChanged;
        }

        protected virtual void InitList()
        {
            // Clearing first keeps a rebuild from stacking new buttons below the old ones.
            ClearList();
            CreateListElements();
            // Runs after elements is filled, so subclasses can index into it.
            SetActiveElement();
        }

        protected virtual void ClearList()
        {
            foreach (T element in elements)
            {
                Destroy(element.gameObject);
            }
            elements.Clear();
        }

        /// <summary>
        /// Clones the prefab for each level and fills it with the level's score data for the
        /// garage's current vehicle.
        /// </summary>
        protected virtual void CreateListElements()
        {
            LevelSettings settings = GameSettings.Instance.levelSettings;
            string[] levels = LevelDataManager.Instance.GetLevelList(settings.GameMode);
            List<LevelScoreData> scores = LevelScoreDataManager.Instance.LoadModeScores(settings.GameMode,
                settings.GameDifficulty, GarageConfigDataManager.Instance.Config.CurrentVehicleType);
            // scores[i] pairs with levels[i] because LoadModeScores builds one entry per name of
            // the same mode's GetLevelList, in that order. The scores are those of the garage's
            // current vehicle, whatever each level's own vehicle is.
            for (int i = 0; i < levels.Length; i++)
            {
                T element = Instantiate(elementPrefab);
                // CreateElement receives the clone, not the prefab.
                list.AddElement(CreateElement(levels[i], element, scores[i]));
                elements.Add(element);
            }
        }

        protected abstract GameObject CreateElement(string name, T button, LevelScoreData data);

        protected abstract void SetActiveElement();

        private void HandleGameModeChanged(GameMode mode)
        {
            InitList();
        }

        private void HandleGameDifficultyChanged(GameDifficulty difficulty)
        {
            InitList();
        }
    }
}
