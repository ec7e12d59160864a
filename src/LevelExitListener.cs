using UnityEngine;
using System;

public class LevelExitListener : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Both buttons carry this script, so only the cancel button enables the background, once
        // per dialog.
        if (gameObject.name.Equals("btnCancel"))
        {
            SingeltonBase<SubMenusOld>.Instance.EnableBackground();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// This click is called when the user either stays in the level or leaves it for the main menu
    /// </summary>
    void OnClick()
    {
        if (name.Equals("btnCancel"))
        {
            // The dialog is destroyed by tag before the state change, so a second dialog with the
            // same tag would leave one behind.
            Destroy(GameObject.FindGameObjectWithTag("LevelExit"));
            Resources.UnloadUnusedAssets();
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, SingeltonBase<GameManager>.Instance.GetPreviousGameState());
        }
        else if (name.Equals("btnOk"))
        {
            Destroy(GameObject.FindGameObjectWithTag("LevelExit"));
            Resources.UnloadUnusedAssets();
            // The scene load is requested before the state change to MAINMENU, which still runs in
            // this frame.
            Application.LoadLevel("MenusScene");
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
        }
    }
}
