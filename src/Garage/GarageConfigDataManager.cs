/*
 * Keeps the garage's current vehicle in PlayerPrefs behind one shared config object reached
 * through GarageConfigDataManager.Instance.Config. Each read goes to PlayerPrefs; a write stores
 * the value and raises CurrentGarageVehicleTypeChanged only when it differs from the stored one.
 */
using System;
using UnityEngine;

namespace Garage
{
    public class GarageConfig
    {
        private const string CurrentVehicleTypeKey = "CurrentVehicleType";

        public event Action<VehicleType> CurrentGarageVehicleTypeChanged;

        /// <summary>
        /// Kept in PlayerPrefs; the first vehicle when none is stored.
        /// </summary>
        public VehicleType CurrentVehicleType
        {
            get { return (VehicleType)PlayerPrefs.GetInt(CurrentVehicleTypeKey); }
            set
            {
                // Assigning the vehicle already stored writes nothing and raises no event.
                if (value != CurrentVehicleType)
                {
                    PlayerPrefs.SetInt(CurrentVehicleTypeKey, (int)value);
                    if (CurrentGarageVehicleTypeChanged != null)
                    {
                        CurrentGarageVehicleTypeChanged(value);
                    }
                }
            }
        }
    }

    public class GarageConfigDataManager
    {
        public static readonly GarageConfigDataManager Instance = new GarageConfigDataManager();

        public readonly GarageConfig Config = new GarageConfig();
    }
}
