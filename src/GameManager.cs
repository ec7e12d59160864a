using UnityEngine;

/// <summary>
/// Holds the game's state; each change plays its sound and keeps the state it leaves.
/// </summary>
public class GameManager : SingeltonBase<GameManager>
{
    public enum SoundState { BUTTONCLICKSOUND, VEHICLECRASHSOUND, LEVELSUCCESSSOUND }
    public enum GameState { GAMEPLAY, CAMERAROTATION, LEVELCOMPLETE, MAINMENU }

    public GameState currentState = GameState.GAMEPLAY;
    GameState previousState = GameState.GAMEPLAY;

    public void ChangeState(SoundState sound, GameState state)
    {
        SingeltonBase<SoundManager>.Instance.PlaySound(sound);
        previousState = currentState;
        currentState = state;
        if (state == GameState.CAMERAROTATION)
        {
            // The crash: the run stops and the revive offer opens; HudMenuLocalize.revivePlayer undoes it.
            GameConstants.IS_COLLIDED = true;
            GameConstants.IS_GAME_OVER = true;
            GameObject.FindGameObjectWithTag("Hud").GetComponent<HudMenuLocalize>().showOrHideReviveMenu(true);
        }
    }

    public GameState GetPreviousGameState()
    {
        return previousState;
    }
}
