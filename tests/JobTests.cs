using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void Launch()
    {
        Assert.Equal(AllScreens.Home, HudManager.Instance.current);
        Assert.Contains("[HomeHud]", ScreenText());
    }
}

public class RunTests : GameTest
{
    [Fact]
    public void ARun()
    {
        StartRun();
        Wait(2);
        Shoot("normal");
        string screen = ScreenText();
        Assert.Contains("scoreLabel: 100", screen);
    }
}
