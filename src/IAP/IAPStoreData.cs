using System;
using System.Collections.Generic;
using System.Linq;

namespace IAP
{
    public enum GameItemID
    {
        Currency
    }

    /// <summary>
    /// One item per vehicle but the starter car, which is free, and AllVehicles. Numbered from 1:
    /// no item is 0, the value a missed lookup leaves.
    /// </summary>
    public enum IAPItemID
    {
        MB_GKlasse = 1,
        Chevy_Corvette,
        Suzuki_Vitara,
        Lincoln,
        Jeep_Grand_Cherokee,
        Mustang,
        Chrysler_Prowler,
        BMW_6er_Gran_Coupe,
        McLaren_570S,
        Mercedes_S600,
        Airport_Bus,
        Weekend_Warrior,
        Ferrari_F40,
        New_York_Bus,
        BMWi8,
        GMC_Savana,
        Jeep_Wrangler,
        Knaus_Camper,
        Mini_Cooper_Rally,
        AllVehicles
    }

    public static class IAPStoreData
    {
        /// <summary>
        /// Each vehicle item is named after its vehicle.
        /// </summary>
        public static readonly Dictionary<VehicleType, IAPItemID> vehiclesToIAPsMap = Enum.GetValues(typeof(IAPItemID))
            .Cast<IAPItemID>()
            .Where(item => item != IAPItemID.AllVehicles)
            .ToDictionary(item => (VehicleType)Enum.Parse(typeof(VehicleType), item.ToString()));

        /// <summary>
        /// The price in currency rises by 5,000 along the garage's order: 5,000 for the first item,
        /// 100,000 for AllVehicles.
        /// </summary>
        public static int GetCurrencyPrice(IAPItemID item)
        {
            return (int)item * 5000;
        }
    }
}
