/*
 * Offers the player the next vehicle to buy at the end of a game, and shows a congratulations
 * window when a vehicle is bought. When the "EndGameMenu" window opens, it checks three things:
 * every level in the current level's segment has a star, some vehicle from the garage's current
 * one onward is still unpurchased, and the interval action allows it. If all three pass, it opens
 * the currency menus for that first locked vehicle. If not, it listens to currency count changes
 * and runs the check again on each change. The vehicle order is a static array built lazily from
 * the game mode's level configs. The offer flag is cleared each time a game starts.
 */
using IAP;
using ParkingGame;
using ParkingGame.Domain;
using ParkingGame.Gameplay;
using ParkingGame.GameConfiguration;
using ParkingGame.Levels;
using ParkingGame.Scoring;
using ParkingGame.UI;
using Settings;
using System;
using System.Linq;
using UnityEngine;

using Object = UnityEngine.Object;

public class ShowCurrencyPopupAtEndScreen : MonoBehaviour
{
    public MenuWindow CongratulationsCurrencyPurchase;
    public GameObject CongratulationsCurrencyPurchaseImagesParent;
    public SetGarageVehicleName CongratulationsCurrencyPurchaseSetGarageVehicleName;
    public Garage.SetGarageVehicleType CongratulationsCurrencyPurchaseSetGarageVehicleType;
    public Button CongratulationsCurrencyPurchaseContinueButton;

    /// <summary>
    /// Cache for VehicleTypesOrder. It is built only while it is null, so the game mode in effect
    /// at the first read decides the order for the rest of the run.
    /// </summary>
    private static VehicleType[] vehicleTypesOrder;
    public static VehicleType[] VehicleTypesOrder
    {
        get
        {
            if (vehicleTypesOrder == null)
            {
                InitializeVehicleTypesOrderArray();
            }
            return vehicleTypesOrder;
        }
        private set
        {
            vehicleTypesOrder = value;
            foreach (var vehicle in vehicleTypesOrder)
            {
                Debug.Log("***********  vehicleTypesOrder: " + vehicle);
            }
        }
    }

    /// <summary>
    /// Limits the offer to once per game. ShouldShowEndScreenCurrencyMenus sets it when the menus
    /// open, and HandleGameStarted clears it.
    /// </summary>
    private bool alreadyShownBuyNextCarProposition;

    /// <summary>
    /// Built in Start from a skipped-count pref name, a remote parameter name and 1. Its Check() is
    /// the last gate before the offer opens.
    /// </summary>
    private IntervalAction endGameBuyNextVehiclePopupInterval;

    #region VehicleType

    private static void InitializeVehicleTypesOrderArray()
    {
        // Level config entries for the current mode, as key/value pairs keyed by string.
        var arrayInOrder = GameConfigDataManager.Instance.Config.ModeConfigs[GameSettings.Instance.levelSettings.GameMode].LevelsConfig.ToArray();
        // Inverse natural order sorts keys descending by embedded number. For example, "L10",
        // "L2", "L1" stays in that order rather than "L1", "L10", "L2".
        var sortedByNaturalComparer = arrayInOrder
                    .OrderBy(o => o.Key, new NaturalSortComparer<string>(inverse: true))
                    .ToArray();
        // Several levels can share a vehicle type. Distinct collapses the repeats so each type
        // appears once in the order.
        vehicleTypesOrder = sortedByNaturalComparer.Select(x => x.Value.VehicleType).Distinct().ToArray();
    }

    /// <summary>
    /// The loop stops one short of the end, so the last vehicle has no successor. With order [A, B,
    /// C], B gives C and true, while C or an unknown type gives false with the -1 sentinel.
    /// </summary>
    public static bool TryGetNextVehicle(VehicleType currentVehicle, out VehicleType nextVehicle)
    {
        for (int i = 0; i < VehicleTypesOrder.Length - 1; i++)
        {
            if (VehicleTypesOrder[i] == currentVehicle)
            {
                nextVehicle = VehicleTypesOrder[i + 1];
                return true;
            }
        }

        nextVehicle = (VehicleType)(-1);
        return false;
    }

    /// <summary>
    /// The search includes the current garage vehicle itself. Vehicles with no entry in
    /// vehiclesToIAPsMap are skipped, so they never count as locked.
    /// </summary>
    private static bool TryGetFirstLockedVehicle(out VehicleType firstLocked)
    {
        Debug.LogWarning(Garage.GarageConfigDataManager.Instance.Config.CurrentVehicleType);

        var indexOfCurrentVehicle = Array.IndexOf(VehicleTypesOrder, Garage.GarageConfigDataManager.Instance.Config.CurrentVehicleType);
        Debug.LogWarning(indexOfCurrentVehicle);
        
        for (int i = indexOfCurrentVehicle; i < VehicleTypesOrder.Length; i++)
        {
            IAPItemID IAPItemIDToCheck;

            if (IAPStoreData.vehiclesToIAPsMap.TryGetValue(VehicleTypesOrder[i], out IAPItemIDToCheck) && !StoreManager.Instance.ItemOrDependenciesPurchaseCheck(IAPItemIDToCheck))
            {
                firstLocked = VehicleTypesOrder[i];

                if (firstLocked.ToString().Contains("DRIFT"))
                {
                    Debug.LogError("!!!!!+++++ firstLocked: " + firstLocked);
                }

                return true;
            }
        }

        firstLocked = (VehicleType)(-1);
        return false;
    }

    /// <summary>
    /// Scans from the end for the highest-index vehicle whose IAP item or dependencies are
    /// purchased. It returns 0 when nothing matches, so 0 can mean either the first vehicle or
    /// none.
    /// </summary>
    public static int LatestUnlockedVehicleIndex()
    {
        for (int i = VehicleTypesOrder.Length - 1; i >= 0; i--)
        {
            IAPItemID IAPItemIDToCheck;

            if (IAPStoreData.vehiclesToIAPsMap.TryGetValue(VehicleTypesOrder[i], out IAPItemIDToCheck) && StoreManager.Instance.ItemOrDependenciesPurchaseCheck(IAPItemIDToCheck))
            {
                return i;
            }
        }

        return 0;
    }

    #endregion

    /// <summary>
    /// All subscriptions made here are undone in OnDestroy.
    /// </summary>
    void Start()
    {
        MenuManager.Instance.MenuOpen += HandleMenuOpen;
        MenuManager.Instance.MenuClose += HandleMenuClose;

        CongratulationsCurrencyPurchaseContinueButton.ButtonUp += HandleCongratulationsCurrencyPurchaseContinueButtonUp;

        GameManager.Instance.GameStarted += HandleGameStarted;

        // The trailing 1 is passed to IntervalAction as is.
        endGameBuyNextVehiclePopupInterval = new IntervalAction(
            PrefNamesInt.EndGameBuyNextVehiclePopupSkippedCount,
            RemoteParamName.END_GAME_BUY_NEXT_VEHICLE_POPUP_INTERVAL,
            1
            );
    }

    void HandleGameStarted()
    {
        alreadyShownBuyNextCarProposition = false;
    }

    /// <summary>
    /// Resumes listening for currency changes after the congratulations window. It also sets the
    /// garage's current vehicle back to the loaded level's vehicle type.
    /// </summary>
    void HandleCongratulationsCurrencyPurchaseContinueButtonUp(Button obj)
    {
        StoreManager.Instance.CurrencyCountChanged += HandleCurrencyCountChangedWithCurrencyMenuClosed;

        Garage.GarageConfigDataManager.Instance.Config.CurrentVehicleType = GameSettings.Instance.loadedLevelSettings.VehicleType;
    }

    /// <summary>
    /// Matches the window by GameObject name. The CurrencyMenus handlers are added on every open
    /// and removed in HandleMenuClose.
    /// </summary>
    void HandleMenuOpen(MenuWindow obj)
    {
        if (obj.name == "EndGameMenu")
        {
            CurrencyMenus.SpecificGarageVehicleBought += HandleSpecificGarageVehicleBought;
            CurrencyMenus.NothingBought += HandleNothingBought;

            // Only starts the check if no offer was shown this game. The subscription made here is
            // removed at the start of ShouldShowEndScreenCurrencyMenus.
            if (!alreadyShownBuyNextCarProposition)
            {
                StoreManager.Instance.CurrencyCountChanged += HandleCurrencyCountChangedWithCurrencyMenuClosed;

                ShouldShowEndScreenCurrencyMenus();
            }
        }
    }

    /// <summary>
    /// Detaches every end-screen handler and closes any open currency menus, so nothing reacts
    /// after the end screen is gone.
    /// </summary>
    void HandleMenuClose(MenuWindow obj)
    {
        if (obj.name == "EndGameMenu")
        {
            CurrencyMenus.SpecificGarageVehicleBought -= HandleSpecificGarageVehicleBought;
            StoreManager.Instance.CurrencyCountChanged -= HandleCurrencyCountChangedWithCurrencyMenuClosed;
            CurrencyMenus.NothingBought -= HandleNothingBought;

            CurrencyMenus.CloseAll();
        }
    }

    /// <summary>
    /// Lets the offer appear later while the end screen is open, for example once the player earns
    /// enough currency.
    /// </summary>
    void HandleCurrencyCountChangedWithCurrencyMenuClosed(int obj)
    {
        ShouldShowEndScreenCurrencyMenus();
    }

    void HandleSpecificGarageVehicleBought()
    {
        // Exactly one image stays active: the child whose name equals the bought vehicle's enum
        // name.
        foreach (Transform image in CongratulationsCurrencyPurchaseImagesParent.transform)
        {
            if (image.name == CurrencyMenus.vehicleType.ToString())
            {
                image.gameObject.SetActive(true);
            }
            else
            {
                image.gameObject.SetActive(false);
            }
        }

        CongratulationsCurrencyPurchaseSetGarageVehicleType.vehicleType = CurrencyMenus.vehicleType;

        MenuManager.Instance.OpenMenu(CongratulationsCurrencyPurchase);
    }

    /// <summary>
    /// Removing before adding keeps this path from stacking a second handler when one is already
    /// attached.
    /// </summary>
    void HandleNothingBought()
    {
        StoreManager.Instance.CurrencyCountChanged -= HandleCurrencyCountChangedWithCurrencyMenuClosed;
        StoreManager.Instance.CurrencyCountChanged += HandleCurrencyCountChangedWithCurrencyMenuClosed;
    }

    void ShouldShowEndScreenCurrencyMenus()
    {
        // Detaches first so the else branch leaves one subscription from this call rather than
        // adding another.
        StoreManager.Instance.CurrencyCountChanged -= HandleCurrencyCountChangedWithCurrencyMenuClosed;
        VehicleType firstLocked;
        // The && short-circuits, so Check() runs only when the segment is cleared and a locked
        // vehicle exists. firstLocked is read only after TryGetFirstLockedVehicle succeeded.
        if (AllLevelsWithVehicleTypeCleared(GameSettings.Instance.levelSettings.VehicleType) && TryGetFirstLockedVehicle(out firstLocked) && endGameBuyNextVehiclePopupInterval.Check())
        {
            alreadyShownBuyNextCarProposition = true;
            CurrencyMenus.OpenCommon(firstLocked);
        }
        else
        {
            StoreManager.Instance.CurrencyCountChanged += HandleCurrencyCountChangedWithCurrencyMenuClosed;
        }
    }

    /// <summary>
    /// Levels are grouped into segments of levelInterval consecutive indices. With an interval of 5
    /// and current index 7, the segment is 5 to 9, and each of those levels needs a star. The
    /// custom parameter is unboxed as int. A value of zero or less falls back to 1, which makes the
    /// segment only the current level.
    /// </summary>
    bool AllLevelsWithVehicleTypeCleared(VehicleType vehicleType)
    {
        object levelCountObject;
        int levelInterval = 1;
        if (GameConfigDataManager.Instance.Config.TryGetCustomParameter(GameSettings.Instance.levelSettings.GameMode, SimpleConfigurationParameters.LevelUnlockInterval, out levelCountObject))
        {
            levelInterval = (int)levelCountObject;
            if (levelInterval <= 0)
            {
                levelInterval = 1;
            }
        }

        var levelNames = LevelDataManager.Instance.GetLevelList(GameSettings.Instance.levelSettings.GameMode);
        var currentLevelIndex = Array.IndexOf(levelNames, GameSettings.Instance.levelSettings.LevelName);

        // Integer division rounds down to the segment start: 7 / 5 * 5 = 5.
        int currentVehicleSegmentIndexMin = (currentLevelIndex / levelInterval) * levelInterval;
        int currentVehicleSegmentIndexMax = currentVehicleSegmentIndexMin + levelInterval;

        // Scores are loaded for the current mode, difficulty and vehicle type, and indexed the
        // same way as levelNames.
        var levelScoreDatas = LevelScoreDataManager.Instance.LoadModeScores(GameSettings.Instance.levelSettings.GameMode, 
            GameSettings.Instance.levelSettings.GameDifficulty, 
            GameSettings.Instance.levelSettings.VehicleType);
 
        for (int i = currentVehicleSegmentIndexMin; i < currentVehicleSegmentIndexMax; i++)
        {
            if (levelScoreDatas[i].StarCount <= 0)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Singleton instances are null-checked because they may already be gone during teardown. The
    /// CurrencyMenus events are static, so they are removed unconditionally.
    /// </summary>
    void OnDestroy()
    {
        if (MenuManager.Instance != null)
        {
            MenuManager.Instance.MenuOpen -= HandleMenuOpen;
            MenuManager.Instance.MenuClose -= HandleMenuClose;
        }

        CurrencyMenus.SpecificGarageVehicleBought -= HandleSpecificGarageVehicleBought;
        CurrencyMenus.NothingBought -= HandleNothingBought;

        if (StoreManager.Instance != null)
        {
            StoreManager.Instance.CurrencyCountChanged -= HandleCurrencyCountChangedWithCurrencyMenuClosed;
        }

        if (CongratulationsCurrencyPurchaseContinueButton != null)
        {
            CongratulationsCurrencyPurchaseContinueButton.ButtonUp -= HandleCongratulationsCurrencyPurchaseContinueButtonUp;
        }

        if (GameManager.Instance != null)
        {
            GameManager.Instance.GameStarted -= HandleGameStarted;
        }
    }
}
