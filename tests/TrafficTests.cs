/*
 * Checks the traffic around the player: when cars spawn, how many may be active, their lanes and
 * facing on two-way and one-way roads, how they slow with distance, how cars left behind are
 * recycled, lane changes, braking for cars ahead, collisions and wheel spin. Cars come from
 * Game.Cars, which lists active TrafficSpeed objects, or from SpawnAhead, which takes them
 * straight from the manager's pools. Several tests place a car or set its private fields by hand,
 * then step once and compare speed, position or child indicators.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrafficTests
{
    static TrafficManager Manager { get { return Game.Find<TrafficManager>("TrafficManager"); } }

    [Fact]
    public void TrafficSpawnsAheadAfterASecond()
    {
        Game.Start();
        Engine.Run(1);
        Assert.Empty(Game.Cars);
        // The first car appears between 1 and 1.04 seconds, 170 ahead of the truck.
        Engine.Run(0.04f);
        TrafficSpeed first = Assert.Single(Game.Cars);
        Assert.Equal(Game.Truck.transform.position.z + 170, first.transform.position.z, 0);
        Engine.Run(4);
        Assert.True(Game.Cars.Count > 1);
        // The static count of active traffic must match the number of cars found in the scene.
        Assert.Equal(TrafficManager.TOTAL_TRAFFIC_VEHICLE, Game.Cars.Count);
    }

    [Fact]
    public void TwoWayCarsSettleInTheLanesOfTheirDirection()
    {
        Game.Start();
        Engine.Run(1.1f);
        TrafficSpeed[] spawned = SpawnAhead(8);
        Assert.Contains(spawned, car => car.isRightWayVehicle);
        Assert.Contains(spawned, car => !car.isRightWayVehicle);
        foreach (TrafficSpeed car in spawned)
        {
            // Positions are compared exactly, so within 0.12 seconds each car must be centred in
            // one of the two lanes for its direction.
            Assert.Contains(car.transform.position.x, car.isRightWayVehicle ? new[] { 7f, 2.5f } : new[] { -2.5f, -7f });
            Assert.Equal(car.isRightWayVehicle ? 0 : 180, car.transform.rotation.eulerY(), 1);
        }
    }

    /// <summary>Spawns cars from the pool 100 ahead of the player and lets them settle in their lanes.</summary>
    static TrafficSpeed[] SpawnAhead(int count)
    {
        Vector3 ahead = Game.Truck.transform.position + new Vector3(0, 0, 100);
        // i % 7 cycles through the first seven pools, so eight cars take two from the first pool.
        TrafficSpeed[] spawned = Enumerable.Range(0, count).Select(i => Manager.Traffic[i % 7].Spawn(ahead, Quaternion.identity).GetComponent<TrafficSpeed>()).ToArray();
        Engine.Run(0.12f);
        return spawned;
    }

    [Fact]
    public void ActiveCarsNeverPassTheCapForTheSpeed()
    {
        Game.Start();
        Engine.Run(1);
        // At the starting speed the cap is 5 cars.
        Assert.Equal(5, Manager.TOTAL_TRAFFIC_ALLOWED_AT_SPEED);
        bool sawMiddleBand = false;
        for (int frame = 0; frame < 2000; frame++)
        {
            Engine.Step();
            Assert.True(TrafficManager.TOTAL_TRAFFIC_VEHICLE <= Manager.TOTAL_TRAFFIC_ALLOWED_AT_SPEED);
            Assert.Equal(Game.Cars.Count, TrafficManager.TOTAL_TRAFFIC_VEHICLE);
            // An rpmValue between 41 and 59 with distance under 2500 must raise the cap to 8; the
            // flag checked after the loop requires that this band was reached.
            if (UserPrefs.rpmValue > 41 && UserPrefs.rpmValue < 59 && GameConstants.GameVariable.DISTANCE < 2500)
            {
                sawMiddleBand = true;
                Assert.Equal(8, Manager.TOTAL_TRAFFIC_ALLOWED_AT_SPEED);
            }
        }
        Assert.True(sawMiddleBand);
        // After 2000 steps, about 40 seconds, the cap must have reached at least 10.
        Assert.True(Manager.TOTAL_TRAFFIC_ALLOWED_AT_SPEED >= 10);
    }

    [Fact]
    public void OneWayCarsAllDriveForwardAndTwoSpawnsInARowNeverShareALane()
    {
        Game.Start();
        // Set after Start, which resets the way to 0, and before the first cars spawn.
        GameConstants.GamePathProperties.CURRENT_WAY = GameConstants.GamePathProperties.ONE_WAY;
        Engine.Run(1.1f);
        TrafficSpeed[] spawned = SpawnAhead(8);
        Assert.All(spawned, car => Assert.True(car.isRightWayVehicle));
        for (int i = 1; i < spawned.Length; i++)
        {
            // Only neighbouring spawns are compared, so cars two apart may share a lane.
            Assert.NotEqual(spawned[i - 1].transform.position.x, spawned[i].transform.position.x);
        }
    }

    [Fact]
    public void CarsSlowWithDistance()
    {
        Game.Start();
        Engine.Run(1.2f);
        // The test writes DISTANCE itself, with the HUD script disabled during these steps.
        Game.Hud.enabled = false;
        TrafficSpeed car = Game.Cars[0];
        Assert.Equal(20, car.speed);
        // Each distance lies just past 2500, 5000, 7500 or 10000, and each one lowers the car from
        // 20 to a fixed speed.
        foreach ((float distance, float speed) in new[] { (2600f, 18f), (5100f, 15f), (7600f, 12f), (10100f, 10f) })
        {
            GameConstants.GameVariable.DISTANCE = distance;
            Engine.Step();
            Assert.Equal(speed, car.speed);
        }
    }

    [Fact]
    public void CarsFarBehindAreMovedAheadAndRecycledThenReused()
    {
        Game.Start();
        Engine.Run(1.2f);
        TrafficSpeed car = Game.Cars[0];
        float playerZ = Game.Truck.transform.position.z;
        car.isRightWayVehicle = true;
        // A right-way car 81 behind the player is removed: it is deactivated, the count drops by
        // one and it is moved more than 100 ahead.
        car.transform.position = new Vector3(7, 0, playerZ - 81);
        int count = TrafficManager.TOTAL_TRAFFIC_VEHICLE;
        Engine.Step();
        Assert.False(car.gameObject.activeSelf);
        Assert.Equal(count - 1, TrafficManager.TOTAL_TRAFFIC_VEHICLE);
        Assert.True(car.transform.position.z > playerZ + 100);

        // Spawn is tried on each pool in turn and First takes the call that returned this same
        // car, showing that the pool reuses it; Select is lazy, so pools after the match are not
        // called.
        GameObject again = Manager.Traffic.Select(p => p.Spawn(new Vector3(0, 0, playerZ + 50), Quaternion.identity)).First(g => g == car.gameObject);
        Assert.True(again.activeSelf);
        Assert.Equal(count, TrafficManager.TOTAL_TRAFFIC_VEHICLE);

        car.isRightWayVehicle = false;
        // For a wrong-way car, 31 behind is already enough to be removed.
        car.transform.position = new Vector3(-7, 0, Game.Truck.transform.position.z - 31);
        Engine.Step();
        Assert.False(car.gameObject.activeSelf);
    }

    [Fact]
    public void AnEligibleCarChangesLaneWithItsIndicatorOn()
    {
        Game.Start();
        Engine.Run(1.2f);
        TrafficSpeed car = Game.Cars[0];
        car.isRightWayVehicle = true;
        car.transform.position = new Vector3(2.5f, 0, Game.Truck.transform.position.z + 50);
        Game.Private(car, "isEligibleForchangeLine", true);
        // The car is 50 ahead, inside the 60 change distance, so one step sets its target lane at
        // x = 7.
        Game.Private(car, "distanceToChangeLane", 60f);
        Engine.Step();
        Assert.Equal(7f, car.targetX);
        Assert.Equal(2.54f, car.transform.position.x, 3);
        Assert.True(Game.Child(car, "RightIndicator").activeSelf);
        Game.Steps(120);
        Assert.Equal(-1f, car.targetX);
        // At 0.04 per step the 4.5 gap takes about 113 steps, inside the 120. Once the change is
        // done, targetX reads -1 and the indicator turns off.
        Assert.InRange(car.transform.position.x, 7f, 7.04f);
        Assert.False(Game.Child(car, "RightIndicator").activeSelf);
    }

    [Fact]
    public void AFrontTriggerOnAnotherCarBrakesForASecondAndAHalf()
    {
        Game.Start();
        Engine.Run(3.2f);
        TrafficSpeed car = Game.Cars[0], other = Game.Cars[1];
        GameObject front = Game.Child(car, "FrontCollider");
        // A trigger from the player's body must not brake the car; a trigger from another car
        // stops it.
        front.SendMessage("OnTriggerStay", Game.Find<Collider>("Player/Body"));
        Engine.Step();
        Assert.Equal(20, car.speed);

        front.SendMessage("OnTriggerStay", other.GetComponent<Collider>());
        Engine.Step();
        Assert.Equal(0, car.speed);
        Assert.True(Game.Child(car, "BrakeLights").activeSelf);
        Engine.Run(1.5f);
        Assert.Equal(20, car.speed);
        Assert.False(Game.Child(car, "BrakeLights").activeSelf);
    }

    [Fact]
    public void InACarCollisionTheCarBehindStopsForAMoment()
    {
        Game.Start();
        Engine.Run(3.2f);
        TrafficSpeed behind = Game.Cars[0], ahead = Game.Cars[1];
        // The engine tells both cars; either way the one behind in its direction stops.
        foreach ((bool rightWay, bool toAhead) in new[] { (true, true), (true, false), (false, true), (false, false) })
        {
            behind.isRightWayVehicle = ahead.isRightWayVehicle = rightWay;
            float z = Game.Truck.transform.position.z + 100;
            // Behind means behind in the car's own direction: lower z for right-way cars, higher z
            // for wrong-way cars.
            behind.transform.position = new Vector3(0, 0, rightWay ? z : z + 5);
            ahead.transform.position = new Vector3(0, 0, rightWay ? z + 5 : z);
            TrafficSpeed touched = toAhead ? ahead : behind;
            // The contact goes to either car with the other as the collider, covering both sides
            // of the pair.
            Commands.Contact("OnCollisionEnter", touched.gameObject, (toAhead ? behind : ahead).gameObject);
            Assert.Equal(0, behind.speed);
            Assert.Equal(20, ahead.speed);
            // After 0.62 seconds the stopped car is back at 20.
            Engine.Run(0.62f);
            Assert.Equal(20, behind.speed);
        }
    }

    [Fact]
    public void ACarTouchingTheTruckBodyStopsOnlyInTheSameLane()
    {
        Game.Start();
        Engine.Run(3.2f);
        TrafficSpeed car = Game.Cars[0];
        Component body = Game.Find<Collider>("Player/Body");
        // The truck starts at x = 0; a car touching its body stops at x = 1.5 but not at x = 6.
        car.transform.position = new Vector3(6, 0, car.transform.position.z);
        Commands.Contact("OnCollisionStay", car.gameObject, body.gameObject);
        Assert.Equal(20, car.speed);
        car.transform.position = new Vector3(1.5f, 0, car.transform.position.z);
        Commands.Contact("OnCollisionStay", car.gameObject, body.gameObject);
        Assert.Equal(0, car.speed);
    }

    [Fact]
    public void TrafficWheelsTurnByTwiceTheirCarsSpeed()
    {
        Game.Start();
        Engine.Run(1.2f);
        Transform wheel = Game.Child(Game.Cars[0], "Wheel").transform;
        Quaternion before = wheel.localRotation;
        Engine.Step();
        // At car speed 20, one step turns the wheel 40 degrees about x, and only the x part is
        // compared.
        Assert.Equal((before * Quaternion.Euler(40, 0, 0)).x, wheel.localRotation.x, 4);
    }
}

/// <summary>
/// For a yaw of 180 the quaternion is (0, 1, 0, 0), so atan2(1, 0) gives 90 degrees, which doubles
/// to 180.
/// </summary>
static class Angles
{
    /// <summary>The yaw in degrees of a rotation about y alone.</summary>
    public static float eulerY(this Quaternion q) { return (float)(2 * System.Math.Atan2(q.y, q.w) * 180 / System.Math.PI); }
}
