using System;
using System.Linq;
using Billing;
using Performance;
using Settings;
using UnityEngine;
using Xunit;

// The game keeps its state in statics and singletons, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ParkingGame.Tests
{
    /// <summary>
    /// Each test starts from an empty save, new settings, a fast device and an unpaying store, and
    /// its scene is destroyed at the end.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        protected SceneTest()
        {
            PlayerPrefs.DeleteAll();
            GameSettings.Instance.levelSettings = new LevelSettings();
            GameSettings.Instance.loadedLevelSettings = new LevelSettings();
            DevicePerformance.Instance.PerformanceClass = DevicePerformanceClass.Fast;
        }

        public void Dispose()
        {
            foreach (GameObject go in GameObject.all.ToArray().Where(go => go))
            {
                UnityEngine.Object.Destroy(go);
            }
            AppStore.answerPaid = false;
        }

        protected static void LoadLevel(string level)
        {
            GameSettings.Instance.levelSettings.LevelName = level;
            LevelLoader.LoadLevel(UnitySceneManager.GameSceneName);
        }
    }
}
