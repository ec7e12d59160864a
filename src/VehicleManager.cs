using UnityEngine;

/// <summary>
/// The player's vehicles with their upgrade levels, and the textures each colour and wheel choice
/// uses. Lives on the object tagged VehicleManager.
/// </summary>
public class VehicleManager : MonoBehaviour
{
    public class Vehicle
    {
        public int engineCurrentUpgradeLevel = 1;
        public int handlingCurrentUpgradeLevel = 1;
        public int brakeCurrentUpgradeLevel = 1;
        public int currentWheel = 1;
        public int currentColor = 1;
    }

    public static Vehicle[] vehicleArray = { new Vehicle(), new Vehicle(), new Vehicle(), new Vehicle(), new Vehicle(), new Vehicle(), new Vehicle() };

    public Texture[] Bike1, Truck2, Truck3, Truck4, Bus05, Bus06, Bus07;
    public Texture[] Wheels;
    public Texture[] MountainBikeHandle, HeavyBikeHandle, DavisonBikeHandle;
}
