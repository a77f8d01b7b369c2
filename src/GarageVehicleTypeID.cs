using UnityEngine;

/// <summary>
/// Names the vehicle that a garage UI element stands for.
/// </summary>
public class GarageVehicleTypeID : MonoBehaviour
{
    public VehicleType vehicleType;
}
