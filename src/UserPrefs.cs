using UnityEngine;

/// <summary>
/// The player's settings and the values scripts hand to each other during a run.
/// </summary>
public class UserPrefs
{
    public static bool isSound = true;
    public static bool isAutoAcceleration = true;
    public static bool isAutoTilt = true;
    /// <summary>
    /// 1-based index into VehicleManager.vehicleArray.
    /// </summary>
    public static int currentVehicle = 1;
    public static int totalCoins;
    public static float rpmValue;
    public static float parkingLotLoadingValue;

    /// <summary>
    /// The best score saved for the current mode.
    /// </summary>
    public static int GetScoreByMode()
    {
        return PlayerPrefs.GetInt("HighScore" + GameConstants.GameProperties.CURRENT_MODE);
    }
}
