public class HudMenuListenerNew
{
    /// <summary>
    /// Set once a video revive was used, so the HUD offers the second revive button.
    /// </summary>
    public static bool vCheck;
    /// <summary>
    /// While set, the revive countdown is held.
    /// </summary>
    public static bool timerCheck;
}
