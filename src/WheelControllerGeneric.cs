using UnityEngine;

public class WheelControllerGeneric : MonoBehaviour
{
    /// <summary>
    /// After a revive the truck starts again from its lowest speed.
    /// </summary>
    public void reSetPlayer()
    {
        CarMovementForTruck truck = GetComponent<CarMovementForTruck>();
        if (truck)
        {
            truck.resetSpeed(false);
        }
    }
}
