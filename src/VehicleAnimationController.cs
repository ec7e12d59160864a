using UnityEngine;

/// <summary>
/// Records whether the vehicle last accelerated or braked.
/// </summary>
public class VehicleAnimationController : MonoBehaviour
{
    public bool isAccelerating;

    public void accelerate()
    {
        isAccelerating = true;
    }

    public void brake()
    {
        isAccelerating = false;
    }
}
