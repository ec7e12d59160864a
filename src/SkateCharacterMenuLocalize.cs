using UnityEngine;

/// <summary>
/// The vehicle-selection menu, on the object tagged VehicleSelectionMenu.
/// </summary>
public class SkateCharacterMenuLocalize : MonoBehaviour
{
    /// <summary>
    /// 1-based, as UserPrefs.currentVehicle.
    /// </summary>
    public int shownVehicle = 1;

    public void PlayFreeRun()
    {
        UserPrefs.currentVehicle = shownVehicle;
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
    }
}
