using UnityEngine;

namespace Garage
{
    /// <summary>
    /// Makes vehicleType the garage's current vehicle when the Button on the same GameObject is
    /// released.
    /// </summary>
    public class SetGarageVehicleType : MonoBehaviour
    {
        public VehicleType vehicleType;

        private void Awake()
        {
            GetComponent<Button>().ButtonUp += HandleButtonUp;
        }

        private void HandleButtonUp(Button button)
        {
            GarageConfigDataManager.Instance.Config.CurrentVehicleType = vehicleType;
        }
    }
}
