using UnityEngine;
using Xunit;

public class AdTests
{
    static GameObject Ads { get { return Game.Object("MediationSample"); } }

    static MediationSample Mediation { get { return Game.Find<MediationSample>("MediationSample"); } }

    [Fact]
    public void AdsInitialiseThenLoadThePromoAndBothVideos()
    {
        Game.Start();
        // One frame of 0.02 s starts the scene, which runs Awake, OnEnable and Start, so the two
        // start-up events must already be logged.
        Engine.Step();
        Assert.Contains("Design event: Tapdaq:Init\n", Game.Output.ToString());
        Assert.Contains("Design event: Tapdaq:Initialized\n", Game.Output.ToString());
        Engine.Run(5);
        GameObject promo = Game.Object("TapdaqPanelMainMenu/Promo");
        Assert.True(promo.activeSelf);
        Assert.Equal("NativeAd", promo.GetComponent<UITexture>().mainTexture.name);
        Assert.Contains("native impression sent", Game.Output.ToString());
        // 0.8 s is 40 frames; the promo's scale is checked near its peak of about 1.1 and, after
        // another 0.8 s, back near 1.
        Engine.Run(0.8f);
        Assert.InRange(promo.transform.localScale.x, 1.09f, 1.1f);
        Engine.Run(0.8f);
        Assert.InRange(promo.transform.localScale.x, 1f, 1.01f);
        Assert.False(CentralVariables.isVideoLoaded);
        // By here about 10.1 s of game time has passed, enough for the interstitial video but not
        // yet the rewarded one, which needs about 5 s more.
        Engine.Run(3.5f);
        Assert.True(CentralVariables.isVideoLoaded);
        Assert.False(CentralVariables.isRewardedVideoLoaded);
        Engine.Run(5);
        Assert.True(CentralVariables.isRewardedVideoLoaded);
    }

    [Fact]
    public void EachVideoShowsOnceUntilItIsLoadedAgain()
    {
        Game.Start();
        // Round(15.1 / 0.02) gives 755 frames, past the 15.1 s by which the first test saw both
        // videos loaded.
        Engine.Run(15.1f);
        Ads.SendMessage("ShowVideoInterstitial");
        // The second request comes with no reload in between, so adCount must stay at 1.
        Ads.SendMessage("ShowVideoInterstitial");
        Assert.Equal(1, Mediation.adCount);
        Engine.Run(5);
        Assert.True(CentralVariables.isVideoLoaded);

        Ads.SendMessage("ShowRewardedVideoInterstitial");
        Assert.False(Game.Object("RewardController/NoVideoMessage").activeSelf);
        // With no reload since the first show, a second rewarded show must bring up the no-video
        // message instead.
        Ads.SendMessage("ShowRewardedVideoInterstitial");
        Assert.True(Game.Object("RewardController/NoVideoMessage").activeSelf);
    }

    [Fact]
    public void ARewardedVideoGrantsWhatItsTypeSays()
    {
        Game.Start();
        Engine.Run(15.1f);
        // The null argument reaches a value-type parameter as its default value, and null
        // otherwise.
        Game.Object("Player/Body").SendMessage("OnCollisionEnter", null);
        // With the reward type NONE, GetRewarded must leave coins, vehicle and game state as they
        // were.
        CentralVariables.videoAdRewardType = CentralVariables.VideoAdReward.NONE;
        Ads.SendMessage("GetRewarded");
        Assert.Equal(0, UserPrefs.totalCoins);
        Assert.Equal(1, UserPrefs.currentVehicle);
        Assert.Equal(GameManager.GameState.CAMERAROTATION, Game.State);

        CentralVariables.videoAdRewardType = CentralVariables.VideoAdReward.FREE_COINS;
        Ads.SendMessage("ShowRewardedVideoInterstitial");
        Assert.Equal(100, UserPrefs.totalCoins);

        CentralVariables.videoAdRewardType = CentralVariables.VideoAdReward.PLAYER_UNLOCK;
        Ads.SendMessage("GetRewarded");
        Assert.Equal(2, UserPrefs.currentVehicle);
        Assert.Equal(GameManager.GameState.GAMEPLAY, Game.State);
    }

    [Fact]
    public void WithNoInventoryTheRewardedVideoFailsWithADialogOnlyWhenAskedFor()
    {
        Game.Start();
        Engine.Run(14);
        // Set at 14 s, just before the rewarded video would finish loading, so that load fails
        // with no dialog, as nothing asked to show it.
        Tapdaq.AdManager.noInventory = true;
        Engine.Run(1.1f);
        Assert.Contains("Tapdaq:RewardedAd:NoInventory", Game.Output.ToString());
        Assert.Null(Game.Object("FailureDialog(Clone)"));
        Assert.False(CentralVariables.isRewardedVideoLoaded);

        Game.Start();
        Engine.Run(10);
        Ads.SendMessage("ShowRewardedVideoInterstitial");
        // Here a show was asked for at 10 s before inventory ran out, so the failed load must open
        // the failure dialog.
        Tapdaq.AdManager.noInventory = true;
        Engine.Run(5.1f);
        Assert.NotNull(Game.Object("FailureDialog(Clone)"));
    }

    [Fact]
    public void TheGameOverPanelShowsTheCachedPromoAndHidesAgain()
    {
        Game.Start();
        // 5.1 s is past the point where the first test already found the promo texture loaded.
        Engine.Run(5.1f);
        Ads.SendMessage("showGameOverAd", true);
        GameObject promo = Game.Object("TapdaqPanelGameOver/Promo");
        Assert.True(promo.activeSelf);
        Assert.Equal("NativeAd", promo.GetComponent<UITexture>().mainTexture.name);
        Ads.SendMessage("DisableGameOverAd");
        Assert.False(promo.activeSelf);
        Ads.SendMessage("GoToMainMenuUrl");
        // The click on the promo must be sent before its design event is logged, in that order.
        Assert.Contains("native click sent\nDesign event: Tapdaq:mainmenu:Click", Game.Output.ToString());
    }
}
