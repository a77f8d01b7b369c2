// Does the engine's part for the game scripts: builds the scenes' objects in code, sends them
// Start, Update and clicks as Unity would, and prints what they show.
using System;
using System.Collections.Generic;
using System.Linq;
using Garage;
using IAP;
using ParkingGame.Gameplay;
using ParkingGame.Levels;
using Performance;
using Settings;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds the scenes' objects as the engine would load them; the tests build theirs here too.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Creates a fresh GameObject under parent, or at the scene root when parent is null, and
    /// returns the new T on it; on an active object Unity runs that component's Awake before
    /// AddComponent returns.
    /// </summary>
    public static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Child(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Setting transform.parent to null leaves the object at the root; otherwise it becomes the
    /// parent's last child, so siblings keep the order they were made in.
    /// </summary>
    public static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// Label.Text reads and writes the exSpriteFont on its own GameObject, so the font is added
    /// first and the Label beside it.
    /// </summary>
    public static Label NewLabel(string name, Transform parent)
    {
        GameObject go = Add<exSpriteFont>(name, parent).gameObject;
        return go.AddComponent<Label>();
    }

    /// <summary>
    /// SendMessage calls OnMouseUpAsButton on each component of the button's GameObject that has
    /// it; Button turns that into its ButtonUp event, as a released click would.
    /// </summary>
    public static void Click(Component button)
    {
        button.gameObject.SendMessage("OnMouseUpAsButton");
    }

    /// <summary>
    /// The shop popup, hidden, with its buy and close buttons.
    /// </summary>
    public static CurrencyMenus Shop()
    {
        var shopObject = new GameObject("CurrencyMenus");
        // Kept inactive while its fields are set: CurrencyMenus.Awake subscribes to buyButton and
        // closeButton, and on an inactive object Awake waits until the object is activated.
        shopObject.SetActive(false);
        var shop = shopObject.AddComponent<CurrencyMenus>();
        shop.popup = Child("Popup", shopObject.transform);
        // The popup starts hidden; CurrencyMenus.OpenCommon shows it and CloseAll hides it.
        shop.popup.SetActive(false);
        shop.buyButton = Add<Button>("Buy", shop.popup.transform);
        shop.closeButton = Add<Button>("Close", shop.popup.transform);
        // Activation runs Awake now that the popup and both buttons are in place, making this the
        // shop that the static OpenCommon and CloseAll act on.
        shopObject.SetActive(true);
        return shop;
    }

    /// <summary>
    /// The mission list with its button prefab, scroll list and one image per level; not started.
    /// </summary>
    public static MissionListManager MissionList()
    {
        var prefab = Add<MissionButton>("MissionButton");
        prefab.levelNumber = NewLabel("Number", prefab.transform);
        prefab.levelScore = NewLabel("Score", prefab.transform);
        prefab.levelTime = NewLabel("Time", prefab.transform);
        prefab.description = NewLabel("Description", prefab.transform);
        prefab.distance = NewLabel("Distance", prefab.transform);
        prefab.reward = NewLabel("Reward", prefab.transform);
        prefab.levelType = NewLabel("Type", prefab.transform);
        prefab.tick = Child("Tick", prefab.transform);
        prefab.stars = new[] { "Star1", "Star2", "Star3" }.Select(s => Child(s, prefab.transform)).ToArray();
        // Main prints the name of the first active child here as the button's state, so these
        // names are what the listing shows.
        prefab.stateParent = new[] { "NotOpened", "Opened", "Locked" }.Select(s => Child(s, prefab.transform)).ToArray();

        var missions = Add<MissionListManager>("MissionList");
        missions.elementPrefab = prefab;
        missions.list = Add<ScrollList>("ScrollList");
        missions.list.gameObject.AddComponent<BoxCollider>().size = new Vector3(100f, 60f, 1f);
        // Range(1, 20) yields 1 to 20, giving Image1 to Image20, each with 20 by 20 by 1 bounds;
        // the array keeps their GameObjects.
        missions.images = Enumerable.Range(1, 20).Select(i => Add<BoundsObject>("Image" + i)).ToArray()
            .Select(b => { b.Bounds.size = new Vector3(20f, 20f, 1f); return b.gameObject; }).ToArray();
        return missions;
    }

    /// <summary>
    /// The buttons the list shows, in order.
    /// </summary>
    public static List<MissionButton> Buttons(MissionListManager missions)
    {
        // Enumerating a Transform gives its direct children in order; the list's first child is
        // taken as the content and its children as the buttons. First throws when the list has no
        // child yet, so this is read only after the list's Start.
        Transform content = missions.list.transform.Cast<Transform>().First();
        return content.Cast<Transform>().Select(t => t.GetComponent<MissionButton>()).ToList();
    }

    /// <summary>
    /// The end screen's offer, with the congratulations menu that has an image per vehicle; not
    /// started.
    /// </summary>
    public static ShowCurrencyPopupAtEndScreen EndScreen()
    {
        var endScreen = Add<ShowCurrencyPopupAtEndScreen>("EndScreen");
        endScreen.CongratulationsCurrencyPurchase = Add<MenuWindow>("CongratulationsMenu");
        endScreen.CongratulationsCurrencyPurchaseImagesParent = Child("Images", endScreen.CongratulationsCurrencyPurchase.transform);
        // One child per VehicleType name, named exactly as the name.
        foreach (string vehicle in Enum.GetNames(typeof(VehicleType)))
        {
            Child(vehicle, endScreen.CongratulationsCurrencyPurchaseImagesParent.transform);
        }
        endScreen.CongratulationsCurrencyPurchaseContinueButton = Add<Button>("Continue", endScreen.CongratulationsCurrencyPurchase.transform);
        // SetGarageVehicleType.Awake looks up the Button on its own GameObject, so the Continue
        // button must be added before it; its vehicleType is left at the enum's default.
        endScreen.CongratulationsCurrencyPurchaseSetGarageVehicleType = endScreen.CongratulationsCurrencyPurchaseContinueButton.gameObject.AddComponent<SetGarageVehicleType>();
        return endScreen;
    }

    /// <summary>
    /// A garage element's count of the missions passed with its vehicle; not started.
    /// </summary>
    public static MissionCountForSpecifiedVehicle MissionCount(VehicleType vehicle)
    {
        var count = Add<MissionCountForSpecifiedVehicle>("MissionCount" + vehicle);
        // The vehicle that the count is for is given by the GarageVehicleTypeID on the same
        // GameObject.
        count.gameObject.AddComponent<GarageVehicleTypeID>().vehicleType = vehicle;
        count.spriteText = Add<exSpriteFont>("Text", count.transform);
        count.stateUnlocked = Child("Unlocked", count.transform);
        count.stateLocked = Child("Locked", count.transform);
        return count;
    }

    /// <summary>
    /// A menu item on the menus' layer that pulses while its menu is open; not started.
    /// </summary>
    public static exSpriteFont PulsingItem(MenuWindow menu)
    {
        var font = Add<exSpriteFont>("PlayItem", menu.transform);
        font.gameObject.layer = 8;
        var anim = font.gameObject.AddComponent<AlphaAnim>();
        // The animation knows its menu only by this name.
        anim.menuName = menu.name;
        anim.fontTexture = font;
        return font;
    }

    /// <summary>
    /// Writes the save that a finished level leaves: stars, score and time in whole seconds.
    /// </summary>
    public static void SaveLevel(VehicleType vehicle, string level, int stars, int score, int seconds)
    {
        // An enum concatenates as its name, so SaveLevel(Porsche_Cayman, "level01", 3, 12500, 83)
        // writes Missions.Normal.Porsche_Cayman.level01.Stars = 3, .Score = 12500 and .Time = 83.
        string key = "Missions.Normal." + vehicle + "." + level + ".";
        PlayerPrefs.SetInt(key + "Stars", stars);
        PlayerPrefs.SetInt(key + "Score", score);
        PlayerPrefs.SetInt(key + "Time", seconds);
    }
}

static class Program
{
    /// <summary>
    /// No copy is kept: every read and write of CurrentVehicleType goes through PlayerPrefs.
    /// </summary>
    static GarageConfig Garage
    {
        get { return GarageConfigDataManager.Instance.Config; }
    }

    static void Main()
    {
        Console.WriteLine("== Menu: mission list");
        // Added first, so its Awake has set MenuManager.Instance before the other objects start.
        var menus = Scenes.Add<MenuManager>("MenuManager");
        CurrencyMenus shop = Scenes.Shop();
        MissionListManager missions = Scenes.MissionList();
        ScrollList scroll = missions.list;
        // Nothing runs a player loop here, so Start is sent by hand once every field is set, and
        // the buttons are read only after it.
        missions.gameObject.SendMessage("Start");

        List<MissionButton> buttons = Scenes.Buttons(missions);
        foreach (MissionButton b in buttons)
        {
            // First throws when no state child is active.
            string state = b.stateParent.First(s => s.activeSelf).name;
            // A hidden reward label is printed as "done".
            string reward = b.reward.gameObject.activeSelf ? "reward " + b.reward.Text : "done";
            Console.WriteLine("{0,2} {1,-9} {2,-12} distance {3}  {4,-9} {5}", b.levelNumber.Text, b.levelType.Text, reward, b.distance.Text, state, b.description.Text);
        }
        Console.WriteLine("image 1 at x {0} beside element 1 at x {1}; list scrolled to element {2}",
            missions.images[0].transform.position.x, buttons[0].transform.position.x, scroll.CalculateCurrentElement() + 1);

        Scenes.Click(buttons[0]);
        // Kept for the later sections, whose headings name this level and scenery.
        LevelSettings loaded = GameSettings.Instance.loadedLevelSettings;
        Console.WriteLine("click level 1: scene {0}, level {1}, vehicle {2}, scenery {3}",
            SceneManager.GetActiveScene().name, loaded.LevelName, loaded.VehicleType, loaded.SceneryName);
        Scenes.Click(buttons[1]);
        // The popup state, the offered vehicle and the garage vehicle are printed to show what the
        // click on level 2 did.
        Console.WriteLine("click locked level 2: shop {0} for {1}, garage vehicle {2}", shop.popup.activeSelf ? "open" : "closed", CurrencyMenus.vehicleType, Garage.CurrentVehicleType);
        Scenes.Click(shop.closeButton);
        // Printed again to show whether closing through the close button, which raises
        // NothingBought, changed the garage vehicle.
        Console.WriteLine("close the shop: garage vehicle {0}", Garage.CurrentVehicleType);

        Console.WriteLine("== Level scene: {0} in the {1}", loaded.LevelName, loaded.SceneryName);
        var car = new GameObject("Car");
        var lights = car.AddComponent<CarLightsController>();
        lights.lights.Add(Scenes.Add<Light>("LightLeft", car.transform));
        lights.lights.Add(Scenes.Add<Light>("LightRight", car.transform));
        var flare = car.AddComponent<CarLightFlare>();
        flare.flares.Add(Scenes.Add<LensFlare>("Flare", car.transform));
        var probes = car.AddComponent<CarReflectionProbeController>();
        foreach (CarReflectionProbeKind kind in Enum.GetValues(typeof(CarReflectionProbeKind)))
        {
            // One probe per CarReflectionProbeKind value, named after it, such as the Exterior
            // kind's ExteriorProbe.
            probes.reflectionProbes.Add(new ReflectionProbeType { type = kind, reflectionProbe = Scenes.Add<ReflectionProbe>(kind + "Probe", car.transform) });
        }
        var rig = Scenes.Add<CarCameras>("CarCameras");
        rig.target = car.transform;
        // The set names the Exterior probe for the City scenery.
        Scenes.Add<PlatformParkingManager>("PlatformParkingManager").carReflectionProbeSets.Add(new CarReflectionProbeSet
        {
            useInSceneries = new[] { ScenariesNames.City },
            reflectionProbeType = CarReflectionProbeKind.Exterior
        });
        var airplanes = Scenes.Add<AirplanesAnims>("Airplanes");
        airplanes.anim1 = Scenes.Add<Animator>("Anim1", airplanes.transform);
        foreach (Component c in new Component[] { car.transform, rig, airplanes })
        {
            // For car.transform the message goes to the car's GameObject, so all its components
            // start, then the camera rig, then the airplanes.
            c.gameObject.SendMessage("Start");
        }
        Console.WriteLine("lights at start: " + string.Join(", ", lights.lights.Select(l => string.Format("range {0} angle {1} intensity {2} {3}", l.range, l.spotAngle, l.intensity, l.enabled ? "on" : "off"))));
        // The true argument reaches every component on the car that has LightsCon.
        car.SendMessage("LightsCon", true);
        Console.WriteLine("LightsCon true: lights {0}, flare {1}", lights.lights.All(l => l.enabled) ? "on" : "off", flare.flares[0].enabled ? "on" : "off");
        foreach (float z in new[] { -10f, -5f })
        {
            // The car stays at the origin, so the rig's Update computes distance 10 on the first
            // pass and 5 on the second.
            rig.transform.position = new Vector3(0f, 0f, z);
            // The rig updates before the car, so the car's Update sees this frame's distance.
            rig.gameObject.SendMessage("Update");
            car.SendMessage("Update");
            Console.WriteLine("camera {0} away: flare brightness {1}", rig.distance, flare.flares[0].brightness);
        }
        Console.WriteLine("device {0}: probes on: {1}", DevicePerformance.Instance.PerformanceClass,
            string.Join(", ", probes.reflectionProbes.Where(p => p.reflectionProbe.enabled).Select(p => p.type)));
        Console.WriteLine("airplane animation " + (airplanes.anim1.enabled ? "on" : "off"));

        Console.WriteLine("== Garage");
        var nameLabel = Scenes.Add<exSpriteFont>("GarageVehicleName");
        nameLabel.gameObject.AddComponent<Label>();
        nameLabel.gameObject.AddComponent<SetGarageVehicleName>();
        // Start is sent once the font, Label and SetGarageVehicleName are all on the object.
        nameLabel.gameObject.SendMessage("Start");
        Console.Write("garage label: " + nameLabel.text);
        // A different vehicle stores it and raises CurrentGarageVehicleTypeChanged; assigning the
        // stored vehicle again raises nothing.
        Garage.CurrentVehicleType = VehicleType.Ferrari_F40;
        Console.Write(", after choosing the Ferrari_F40: " + nameLabel.text);
        Garage.CurrentVehicleType = VehicleType.Porsche_Cayman;
        Console.WriteLine(", and back: " + nameLabel.text);

        // Written before the counts start, so Porsche_Cayman has one level saved and MB_GKlasse
        // none.
        Scenes.SaveLevel(VehicleType.Porsche_Cayman, "level01", 3, 12500, 83);
        foreach (VehicleType vehicle in new[] { VehicleType.Porsche_Cayman, VehicleType.MB_GKlasse })
        {
            MissionCountForSpecifiedVehicle count = Scenes.MissionCount(vehicle);
            count.gameObject.SendMessage("Start");
            Console.WriteLine("missions passed with {0}: {1}", vehicle, count.stateLocked.activeSelf ? "locked" : count.spriteText.text);
        }

        var mainMenu = Scenes.Add<MenuWindow>("MainMenu");
        exSpriteFont pulse = Scenes.PulsingItem(mainMenu);
        pulse.gameObject.SendMessage("Start");
        // Opening raises MenuManager.MenuOpen for MainMenu after the pulse has started.
        menus.OpenMenu(mainMenu);
        for (int i = 0; i < 20; i++)
        {
            pulse.gameObject.SendMessage("Update");
        }
        Console.Write("menu item alpha after 20 frames with MainMenu open: {0:F3}", pulse.topColor.a);
        // Opening another menu hides MainMenu and raises MenuClose for it before MenuOpen for the
        // new menu.
        menus.OpenMenu(Scenes.Add<MenuWindow>("OptionsMenu"));
        pulse.gameObject.SendMessage("Update");
        Console.WriteLine(", after it closes: {0:F3}", pulse.topColor.a);

        Console.WriteLine("== End screen of {0}", loaded.LevelName);
        // Added before the end screen's Start, since Awake sets GameManager.Instance as soon as
        // the component is added.
        var game = Scenes.Add<GameManager>("GameManager");
        Scenes.EndScreen().gameObject.SendMessage("Start");
        // Failed in-app purchases are only printed.
        StoreManager.Instance.InAppPurchuaseFail += item => Console.WriteLine("in-app purchase of {0} failed: the store answered unpaid", item);
        game.OnGameStarted();
        // GameStarted is raised before GameFinished, as a played level would.
        game.OnGameFinished();
        menus.OpenMenu(Scenes.Add<MenuWindow>("EndGameMenu"));
        Console.WriteLine("EndGameMenu opened: shop {0} for {1}", shop.popup.activeSelf ? "open" : "closed", CurrencyMenus.vehicleType);
        // The map lookup throws KeyNotFoundException for a vehicle without an item; with
        // MB_GKlasse, item 1, the price printed is 5,000.
        Console.WriteLine("buy with {0} currency, price {1:N0}:", StoreManager.Instance.CurrencyCount, IAPStoreData.GetCurrencyPrice(IAPStoreData.vehiclesToIAPsMap[CurrencyMenus.vehicleType]));
        // Pays with currency when the count covers the price, closing the shop; otherwise an
        // in-app purchase starts, and a failure reaches the handler added above.
        Scenes.Click(shop.buyButton);
        Scenes.Click(shop.closeButton);
        Console.WriteLine("closed: shop {0}", shop.popup.activeSelf ? "open" : "closed");
        // The setter stores 500 more and raises CurrencyCountChanged with the new count.
        StoreManager.Instance.CurrencyCount += 500;
        Console.WriteLine("listening again: 500 currency earned, shop {0} for {1}", shop.popup.activeSelf ? "open" : "closed", CurrencyMenus.vehicleType);
    }
}
