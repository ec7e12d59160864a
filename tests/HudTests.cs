/*
 * Checks the HUD against the run: the distance and score labels, the new high score banner, the
 * revive countdown after a crash, a video revive, the near miss blink and the revive cost labels.
 * Tests advance time with Engine.Run in seconds or Engine.Step per frame. They read labels through
 * Game.Hud and active flags through Shown.
 */
using UnityEngine;
using Xunit;

public class HudTests
{
    static bool Shown(string path) { return Game.Object(path).activeSelf; }

    [Fact]
    public void TheHudShowsDistanceAndTheScoreGrowsWithIt()
    {
        Game.Start();
        Engine.Run(3);
        // The truck starts at z = -420, and distance is expected to be three times the offset from
        // there; at z = -390, for example, the offset is 30 and the distance 90.
        float offset = Game.Truck.transform.position.z + 420;
        float distance = GameConstants.GameVariable.DISTANCE;
        Assert.Contains("Game:Started", Game.Output.ToString());
        Assert.Equal(3 * offset, distance, 2);
        // The label shows distance divided by ten and rounded, so 94 shows as 9.
        Assert.Equal(Mathf.Round(distance / 10).ToString(), Game.Hud.LbKms.text);
        Assert.Equal(distance, GameConstants.GameVariable.SCORE, 2);
        Assert.Equal("1", Game.Hud.Xno.text);
        Assert.Equal("0", Game.Hud.LbCoins.text);
        Engine.Step();
        // A step later the score still equals the distance, so it follows distance every frame.
        Assert.Equal(GameConstants.GameVariable.DISTANCE, GameConstants.GameVariable.SCORE, 2);
    }

    [Fact]
    public void ANewHighScoreShowsForASecondOncePerRunAboveTwenty()
    {
        Game.Start();
        // With a stored best of 25, the banner must stay hidden until the score passes 25, appear
        // for a second, and not come back in the same run.
        PlayerPrefs.SetInt("HighScore0", 25);
        Engine.Run(0.6f);
        Assert.False(Shown("Hud/newHighScore"));
        Engine.Run(0.2f);
        Assert.True(GameConstants.GameVariable.SCORE > 25);
        Assert.True(Shown("Hud/newHighScore"));
        Engine.Run(1);
        Assert.False(Shown("Hud/newHighScore"));
        Engine.Run(3);
        Assert.False(Shown("Hud/newHighScore"));

        Game.Start();
        // A best of 20 is not above twenty, so the banner must stay hidden in every one of 100
        // frames.
        PlayerPrefs.SetInt("HighScore0", 20);
        for (int frame = 0; frame < 100; frame++)
        {
            Engine.Step();
            Assert.False(Shown("Hud/newHighScore"));
        }
    }

    [Fact]
    public void ACrashOpensTheReviveCountdownThenEndsTheRun()
    {
        Game.Start();
        Engine.Run(3);
        Commands.Contact("OnCollisionEnter", Game.Object("Player/Body"), Game.Cars[0].gameObject);
        Engine.Step();
        Assert.Equal(GameManager.GameState.CAMERAROTATION, Game.State);
        AudioSource effect = Game.Find<AudioSource>("SoundManager/EffectSound");
        Assert.True(effect.isPlaying);
        Assert.Equal("VEHICLECRASHSOUND", effect.clip.name);
        Assert.True(Shown("Hud/reviveMenu"));
        Assert.False(Shown("Hud/hudmenu"));
        // Right after the crash step the countdown reads 9.
        Assert.Equal("9", Game.Hud.reviveTimer.text);

        // A second crash during the countdown must leave GAMEPLAY as the previous state.
        Game.Object("Player/Body").SendMessage("OnCollisionEnter", null);
        Assert.Equal(GameManager.GameState.GAMEPLAY, Game.Find<GameManager>("GameManager").GetPreviousGameState());
        Engine.Run(1);
        Assert.Equal("8", Game.Hud.reviveTimer.text);
        Engine.Run(6);
        Assert.Equal(0, Game.Truck.speed);
        Engine.Run(2.9f);
        Assert.Equal(GameManager.GameState.CAMERAROTATION, Game.State);
        Engine.Run(0.2f);
        // The run ends between 9.9 and 10.1 seconds after the crash, with time stopped at scale 0.
        Assert.Equal(GameManager.GameState.LEVELCOMPLETE, Game.State);
        Assert.Equal(0, Time.timeScale);
        Assert.False(Shown("Hud/reviveMenu"));
    }

    [Fact]
    public void AVideoReviveDrivesOnAndTheCountdownStops()
    {
        Game.Start();
        Engine.Run(15.1f);
        Game.Object("Player/Body").SendMessage("OnCollisionEnter", null);
        Engine.Run(2);
        CentralVariables.videoAdRewardType = CentralVariables.VideoAdReward.REVIVE;
        Game.Object("MediationSample").SendMessage("ShowRewardedVideoInterstitial");
        // The revive sets speed to 10 at once, and the next step adds the lowest band's 0.12,
        // giving 10.12.
        Assert.Equal(10, Game.Truck.speed);
        Engine.Step();
        Assert.False(Shown("Hud/reviveMenu"));
        Assert.True(Shown("Hud/hudmenu"));
        Assert.True(Shown("Hud/reviveBtnWithCoinSecond"));
        Assert.False(Shown("Hud/reviveBtn"));
        Assert.Equal(10.12f, Game.Truck.speed, 4);
        // Twelve seconds on, the run has not ended and time still runs at scale 1, so the
        // countdown has stopped.
        Engine.Run(12);
        Assert.NotEqual(GameManager.GameState.LEVELCOMPLETE, Game.State);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NearMissBlinksAndReviveCostsShowOnBothLabels()
    {
        Game.Start();
        Engine.Step();
        Game.Object("Hud").SendMessage("blinkNearMiss");
        Assert.True(Shown("Hud/nearMissSprite"));
        Engine.Run(0.5f);
        Assert.False(Shown("Hud/nearMissSprite"));
        // A single message must update both cost labels.
        Game.Object("Hud").SendMessage("setReviveCoins", 50);
        Assert.Equal("50", Game.Hud.reviveAmount.text);
        Assert.Equal("50", Game.Hud.reviveAmountTwo.text);
    }
}
