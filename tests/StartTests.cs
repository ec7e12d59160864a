/*
 * Runs the truck scene for two seconds through the text command, then checks state, position and
 * speed.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void TheTruckSceneDrivesForwardFromSpeedTen()
    {
        Game.Start();
        string line = Commands.Execute("run 2");
        Assert.StartsWith("t=2.00 state=GAMEPLAY x=0.00 z=", line);
        Assert.True(Game.Truck.transform.position.z > -420 + 2 * 10);
        Assert.Equal(22, Game.Truck.speed, 2);
    }
}
