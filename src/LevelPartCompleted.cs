using UnityEngine;

/// <summary>
/// This listener is attatched to the user has completed the part of task in the parking area that is being shown
/// </summary>
public class LevelPartCompleted : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Only the ok button enables the background, so other buttons sharing this script add no
        // second call.
        if (gameObject.name.Equals("btnOk"))
        {
            SingeltonBase<SubMenusOld>.Instance.EnableBackground();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// This is called when the user has completed the task in the parking area that is currently being shown. Tells the state of game manager to go to the previous state
    /// </summary>
    void OnClick()
    {
        if (name.Equals("btnOk"))
        {
            // The achievement dialog is removed and unused assets freed before returning to the
            // previous game state.
            Destroy(GameObject.FindGameObjectWithTag("ParkingAchieved"));
            Resources.UnloadUnusedAssets();
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, SingeltonBase<GameManager>.Instance.GetPreviousGameState());
        }
    }
}
