public class CentralVariables
{
    public enum VideoAdReward { NONE, REVIVE, FREE_COINS, PLAYER_UNLOCK }

    public static bool isVideoLoaded;
    public static bool isRewardedVideoLoaded;
    /// <summary>
    /// What a validated rewarded video grants; NONE grants nothing.
    /// </summary>
    public static VideoAdReward videoAdRewardType = VideoAdReward.NONE;
}
