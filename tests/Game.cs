/*
 * Resets the state that a fresh run of the program starts with, and gives the tests short ways
 * into the scene. Start must come first in every test. It writes the default UserPrefs, a new
 * array of seven vehicles, the ad and HUD flags, the road's way and the stored high score. It then
 * sends Console output to Output and builds the truck or lane bike scene. The other members find
 * objects by path, read the player, HUD and game state, step the engine, list the active traffic
 * and reach private fields by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one static scene, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program's own scene afresh, with the saved settings and shared statics a new program
/// has, and captures what it prints.
/// </summary>
public static class Game
{
    /// <summary>
    /// Replaced on each Start; the tests search it for log lines and exception names printed during
    /// the run.
    /// </summary>
    public static StringWriter Output;

    public static void Start(bool lane = false)
    {
        UserPrefs.isSound = UserPrefs.isAutoAcceleration = UserPrefs.isAutoTilt = true;
        UserPrefs.currentVehicle = 1;
        UserPrefs.totalCoins = 0;
        UserPrefs.parkingLotLoadingValue = 0;
        // Seven default vehicles, indexed from 0, while UserPrefs.currentVehicle counts from 1.
        VehicleManager.vehicleArray = Enumerable.Range(0, 7).Select(i => new VehicleManager.Vehicle()).ToArray();
        CentralVariables.isVideoLoaded = CentralVariables.isRewardedVideoLoaded = false;
        CentralVariables.videoAdRewardType = CentralVariables.VideoAdReward.NONE;
        HudMenuListenerNew.vCheck = HudMenuListenerNew.timerCheck = false;
        HudMenuLocalize.timerCounter = 10f;
        GameConstants.GamePathProperties.CURRENT_WAY = 0;
        Tapdaq.AdManager.noInventory = false;
        // The stored best score is zeroed, so high score checks start from nothing unless a test
        // sets a value.
        PlayerPrefs.SetInt("HighScore0", 0);
        Output = new StringWriter();
        // From here on, console writes go to the new Output and no longer to the last test's
        // writer.
        Console.SetOut(Output);
        Scene.Build(lane);
    }

    public static GameObject Object(string path) { return Engine.Find(path); }

    public static T Find<T>(string path) { return Engine.Find(path).GetComponent<T>(); }

    public static GameObject Child(Component parent, string name)
    {
        Transform t = parent.transform;
        // Searches direct children only; First throws if none has the name.
        return Enumerable.Range(0, t.childCount).Select(t.GetChild).First(c => c.name == name).gameObject;
    }

    public static CarMovementForTruck Truck { get { return Find<CarMovementForTruck>("Player"); } }

    public static HudMenuLocalize Hud { get { return Find<HudMenuLocalize>("Hud"); } }

    public static GameManager.GameState State { get { return Find<GameManager>("GameManager").currentState; } }

    public static void Steps(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Step();
        }
    }

    public static List<TrafficSpeed> Cars
    {
        // Only objects active in the hierarchy that have a TrafficSpeed are listed, so cars that
        // have been recycled drop out.
        get { return Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<TrafficSpeed>()).Where(c => c != null).ToList(); }
    }

    /// <summary>A private field of a script, as the scene's inspector would set it.</summary>
    public static object Private(object target, string field, object value = null)
    {
        // Only instance fields that are not public are searched; an unknown name gives null, and
        // the call below then throws.
        FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
        // A null value means read only, so this cannot set a field to null.
        if (value != null)
        {
            f.SetValue(target, value);
        }
        return f.GetValue(target);
    }
}
