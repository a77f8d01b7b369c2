using UnityEngine;

/// <summary>
/// The camera rig that follows the car.
/// </summary>
public class CarCameras : MonoBehaviour
{
    public Transform target;

    /// <summary>
    /// The camera's distance to the car, updated each frame.
    /// </summary>
    public float distance;

    private void Update()
    {
        distance = Vector3.Distance(transform.position, target.position);
    }
}
