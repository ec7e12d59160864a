/*
 * Turning one indicator on turns the other off, so at most one shows after these calls, while
 * brake lights switch independently of the indicators.
 */
using UnityEngine;

/// <summary>
/// Switches a traffic car's indicators and brake lights.
/// </summary>
public class VehicleBackLights_Simple : MonoBehaviour
{
    public GameObject leftIndicator, rightIndicator, brakeLights;

    public void TurnLeft()
    {
        leftIndicator.SetActive(true);
        rightIndicator.SetActive(false);
    }

    public void TurnRight()
    {
        leftIndicator.SetActive(false);
        rightIndicator.SetActive(true);
    }

    /// <summary>
    /// Clears both indicators and leaves the brake lights as they are.
    /// </summary>
    public void StopTurning()
    {
        leftIndicator.SetActive(false);
        rightIndicator.SetActive(false);
    }

    public void ApplyBrake()
    {
        brakeLights.SetActive(true);
    }

    public void StopBrake()
    {
        brakeLights.SetActive(false);
    }
}
