/// <summary>
/// Run-wide flags and counters shared by every script. They are static, so HudMenuLocalize resets
/// them at the start of each run.
/// </summary>
public class GameConstants
{
    public class GameProperties
    {
        public static bool IS_TILT_MODE;
        public static bool IS_AUTO_ACCELRATION_MODE;
        public static int CURRENT_MODE = 0;
        public static int FREE = 1;
    }

    public class GamePathProperties
    {
        /// <summary>
        /// 0 is two-way traffic; ONE_WAY sends every car along +z.
        /// </summary>
        public static int CURRENT_WAY = 0;
        public static int ONE_WAY = 1;
    }

    public class GameVariable
    {
        public static float DISTANCE;
        public static float TIME;
        public static float SCORE;
        public static int NEAR_MISS_COUNT;
        public static float MAX_SPEED_TIME;
        public static float TOTAL_WRONG_WAY_TIME;
        /// <summary>
        /// The z where a run starts; distance is measured from here.
        /// </summary>
        public static float STARTING_POSITION_Z = -420f;
    }

    public static bool IS_AUTO_NOT_SWIPE;
    public static bool IS_COLLIDED;
    public static bool IS_GAME_OVER;
    public static bool IS_BOOST_MOOD;
    public static bool IS_INNVINCIBLE_MODE;
    public static bool IS_MULTIPLAYER_MODE;
    public static bool STOP_FOLLOWING_CAMERA;
    public static int coins;
    public static int TOTAL_COINS;
    public static float TOATL_BOOST;
    public static float BOOST_SPEED_FACTOR = 20f;
    public static float BOOST_INCREAMENT_FACTOR = 2f;
    public static float MAX_DISTANCE_CHANGE_PROBALITY = 5000f;
}
