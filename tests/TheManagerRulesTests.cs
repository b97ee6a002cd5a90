using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TheManagerRulesTests
{
    public TheManagerRulesTests()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("CurrentPlayerName", "P");
        TheManager.currentPlayerName = "P";
    }

    [Fact]
    public void LevelComesFromLevelPoints()
    {
        PlayerPrefs.SetInt("PLevelPoint", 1599);
        Assert.Equal(1, TheManager.currentLevel());
        Assert.Equal(1199, TheManager.LevelPointTowardsNextLevel());
        Assert.Equal(1200, TheManager.LevelPointDifference());
        PlayerPrefs.SetInt("PLevelPoint", 1600);
        Assert.Equal(2, TheManager.currentLevel());
        Assert.Equal(0, TheManager.LevelPointTowardsNextLevel());
    }

    [Fact]
    public void LeagueAndTablesAtTheirEdges()
    {
        Assert.Equal("UNRANKED", TheManager.currentLeague(4));
        Assert.Equal("NOVICE", TheManager.currentLeague(5));
        Assert.Equal("CHAMPION", TheManager.currentLeague(7899));
        Assert.Equal("LEGEND", TheManager.currentLeague(100000));

        PlayerPrefs.SetInt("PCup", 60);
        PlayerPrefs.SetInt("CurrentEventLevel", 2);
        Assert.Equal(10, TheManager.cupTowardsNextLeague());
        Assert.Equal(150, TheManager.cupDifference());
        Assert.Equal(11, TheManager.cupReward());
        Assert.Equal(200, TheManager.currentBonus());
        PlayerPrefs.SetInt("CurrentEventLevel", 10);
        Assert.Equal(0, TheManager.cupDifference());
        Assert.Equal(300, TheManager.cupReward());
        Assert.Equal(3000, TheManager.currentBonus());
        PlayerPrefs.SetInt("CurrentEventLevel", 11);
        Assert.Equal(0, TheManager.cupReward());
        Assert.Equal(0, TheManager.currentBonus());

        Assert.Equal(200, TheManager.bonusSPForLeague(0));
        Assert.Equal(500, TheManager.bonusSPForLeague(11));
        Assert.Equal(200000, TheManager.bonusCashForLeaguePromotion(10));
        Assert.Equal(500, TheManager.bonusCashForLeaguePromotion(11));
    }

    [Fact]
    public void BetAndHeatFollowTheLeague()
    {
        PlayerPrefs.SetInt("CurrentEventLevel", 3);
        Assert.Equal(500, TheManager.desiredCashBet());
        Assert.Equal(0, TheManager.currentChallengeHeat(499));
        Assert.Equal(1, TheManager.currentChallengeHeat(500));
        Assert.Equal(5, TheManager.currentChallengeHeat(2999));
        Assert.Equal(6, TheManager.currentChallengeHeat(100000));
        PlayerPrefs.SetInt("CurrentEventLevel", 12);
        Assert.Equal(100, TheManager.desiredCashBet());
    }

    [Fact]
    public void RimSizeForKnownAndUnknownSizes()
    {
        Assert.Equal(1.21f, TheManager.CurrentRimSize("010"));
        Assert.Equal(0.75f, TheManager.CurrentRimSize("070"));
        Assert.Equal(1f, TheManager.CurrentRimSize("080"));
        Assert.Equal(1f, TheManager.CurrentRimSize(null));
    }

    [Fact]
    public void DrivelineFromTransmissionLevel()
    {
        TheManager.currentTransmissionLevel = 1;
        Assert.Equal("FWD", TheManager.defaultDrivelineTransmission());
        TheManager.currentTransmissionLevel = 2;
        Assert.Equal("RWD", TheManager.defaultDrivelineTransmission());
        TheManager.currentTransmissionLevel = 9;
        Assert.Equal("RWD", TheManager.defaultDrivelineTransmission());
        TheManager.currentTransmissionLevel = 10;
        Assert.Equal("AWD", TheManager.defaultDrivelineTransmission());
    }

    [Fact]
    public void GameHourWrapsAtMidnight()
    {
        TheManager.theGameHour = 23.5f;
        TheManager.UpdateGameHour(30);
        Assert.Equal(0f, TheManager.theGameHour);
        TheManager.UpdateGameHour(90);
        Assert.Equal(1.5f, TheManager.theGameHour);
    }

    [Fact]
    public void LevelPointsUseTheCarsMultiplier()
    {
        TheManager.currentCarID = "Starter";
        PlayerPrefs.SetFloat("StarterCurrentCarPointMultiplier", 2);
        PlayerPrefs.SetFloat("StarterCurrentCarAttraction", 50);
        PlayerPrefs.SetInt("PLevelPoint", 5);
        TheManager.AddLevelPoints(10);
        Assert.Equal(35, TheManager.currentLevelPoint());
    }
}
