/*
 * Shows, for one vehicle type, how many of the current game mode's levels for that vehicle have
 * been passed, as "passed/total", or a locked state if the vehicle's linked purchase is missing.
 * Awake subscribes to mode, difficulty and purchase events, OnDestroy removes them, and each event
 * re-runs Refresh. The vehicle type comes from SetGarageVehicle or, in Start, from a
 * GarageVehicleTypeID.
 */
using System;
using System.Linq;
using IAP;
using ParkingGame.GameConfiguration;
using ParkingGame.Scoring;
using Settings;
using UnityEngine;

public class MissionCountForSpecifiedVehicle : MonoBehaviour
{
    public GameObject stateUnlocked;
    public GameObject stateLocked;
    public exSpriteFont spriteText;

    private int           passedLevels;
    private int           totalLevels;
    /// <summary>
    /// The value -1 means not yet set, so a SetGarageVehicle call before Start keeps its type.
    /// </summary>
    private VehicleType   vehicleType = (VehicleType)(-1);
    private IAPItemID     iap         = (IAPItemID)(-1);

    void OnDestroy()
    {
        if(GameSettings.Instance != null)
        {
            GameSettings.Instance.levelSettings.GameModeChanged       -= HandleGameModeChanged;
            GameSettings.Instance.levelSettings.GameDifficultyChanged -= HandleGameDifficultyChanged;
        }

        if(StoreManager.Instance != null)
            StoreManager.Instance.InAppPurchuaseSuccess -= HandleInAppPurchuaseSuccess;
    }

    void Awake()
    {
        GameSettings.Instance.levelSettings.GameModeChanged       += HandleGameModeChanged;
        GameSettings.Instance.levelSettings.GameDifficultyChanged += HandleGameDifficultyChanged;

        StoreManager.Instance.InAppPurchuaseSuccess += HandleInAppPurchuaseSuccess;
    }

    void Start()
    {
        // A GarageVehicleTypeID on this object takes precedence over one on a parent.
        if(vehicleType == (VehicleType)(-1) && GetComponent<GarageVehicleTypeID>())
            vehicleType = GetComponent<GarageVehicleTypeID>().vehicleType;

        if(vehicleType == (VehicleType)(-1) && transform.GetComponentInParent<GarageVehicleTypeID>())
            vehicleType = GetComponentInParent<GarageVehicleTypeID>().vehicleType;

        IAPStoreData.vehiclesToIAPsMap.TryGetValue(vehicleType, out iap);

        Refresh();
    }

    public void SetGarageVehicle(VehicleType vt)
    {
        vehicleType = vt;
        IAPStoreData.vehiclesToIAPsMap.TryGetValue(vehicleType, out iap);
        Refresh();
    }

    void Refresh()
    {
        // An iap value that is not a defined IAPItemID needs no purchase, so the counter is shown.
        if(!Enum.IsDefined(typeof(IAPItemID), iap) || StoreManager.Instance.ItemOrDependenciesPurchaseCheck(iap))
        {
            Calculate();
            spriteText.text = passedLevels + "/" + totalLevels;
            spriteText.Commit();
            stateLocked.SetActive(false);
            stateUnlocked.SetActive(true);
        }
        else
        {
            stateUnlocked.SetActive(false);
            stateLocked.SetActive(true);
        }
    }

    void Calculate()
    {
        totalLevels  = 0;
        passedLevels = 0;

        var levelScores = LevelScoreDataManager.Instance.LoadModeScores(GameSettings.Instance.levelSettings.GameMode, GameSettings.Instance.levelSettings.GameDifficulty, vehicleType).ToArray();
        var levels      = GameConfigDataManager.Instance.Config.ModeConfigs[GameSettings.Instance.levelSettings.GameMode].LevelsConfig.ToArray();
        // Natural sort puts "2" before "10"; levelScores is indexed by the same position i, so its
        // order must match this sorted order.
        var sorted      = levels.OrderBy(o => o.Key, new NaturalSortComparer<string>(true)).ToArray();

        for(var i = 0; i < sorted.Length; i++)
        {
            if(sorted[i].Value.VehicleType == vehicleType)
            {
                ++totalLevels;
                // A level counts as passed only when opened and earning at least one star.
                if(levelScores[i].LevelState != LevelState.NotOpened && levelScores[i].StarCount > 0)
                    ++passedLevels;
            }
        }
    }

    void HandleGameDifficultyChanged(GameDifficulty obj)
    {
        Refresh();
    }

    void HandleGameModeChanged(GameMode gmode)
    {
        Refresh();
    }

    void HandleInAppPurchuaseSuccess(string obj)
    {
        Refresh();
    }
}
