/*
 * Checks how the player's vehicle moves one fixed step at a time: the truck's forward travel, its
 * acceleration bands, braking, tilt and button steering, the upgrades and skins applied at start,
 * and the lane bike's speed, tilt and swipes. Each test sets speed, Input.acceleration or
 * UserPrefs directly and steps the engine. It then compares position, speed or texture names with
 * values worked out from the expected rules. Distances per step assume a 0.02 second step, as the
 * first test's z assertion states.
 */
using UnityEngine;
using Xunit;

public class DrivingTests
{
    [Fact]
    public void TheTruckMovesBySpeedEachStepPinnedToItsHeightAndRotation()
    {
        Game.Start();
        Game.Steps(50);
        CarMovementForTruck truck = Game.Truck;
        // Lifting y to 0.7 lets the next step show that the truck is pinned back to height 0 with
        // identity rotation.
        truck.transform.position = new Vector3(0, 0.7f, truck.transform.position.z);
        float z = truck.transform.position.z;
        Engine.Step();
        // Forward travel per step is speed times 0.02; at speed 20, for example, that is 0.4.
        Assert.Equal(z + truck.speed * 0.02f, truck.transform.position.z, 3);
        Assert.Equal(0, truck.transform.position.y);
        Assert.Equal(Quaternion.identity, truck.transform.rotation);
    }

    [Fact]
    public void AccelerationSlowsInBandsAndStopsAtMaxSpeed()
    {
        Game.Start();
        Engine.Step();
        CarMovementForTruck truck = Game.Truck;
        // Each pair is a speed set before a step and the gain that step must add, so the gain
        // halves from 20 to 40 and shrinks again at 60.
        foreach ((float from, float gain) in new[] { (20f, 0.12f), (40f, 0.06f), (60f, 0.04f) })
        {
            truck.speed = from;
            Engine.Step();
            Assert.Equal(from + gain, truck.speed, 4);
        }
        // Starting just under 80, two steps would carry speed past 80 at any of the gains above,
        // so an exact 80 shows the clamp.
        truck.speed = 79.99f;
        Game.Steps(2);
        Assert.Equal(80, truck.speed);
    }

    [Fact]
    public void BrakingSheds5PerStepDownToJustUnderTheMinimum()
    {
        Game.Start();
        Engine.Step();
        CarMovementForTruck truck = Game.Truck;
        truck.speed = 41;
        Game.Object("Player").SendMessage("Brake", true);
        Engine.Step();
        Assert.Equal(36, truck.speed);
        Assert.True(Game.Object("Player/LeftSkidMark").activeSelf);
        // These steps take speed through 36, 31, 26, 21, 16, 11 and 6, and then hold it at 6.
        Game.Steps(20);
        Assert.Equal(6, truck.speed);
        Game.Object("Player").SendMessage("Brake", false);
        Engine.Step();
        // Releasing the brake adds the 0.12 gain of the lowest band: 6 + 0.12 = 6.12.
        Assert.Equal(6.12f, truck.speed, 4);
    }

    [Fact]
    public void TiltSteersWithinEightAndSkidsOnlyAboveThirty()
    {
        Game.Start();
        Engine.Step();
        CarMovementForTruck truck = Game.Truck;
        AudioSource skid = Game.Find<AudioSource>("SoundManager/SkidSound");
        Input.acceleration = new Vector3(0.4f, 0, 0);
        truck.speed = 20;
        Engine.Step();
        // At tilt 0.4 and speed 20, one step moves the truck 0.2 sideways, and no skid marks show
        // at this speed.
        Assert.Equal(0.2f, truck.transform.position.x, 4);
        Assert.False(Game.Object("Player/LeftSkidMark").activeSelf);
        truck.speed = 40;
        Engine.Step();
        Assert.True(Game.Object("Player/LeftSkidMark").activeSelf && Game.Object("Player/RightSkidMark").activeSelf);
        Assert.True(skid.isPlaying);
        Game.Steps(60);
        // After 60 steps at this tilt the truck sits just inside x = 8.
        Assert.InRange(truck.transform.position.x, 7.8f, 8f);
        Input.acceleration = new Vector3(0.05f, 0, 0);
        // A small tilt of 0.05 turns off both skid marks and the skid sound.
        Engine.Step();
        Assert.False(Game.Object("Player/LeftSkidMark").activeSelf || Game.Object("Player/RightSkidMark").activeSelf);
        Assert.False(skid.isPlaying);
        Input.acceleration = new Vector3(-0.4f, 0, 0);
        Game.Steps(100);
        Assert.InRange(truck.transform.position.x, -8f, -7.8f);
    }

    [Fact]
    public void SteeringButtonsWorkOnlyOutsideTiltMode()
    {
        Game.Start();
        Engine.Step();
        // Default settings use tilt, so the left steer button is ignored.
        Game.Object("Player").SendMessage("leftSteer", true);
        Assert.False(Game.Truck.isLeftSteer);

        Game.Start();
        // Set after Game.Start, which turns tilt on, and before the first step.
        UserPrefs.isAutoTilt = false;
        Engine.Step();
        Game.Object("Player").SendMessage("leftSteer", true);
        Game.Steps(10);
        float x = Game.Truck.transform.position.x;
        Assert.True(x < 0);
        Game.Object("Player").SendMessage("leftSteer", false);
        Game.Steps(1);
        Game.Object("Player").SendMessage("RightSteer", true);
        Game.Steps(10);
        Assert.True(Game.Truck.transform.position.x > x);
    }

    [Fact]
    public void StartAppliesUpgradesColourAndWheels()
    {
        Game.Start();
        VehicleManager.Vehicle vehicle = VehicleManager.vehicleArray[0];
        // All three upgrades at level 4 raise top speed from the 80 seen above to 87, and braking
        // from 5 to 5.6.
        vehicle.engineCurrentUpgradeLevel = vehicle.handlingCurrentUpgradeLevel = vehicle.brakeCurrentUpgradeLevel = 4;
        Engine.Step();
        CarMovementForTruck truck = Game.Truck;
        Assert.Equal(87, truck.MAX_SPEED);
        Assert.Equal(0.18f, truck.speedIncreament, 4);
        Assert.Equal(0.56f, truck.steerFactor_accelerometer, 4);
        Assert.Equal(5.6f, truck.speedDecreamentOnBreak, 4);
        Assert.Equal("Bike1_1", Game.Find<Renderer>("Player/Body/Mesh").material.mainTexture.name);
        Assert.All(Game.Object("Player/Wheels").GetComponentsInChildren<Renderer>(), r => Assert.Equal("Wheels_1", r.material.mainTexture.name));

        Game.Start();
        // currentVehicle counts from 1, so vehicle 2's colour and wheel are set on
        // vehicleArray[1]; colour 2 shows on the second material as Truck2_2.
        UserPrefs.currentVehicle = 2;
        VehicleManager.vehicleArray[1].currentColor = VehicleManager.vehicleArray[1].currentWheel = 2;
        Engine.Step();
        Assert.Equal("Truck2_2", Game.Find<Renderer>("Player/Body/Mesh").materials[1].mainTexture.name);
        Assert.Equal("Wheels_2", Game.Find<Renderer>("Player/Wheels/Wheel1").material.mainTexture.name);
    }

    [Fact]
    public void TheLaneBikeStartsInTheMiddleAndIsHeldAt25()
    {
        Game.Start(lane: true);
        Engine.Step();
        CarMovement bike = Game.Find<CarMovement>("Player");
        Assert.Equal(0, bike.transform.position.x);
        Assert.True(Game.Find<AudioSource>("Player").isPlaying);
        // The bike reads 10.1 after its first step, and after 20 seconds it must be held at 25.
        Assert.Equal(10.1f, bike.speed, 4);
        Engine.Run(20);
        Assert.Equal(25, bike.speed);
    }

    [Fact]
    public void TheLaneBikeTiltsWithinItsBoundsAndSwipesWithinThreeLanes()
    {
        Game.Start(lane: true);
        Engine.Step();
        CarMovement bike = Game.Find<CarMovement>("Player");
        Input.acceleration = new Vector3(0.3f, 0, 0);
        Engine.Step();
        // A tilt of 0.3 moves the bike 0.2 per step, and it stops between 3.3 and 3.6 on each
        // side.
        Assert.Equal(0.2f, bike.transform.position.x, 4);
        Game.Steps(50);
        Assert.InRange(bike.transform.position.x, 3.3f, 3.6f);
        Input.acceleration = new Vector3(-0.3f, 0, 0);
        Game.Steps(100);
        Assert.InRange(bike.transform.position.x, -3.6f, -3.3f);

        GameObject player = Game.Object("Player");
        // The lane starts at 2, because one right swipe reaches 3. A right swipe at 3 and a left
        // swipe at 1 change nothing, so the lanes run from 1 to 3.
        foreach ((string swipe, int lane) in new[] { ("RightSwipe", 3), ("RightSwipe", 3), ("LeftSwipe", 2), ("LeftSwipe", 1), ("LeftSwipe", 1) })
        {
            player.SendMessage(swipe);
            Assert.Equal(lane, Game.Private(bike, "lane"));
            Engine.Run(0.32f);
        }
    }

    [Fact]
    public void AfterACollisionTheLaneBikeStaysAtItsMinimumSpeed()
    {
        Game.Start(lane: true);
        Engine.Run(2);
        CarMovement bike = Game.Find<CarMovement>("Player");
        // After resetSpeed and one second of running, the speed must equal MIN_SPEED exactly.
        Game.Object("Player").SendMessage("resetSpeed", true);
        Engine.Run(1);
        Assert.Equal(bike.MIN_SPEED, bike.speed);
    }

    [Fact]
    public void PlayerWheelsTurnAtTheFixedRateOrByTheBikesSpeed()
    {
        Game.Start();
        Engine.Step();
        // The truck's wheels turn 40 degrees about x in one step, and only the x part of the
        // quaternion is compared.
        Assert.Equal(Quaternion.Euler(40, 0, 0).x, Game.Object("Player/Wheels/Wheel1").transform.localRotation.x, 4);

        Game.Start(lane: true);
        Engine.Step();
        // The bike's wheel turns by its speed, 10.1 degrees after the first step.
        Assert.Equal(Quaternion.Euler(10.1f, 0, 0).x, Game.Object("Player/Wheels/Wheel1").transform.localRotation.x, 4);
    }
}
