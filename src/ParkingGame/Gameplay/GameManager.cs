/*
 * Gives the scene one GameManager reachable through Instance and three events for a game's start,
 * finish and restart. Each On method raises its event only when it has listeners; Instance is the
 * last object to run Awake and is cleared only by that same object's OnDestroy.
 */
using System;
using UnityEngine;

namespace ParkingGame.Gameplay
{
    /// <summary>
    /// The game's events. The gameplay that raises them is not part of these scripts.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager Instance { get; private set; }

        public event Action GameStarted;
        public event Action GameFinished;
        public event Action GameRestart;

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            // A second manager's destruction leaves the current Instance in place.
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void OnGameStarted()
        {
            if (GameStarted != null)
            {
                GameStarted();
            }
        }

        public void OnGameFinished()
        {
            if (GameFinished != null)
            {
                GameFinished();
            }
        }

        public void OnGameRestart()
        {
            if (GameRestart != null)
            {
                GameRestart();
            }
        }
    }
}
