/*
 * Opens the game's dialogs and clicks their buttons by sending messages, then checks that each
 * dialog is destroyed, the click sound plays and the game state returns to where it was. Each test
 * calls Game.Start first, so the scene and shared settings begin fresh. After each click the test
 * steps the engine once before it checks that the dialog is gone. A last test checks that the
 * parking progress bar only moves forward.
 */
using UnityEngine;
using Xunit;

public class DialogTests
{
    /// <summary>
    /// Steps once so the scene's scripts are running, then sends the player body a collision with
    /// no other collider; the tests use this to bring up a dialog.
    /// </summary>
    static void Crash()
    {
        Engine.Step();
        Game.Object("Player/Body").SendMessage("OnCollisionEnter", null);
    }

    [Fact]
    public void LevelExitCancelClosesTheDialogAndGoesBackAState()
    {
        Game.Start();
        Crash();
        Assert.True(Game.Object("SubMenusOld/Background").activeSelf);
        Game.Object("LevelExit/btnCancel").SendMessage("OnClick");
        Engine.Step();
        Assert.Null(Game.Object("LevelExit"));
        Assert.Equal("BUTTONCLICKSOUND", Game.Find<AudioSource>("SoundManager/EffectSound").clip.name);
        Assert.Equal(GameManager.GameState.GAMEPLAY, Game.State);
    }

    [Fact]
    public void LevelExitOkClosesTheDialogForTheMainMenu()
    {
        Game.Start();
        // With no crash, the test expects the LevelExit buttons to exist after this single step.
        Engine.Step();
        Game.Object("LevelExit/btnOk").SendMessage("OnClick");
        Engine.Step();
        Assert.Null(Game.Object("LevelExit"));
        Assert.Equal("MenusScene", Application.loadedLevelName);
        Assert.Equal(GameManager.GameState.MAINMENU, Game.State);
    }

    [Fact]
    public void ParkingAchievedOkClosesTheDialogAndGoesBackAState()
    {
        Game.Start();
        Crash();
        Game.Object("ParkingAchieved/btnOk").SendMessage("OnClick");
        Engine.Step();
        Assert.Null(Game.Object("ParkingAchieved"));
        Assert.Equal(GameManager.GameState.GAMEPLAY, Game.State);
    }

    [Fact]
    public void TheParkingBarFollowsPositiveProgressOnly()
    {
        Game.Start();
        // A second bar is built outside the scene; the output check asserts that its
        // ParkStatusLoading raises no NullReferenceException while the scene's bar updates.
        UISlider slider = Game.Find<UISlider>("ParkingStatusLoading");
        GameObject other = new GameObject("OtherBar");
        other.AddComponent<UISlider>();
        other.AddComponent<ParkStatusLoading>();
        UserPrefs.parkingLotLoadingValue = 0.4f;
        Engine.Step();
        Assert.Equal(0.4f, slider.sliderValue);
        Assert.DoesNotContain("NullReferenceException", Game.Output.ToString());
        // Dropping the value to zero must leave the bar at 0.4.
        UserPrefs.parkingLotLoadingValue = 0;
        Engine.Step();
        Assert.Equal(0.4f, slider.sliderValue);
    }
}
