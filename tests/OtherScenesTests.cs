using UnityEngine;
using Xunit;

public class OtherScenesTests : GameTest
{
    [Fact]
    public void MenuCarIsBuiltFromTheSavedCarAtThePosition()
    {
        Run("pos CarStart 5 0 5");
        TheManager.currentCarID = "Other";
        PlayerPrefs.SetInt("StarterCarLedEnabled", 1);
        TheManager.rcc_controller = null; // the garage comes before any gameplay car
        TheManager.carKeeper = null;
        TheManager.CreateCarForMenu(Host.Find("CarStart").transform, true);
        Run("wait 0.1");
        Assert0();
        GameObject parts = TheManager.carPartsSimple;
        Assert.Equal("Starter", TheManager.currentCarID);
        Assert.Equal("Starter_PartsSimple(Clone)", parts.name);
        Assert.Equal(new Vector3(5, 0, 5), parts.transform.position);
        Assert.Same(parts.GetComponent<PartKeeperSimple>().wheelPositions[3], TheManager.currentWheelPositions[3]);
        for (int i = 0; i < 4; i++)
        {
            Assert.Same(TheManager.currentWheelPositions[i].transform, TheManager.rims[i].transform.parent);
            Assert.Same(TheManager.currentWheelPositions[i].transform, TheManager.tires[i].transform.parent);
            Assert.Equal(0.9f, TheManager.rims[i].transform.localScale.y);
        }
        Assert.NotNull(parts.transform.Find("Starter(Clone)"));
        Assert.True(parts.GetComponent<MeshShadowEditor>() == null);
    }

    [Fact]
    public void PerformanceValuesAreNormalizedFromTheUpgrades()
    {
        string[] parts = { "Engine", "Transmission", "Turbo", "Suspension", "Tire" };
        int[] levels = { 3, 10, 2, 6, 3 };
        for (int i = 0; i < parts.Length; i++)
        {
            PlayerPrefs.SetInt("StarterCurrent" + parts[i] + "Level", levels[i]);
        }
        TheManager.GetNormalizedPerformanceValues(true);
        Assert.Equal(0.305f, TheManager.normalizedTorque, 3);
        Assert.Equal(0.85f / 1.5f + 0.2f, TheManager.normalizedHandling, 3);
        Assert.Equal(0.15f, TheManager.normalizedOffroad, 3);
        Assert.Equal("Coupe", TheManager.currentCarType);
        Assert.Equal("AWD", TheManager.currentDriveline);
        Assert.Equal("Gasoline", TheManager.currentFuelType);
        Assert.Equal(1200f, TheManager.currentWeight);
    }

    [Fact]
    public void MapCarouselPicksTheCentreCardAndFollowsItsLock()
    {
        Run("load MainGarage", "wait 0.1");
        MainGarageManager garage = Host.Get<MainGarageManager>();
        Assert.Equal(1, garage.currentMapArrayNo);
        Assert.Equal(1f, Host.Find("Map1").transform.localScale.x);
        Assert.Equal(1 / 1.8f, Host.Find("Map0").transform.localScale.x, 3);
        Assert.True(garage.nextMapButton.isEnabled);
        Assert.True(Shown("LeftArrow") && Shown("RightArrow"));

        Run("pos Map0 0.4 0 0", "pos Map1 2.4 0 0", "pos Map2 4.4 0 0", "wait 0.1");
        Assert.Equal(0, garage.currentMapArrayNo);
        Assert.True(garage.nextMapButton.isEnabled);
        Assert.False(Shown("LeftArrow"));
        Assert.True(Shown("RightArrow"));

        Run("pos Map0 -4.3 0 0", "pos Map1 -2.3 0 0", "pos Map2 -0.3 0 0", "wait 0.1");
        Assert.Equal(2, garage.currentMapArrayNo);
        Assert.False(garage.nextMapButton.isEnabled);
        Assert.True(Shown("LeftArrow"));
        Assert.False(Shown("RightArrow"));
        Assert0();
    }

    [Fact]
    public void MarketSurvivesASceneLoad()
    {
        GameObject market = TheManager.marketParent;
        Run("load MainGarage", "wait 0.1");
        Assert.False(market == null);
        Assert.Same(market, TheManager.marketParent);
        Assert.Same(market, Host.Find("Market"));
        Assert.Null(Host.Find("MenuController"));
    }
}
