/*
 * Shows a display name for the garage's current vehicle type on a Label and keeps it updated.
 * Start subscribes to the config's vehicle-type change event, then sets the first value itself.
 * OnDestroy removes the subscription. Names come from the aliases table, falling back to the enum
 * member name.
 */
using UnityEngine;
using System.Collections.Generic;
using Garage;
using Settings;

public class SetGarageVehicleName : MonoBehaviour
{
    public Label label;

    private void Awake()
    {
        // Looks up a Label on the same GameObject only when none was assigned. Awake runs before
        // Start, so the label is set before the handler first writes to it.
        if (label == null)
        {
            label = GetComponent<Label>();
        }
    }

    private void Start()
    {
        GarageConfigDataManager.Instance.Config.CurrentGarageVehicleTypeChanged += HandleCurrentGarageVehicleTypeChanged;
        // ToString of an out-of-range value gives digits (999 gives "999"), which IsDefined
        // rejects. In that case the name comes from the level settings' vehicle type instead.
        if (System.Enum.IsDefined(typeof(VehicleType),
            GarageConfigDataManager.Instance.Config.CurrentVehicleType.ToString()))
        {
            HandleCurrentGarageVehicleTypeChanged(GarageConfigDataManager.Instance.Config.CurrentVehicleType);
        }
        else
        {
            HandleCurrentGarageVehicleTypeChanged(GameSettings.Instance.levelSettings.VehicleType);
        }
    }

    private void HandleCurrentGarageVehicleTypeChanged(VehicleType obj)
    {
        string value;
        // Types missing from the table show their raw enum name, underscores included.
        if (aliases.TryGetValue(obj, out value))
        {
            label.Text = value;
        }
        else
        {
            label.Text = obj.ToString();
        }
    }

    private void OnDestroy()
    {
        // Without this, the config would keep calling the handler on a destroyed component.
        GarageConfigDataManager.Instance.Config.CurrentGarageVehicleTypeChanged -= HandleCurrentGarageVehicleTypeChanged;
    }

    /// <summary>
    /// Static, so one table is shared by every instance.
    /// </summary>
    private static Dictionary<VehicleType, string> aliases = new Dictionary<VehicleType, string>
    {
        {VehicleType.Porsche_Cayman, "SPORTS CAR"},
        {VehicleType.MB_GKlasse, "CLASSIC SUV"},
        {VehicleType.Chevy_Corvette, "MUSCLE CAR"},
        {VehicleType.Suzuki_Vitara, "SPORTS SUV"},
        {VehicleType.Lincoln, "FAMILY SEDAN"},
        {VehicleType.Jeep_Grand_Cherokee, "LUXURY SUV"},
        {VehicleType.Mustang, "CLASSIC MUSCLE"},
        {VehicleType.Chrysler_Prowler, "RETRO LIMO"},
        {VehicleType.BMW_6er_Gran_Coupe, "LUXURY SEDAN"},
        {VehicleType.McLaren_570S, "SUPERCAR"},
        {VehicleType.Mercedes_S600, "STRETCHED LIMO"},
        {VehicleType.Airport_Bus, "AIRPORT BUS"},
        {VehicleType.Weekend_Warrior, "CARAVAN"},
        {VehicleType.Ferrari_F40, "CLASSIC SUPERCAR"},
        {VehicleType.New_York_Bus, "CITY BUS"},
        {VehicleType.BMWi8, "HYBRID SPORTS"},
        {VehicleType.GMC_Savana, "DELIVERY VAN"},
        {VehicleType.Jeep_Wrangler, "4x4 SUV"},
        {VehicleType.Knaus_Camper, "CAMPER VAN"},
        {VehicleType.Mini_Cooper_Rally, "CLASSIC RALLY"}
    };
}
