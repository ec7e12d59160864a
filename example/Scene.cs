/*
 * Builds the playable scene in code: the Player with body, wheels and one of two movement
 * components, then seven traffic prefabs, the HUD, the managers, the ad panels and the dialogs.
 * Make is the one helper that sets each object's name, parent, tag and active state. Later lookups
 * go by tag and name, for example "Player" and "Hud" in Commands.Status, so the tags set here must
 * stay in step with them. Build runs once before any command is read.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds in code the scene the engine would load (there are no scene files): the player's vehicle,
/// traffic, the HUD, the managers, the ad panels and the dialogs.
/// </summary>
public static class Scene
{
    /// <summary>
    /// lane picks CarMovement with three lanes; otherwise the player gets CarMovementForTruck and
    /// skid marks.
    /// </summary>
    public static void Build(bool lane)
    {
        Engine.Reset();
        // A fixed seed makes random choices repeat, so the same command script gives the same
        // output.
        UnityEngine.Random.seed = 1;

        GameObject player = Make("Player", null, "Player");
        // -420 matches GameConstants.GameVariable.STARTING_POSITION_Z, the z that distance is
        // measured from.
        player.transform.position = new Vector3(0, 0, -420);
        GameObject body = Make("Body", player, "vehicle_body");
        body.AddComponent<TruckBodyControl>();
        body.AddComponent<Collider>();
        // Two materials replace the renderer's default single one.
        Make("Mesh", body, "vehicle_body_mesh").AddComponent<Renderer>().materials = new[] { new Material(), new Material() };
        GameObject wheels = Make("Wheels", player, "Wheels");
        for (int i = 1; i <= 4; i++)
        {
            GameObject wheel = Make("Wheel" + i, wheels);
            wheel.AddComponent<Renderer>();
            // Player wheels get the flag set to false; traffic wheels in TrafficPrefab keep the
            // component's default.
            wheel.AddComponent<WheelRotation>().IsTrafficWhhicle = false;
        }
        player.AddComponent<AudioSource>();
        if (lane)
        {
            CarMovement bike = player.AddComponent<CarMovement>();
            // Lanes sit at x = -2.5, 0 and 2.5.
            bike.lanePositions = new[] { -2.5f, 0f, 2.5f };
            bike.playerBody = body;
        }
        else
        {
            CarMovementForTruck truck = player.AddComponent<CarMovementForTruck>();
            truck.leftSkidMark = Make("LeftSkidMark", player);
            truck.rightSkidMark = Make("RightSkidMark", player);
        }
        player.AddComponent<WheelControllerGeneric>();

        VehicleManager vehicles = Make("VehicleManager", null, "VehicleManager").AddComponent<VehicleManager>();
        // Every public Texture[] field gets two named textures, for example Bike1 gets Bike1_1 and
        // Bike1_2; the static vehicleArray is a Vehicle[] and is skipped.
        foreach (FieldInfo f in typeof(VehicleManager).GetFields().Where(f => f.FieldType == typeof(Texture[])))
        {
            f.SetValue(vehicles, new Texture[] { new Texture2D { name = f.Name + "_1" }, new Texture2D { name = f.Name + "_2" } });
        }

        // Range(1, 7) yields numbers 1 to 7, giving Traffic1 to Traffic7.
        Make("TrafficManager").AddComponent<TrafficManager>().Traffic = Enumerable.Range(1, 7).Select(TrafficPrefab).ToArray();

        GameObject hud = Make("Hud", null, "Hud");
        hud.AddComponent<AudioSource>();
        HudMenuLocalize hudMenu = hud.AddComponent<HudMenuLocalize>();
        hudMenu.timerSound = new AudioClip { name = "Tick" };
        // Each public GameObject field becomes a child named after the field, active except
        // "hudmenu"; UILabel and UISlider fields get a child holding that widget, which fills
        // LbKms for Status, and fields of other types are left alone.
        foreach (FieldInfo f in typeof(HudMenuLocalize).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType == typeof(GameObject))
            {
                f.SetValue(hudMenu, Make(f.Name, hud, null, f.Name == "hudmenu"));
            }
            else if (f.FieldType == typeof(UILabel))
            {
                f.SetValue(hudMenu, Make(f.Name, hud).AddComponent<UILabel>());
            }
            else if (f.FieldType == typeof(UISlider))
            {
                f.SetValue(hudMenu, Make(f.Name, hud).AddComponent<UISlider>());
            }
        }
        Make("Ready_To_GO").AddComponent<ReadyToGO>();

        Make("GameManager").AddComponent<GameManager>();
        SoundManager sound = Make("SoundManager").AddComponent<SoundManager>();
        sound.skidSound = Make("SkidSound", sound.gameObject).AddComponent<AudioSource>();
        sound.effectSound = Make("EffectSound", sound.gameObject).AddComponent<AudioSource>();
        // One clip per SoundState in declaration order, which SoundManager.PlaySound indexes by
        // the state's number.
        sound.stateClips = System.Enum.GetNames(typeof(GameManager.SoundState)).Select(n => new AudioClip { name = n }).ToArray();
        SubMenusOld subMenus = Make("SubMenusOld").AddComponent<SubMenusOld>();
        subMenus.background = Make("Background", subMenus.gameObject, null, false);
        Make("GAManager").AddComponent<GAManager>();

        MediationSample ads = Make("MediationSample").AddComponent<MediationSample>();
        ads.FailureDialog = Engine.MakePrefab(Make("FailureDialog"));
        foreach (string tag in new[] { "TapdaqPanelMainMenu", "TapdaqPanelGameOver", "TapdaqPanelRevive" })
        {
            // Each panel root is tagged with its own name and holds an inactive Promo child whose
            // listener points at the UITexture beside it.
            GameObject promo = Make("Promo", Make(tag, null, tag), null, false);
            promo.AddComponent<TapdaqEventListner>().tapdaqUI = promo.AddComponent<UITexture>();
        }
        RewardController reward = Make("RewardController").AddComponent<RewardController>();
        reward.noVideoMessage = Make("NoVideoMessage", reward.gameObject, null, false);
        // With shownVehicle 2, PlayFreeRun sets UserPrefs.currentVehicle to 2.
        Make("VehicleSelectionMenu", null, "VehicleSelectionMenu").AddComponent<SkateCharacterMenuLocalize>().shownVehicle = 2;

        GameObject levelExit = Make("LevelExit", null, "LevelExit");
        Make("btnCancel", levelExit).AddComponent<LevelExitListener>();
        Make("btnOk", levelExit).AddComponent<LevelExitListener>();
        // A second btnOk, this one under the ParkingAchieved object, holds the level-completed
        // handler.
        Make("btnOk", Make("ParkingAchieved", null, "ParkingAchieved")).AddComponent<LevelPartCompleted>();
        GameObject parking = Make("ParkingStatusLoading");
        parking.AddComponent<UISlider>();
        parking.AddComponent<ParkStatusLoading>();
    }

    /// <summary>
    /// A traffic car: body, brake and indicator lights, a front trigger and a wheel.
    /// </summary>
    static GameObject TrafficPrefab(int number)
    {
        GameObject car = Make("Traffic" + number, null, "TrafficVehicle");
        car.AddComponent<Rigidbody>();
        car.AddComponent<Collider>();
        car.AddComponent<Renderer>();
        VehicleBackLights_Simple lights = car.AddComponent<VehicleBackLights_Simple>();
        // Indicators and brake lights start inactive, the state StopTurning and StopBrake leave
        // them in.
        lights.leftIndicator = Make("LeftIndicator", car, null, false);
        lights.rightIndicator = Make("RightIndicator", car, null, false);
        lights.brakeLights = Make("BrakeLights", car, null, false);
        car.AddComponent<TrafficSpeed>();
        GameObject front = Make("FrontCollider", car);
        // The front trigger sits 3 units ahead of the car along local z.
        front.transform.localPosition = new Vector3(0, 0, 3);
        front.AddComponent<Collider>();
        front.AddComponent<TrafficTriggerManager>();
        GameObject wheel = Make("Wheel", car);
        wheel.AddComponent<Renderer>();
        wheel.AddComponent<WheelRotation>();
        return Engine.MakePrefab(car);
    }

    /// <summary>
    /// A null tag keeps the default tag and a null parent leaves the object at the root; SetParent
    /// with false keeps the local transform.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = null, bool active = true)
    {
        var g = new GameObject(name);
        g.tag = tag ?? g.tag;
        g.transform.SetParent(parent?.transform, false);
        g.SetActive(active);
        return g;
    }
}
