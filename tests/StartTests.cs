using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    public StartTests() : base(() =>
    {
        PlayerPrefs.SetString("DistanceUnit", "Mile");
        PlayerPrefs.SetInt("CurrentControllerType", 2);
        PlayerPrefs.SetInt("StarterCurrentEngineLevel", 3);
    })
    {
    }

    [Fact]
    public void CarAndHudComeFromSavedData()
    {
        Assert.Equal("Starter", TheManager.currentCarID);
        Assert.StartsWith("Starter_Car", TheManager.carObject.name);
        Assert.Equal(230f, TheManager.rcc_controller.maxspeed);
        Assert.Same(TheManager.rcc_controller, Host.Get<CarCollision>().GetComponent<RCC_CarControllerV3>());
        Assert.Equal("MPH", Text("KMHLabels0"));
        Assert.True(Shown("tiltControllerParent"));
        Assert.False(Shown("arrowsControllerParent"));

        Run("UseKM", "ActivateSteeringController", "RestartGameButton", "wait 1");
        Assert0();
        Assert.Equal("KPH", Text("KMHLabels0"));
        Assert.True(Shown("steeringControllerParent"));
        Assert.False(Shown("tiltControllerParent"));
    }

    [Fact]
    public void HudShowsSpeedInUnitAndGear()
    {
        Run("set RCC_CarControllerV3.speed 100", "set RCC_CarControllerV3.engineRPM 3200", "wait 0.1");
        Assert.Equal("62", Text("speedLabel"));
        Assert.Equal("1", Text("gearLabel"));
        Assert.Equal(340f, Host.Find("rpmArrowGui").transform.localEulerAngles.z, 1);
        Run("UseKM", "wait 0.1");
        Assert.Equal("100", Text("speedLabel"));
        Run("GearDown", "wait 1");
        Assert.Equal("R", Text("gearLabel"));
        Run("GearUp", "wait 1");
        Assert.Equal("1", Text("gearLabel"));
    }
}
