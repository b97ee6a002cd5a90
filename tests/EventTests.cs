using System.Globalization;
using UnityEngine;
using Xunit;

public class EventTests : GameTest
{
    public EventTests() : base(() => PlayerPrefs.SetInt("Cash", 1000))
    {
    }

    static void StartEvent(string trigger)
    {
        Run("touch " + trigger, "ActivateAcceptBetParent", "AcceptBet", "wait 5");
    }

    static bool Enabled(string button)
    {
        return Host.Find(button).GetComponent<UIButton>().isEnabled;
    }

    static float Slider(string slider)
    {
        return Host.Find(slider).GetComponent<UISlider>().value;
    }

    static void AssertWon(string eventLevelKey)
    {
        Assert.False(Shown("gamePlayParent"));
        Run("wait 0.2");
        Assert.True(Shown("finishedParent"));
        Run("wait 8");
        Assert.Equal("500", Text("finishedCashLabel"));
        Assert.Equal(1700, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(1, PlayerPrefs.GetInt(eventLevelKey));
        Assert.True(Shown("continueButtonWidgetObject"));
    }

    [Fact]
    public void EventPanelCancelsAndBetNeedsCash()
    {
        Run("prefs Cash 99", "touch TimeTrialEvent");
        Assert.True(Shown("eventTriggerParent"));
        Assert.Equal("计 时 赛", Text("eventTitleLabel"));
        Run("CancelEventTrigger");
        Assert.False(Shown("eventTriggerParent"));

        Run("touch TimeTrialEvent", "ActivateAcceptBetParent");
        Assert.True(Shown("acceptBetParent"));
        Assert.Equal("100", Text("acceptLoseCashLabel"));
        Assert.False(Enabled("acceptButton"));
        Assert.True(Shown("rewardedVideoButtonBet"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(TheManager.rcc_controller.enabled);
        Run("wait 0.5", "DisableAcceptBetParent", "wait 0.5");
        Assert.False(Shown("eventTriggerParent"));
        Assert.True(Shown("gamePlayParent"));
        Assert.True(Shown("freeroamParent"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(TheManager.rcc_controller.enabled);

        Run("prefs Cash 100", "touch TimeTrialEvent", "ActivateAcceptBetParent");
        Assert.True(Enabled("acceptButton"));
        Assert.False(Shown("rewardedVideoButtonBet"));
        Run("AcceptBet");
        Assert.False(Shown("acceptBetParent"));
        Assert.True(TheManager.rcc_controller.enabled);
        Assert0();
    }

    [Fact]
    public void TimeTrialWithLapsWonPaysLevelsUpAndPromotes()
    {
        Run("prefs Diamond 1", "prefs Cup 45", "prefs CurrentEventLevel 1", "touch TimeTrialEvent", "ActivateAcceptBetParent", "AcceptBet", "wait 2");
        Assert.Equal("3", Text("starterWaitLabel"));
        Assert.False(TheManager.rcc_controller.canControl);
        Run("wait 3");
        Assert.Equal("GO!", Text("starterWaitLabel"));
        Assert.True(TheManager.rcc_controller.canControl);
        Assert.Equal(new Vector3(100, 0, 0), TheManager.carObject.transform.position);
        Assert.True(Shown("timeTrialDashboardParent"));
        Assert.False(Shown("freeroamParent"));
        Assert.Equal("2", Text("totalLapLabel"));
        Assert.Equal("3", Text("totalCheckpointLabel"));
        Assert.Equal("+5 秒", Text("extraTimeTimeLabel"));
        Assert.StartsWith("00:59:", Text("timeTrialTimerLabel"));

        Run("ExtraTime", "wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("Diamond"));
        Assert.Equal("EXTRA TIME:  +5 SECONDS!", Text("extraTimeLabel"));
        Assert.StartsWith("01:04:", Text("timeTrialTimerLabel"));

        Run("touch CheckpointCollider", "touch CheckpointCollider");
        Assert.Equal("2", Text("completedCheckpointLabel"));
        Assert.Equal(new Vector3(0, 0, 150), Host.Find("CheckpointCollider").transform.position);
        Run("touch CheckpointCollider");
        Assert.Equal("1", Text("currentLapLabel"));
        Assert.Equal(new Vector3(0, 0, 50), Host.Find("CheckpointCollider").transform.position);
        Run("touch CheckpointCollider", "touch CheckpointCollider", "touch CheckpointCollider");
        Assert.Equal("2", Text("currentLapLabel"));
        Assert.False(Shown("CheckpointCollider"));
        Run("wait 0.2");
        Assert.True(Shown("finishedParent"));

        Run("wait 5.2");
        int counted = int.Parse(Text("finishedCashLabel"), NumberStyles.AllowThousands);
        Assert.InRange(counted, 1, 499);
        Assert.Equal((1200 + counted).ToString("n0"), Text("cashLabel"));
        Run("wait 2");
        Assert.Equal("500", Text("finishedCashLabel"));
        Assert.Equal("1,700", Text("cashLabel"));
        Assert.Equal(1700, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(55, PlayerPrefs.GetInt("Cup"));
        Assert.Equal(1, PlayerPrefs.GetInt("TimeTrialLevel1"));

        Assert.True(Shown("nextLevelParent"));
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentEventLevel"));
        Run("NextLeague", "DisableNextLeagueParent");
        Assert.False(Shown("nextLevelParent"));

        Run("ContinueEvent", "wait 1");
        Assert.True(Shown("freeroamParent"));
        Assert.True(Shown("gamePlayParent"));
        Assert.False(Shown("finishedParent"));
        Assert.False(Shown("timeTrialDashboardParent"));
        Assert.Null(Host.Find("CheckpointCollider"));
        Assert.Null(Host.Find("TimerObject"));
        Assert.Equal(1f, Time.timeScale);

        StartEvent("TimeTrialEvent");
        Assert.Equal("+10 秒", Text("extraTimeTimeLabel"));
        Assert.Equal(new Vector3(0, 0, 50), Host.Find("CheckpointCollider").transform.position);
        Assert0();
    }

    [Fact]
    public void ParkourWonWithReturnAndNextCheckpoint()
    {
        Run("prefs Diamond 1", "prefs Cup 5", "prefs CurrentEventLevel 1");
        StartEvent("ParkourEvent");
        Assert.True(Shown("parkourDashboardParent"));
        Assert.True(Shown("returnParkourButton"));
        Assert.Equal("3", Text("parkourTotal"));

        Run("touch CheckpointCollider", "pos car 7 7 7", "ReturnParkour");
        Assert.Equal("1", Text("parkourCompleted"));
        Assert.Equal(new Vector3(0, 3, 50), TheManager.carObject.transform.position);

        Run("NextParkourCheckpoint");
        Assert.Equal(0, PlayerPrefs.GetInt("Diamond"));
        Assert.Equal("2", Text("parkourCompleted"));
        Assert.Equal(new Vector3(0, 3, 100), TheManager.carObject.transform.position);
        Assert.Equal(new Vector3(0, 0, 150), Host.Find("CheckpointCollider").transform.position);

        Run("touch CheckpointCollider");
        Assert.Equal("3", Text("parkourCompleted"));
        AssertWon("ParkourLevel1");
        Assert.False(Shown("nextLevelParent"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentEventLevel"));
        Run("ContinueEvent", "wait 1");
        Assert.False(Shown("parkourDashboardParent") || Shown("returnParkourButton"));
        Assert.True(Shown("restartCarButton"));
        Assert0();
    }

    [Fact]
    public void StreetShowWonOnPoints()
    {
        Run("prefs Diamond 1");
        StartEvent("StreetShowEvent");
        Assert.True(Shown("streetShowDashboardParent"));
        Assert.Equal("100", Text("streetShowRequiredPointsLabel"));
        Assert.Equal("+5 secs", Text("extraTimeSmashLabel"));

        Run("StreetShowPointUp 60");
        Assert.Equal("Smash:  +60", Text("smashPointLabel"));
        Assert.Equal("60", Text("streetShowCurrentPointsLabel"));
        Assert.Equal(0.6f, Slider("streetShowSlider"), 3);
        Run("wait 2.5");
        Assert.False(Shown("smashPointParent"));
        Run("StreetShowPointDown 20");
        Assert.True(Shown("smashPointParent"));
        Assert.Equal("Smash:  -20", Text("smashPointLabel"));
        Assert.Equal("40", Text("streetShowCurrentPointsLabel"));
        Assert.Equal(0.4f, Slider("streetShowSlider"), 3);
        Run("wait 2.5");
        Assert.False(Shown("smashPointParent"));

        Run("ExtraTimeSmash", "wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("Diamond"));
        Assert.StartsWith("00:59:", Text("streetShowTimerLabel"));

        Run("StreetShowPointUp 60");
        Assert.Equal("Smash:  +60", Text("smashPointLabel"));
        Assert.Equal(1f, Slider("streetShowSlider"));
        AssertWon("StreetShowLevel1");
        Assert0();
    }

    [Fact]
    public void DriftExtremeWonOnDoubledDriftPoints()
    {
        Run("prefs Diamond 1");
        StartEvent("DriftExtremeEvent");
        Assert.True(Shown("driftExtremeDashboardParent"));
        Assert.True(Shown("driftExtremeTimeParent"));
        Assert.Equal("50", Text("driftExtremeRequiredPointsLabel"));

        Run("DoubleDrift");
        Assert.Equal(0, PlayerPrefs.GetInt("Diamond"));
        Assert.True(Shown("doubleDriftParent"));
        Assert.False(Shown("doubleDriftButton"));

        Run("set RCC_CarControllerV3.driftingNow true", "pos car 0 0 0", "wait 0.1", "pos car 0 0 30", "wait 0.1");
        Assert.Equal("60 m", Text("scoreLabel"));
        Assert.False(Shown("finishedParent"));
        Run("set RCC_CarControllerV3.driftingNow false", "wait 0.5");
        Assert.Equal("60", Text("driftExtremeCurrentPointsLabel"));
        Assert.Equal(1f, Slider("driftExtremeSlider"));
        AssertWon("DriftExtremeLevel1");
        Assert0();
    }

    [Fact]
    public void DriftCheckpointModeWrongWayZeroesTheDriftAndTooFewPointsFail()
    {
        StartEvent("DriftCheckpointEvent");
        Assert.True(Shown("driftExtremeCheckpointParent"));
        Assert.False(Shown("driftExtremeTimeParent"));
        Assert.Null(Host.Find("TimerObject"));

        Run("set RCC_CarControllerV3.driftingNow true", "pos car 0 0 0", "wait 0.1", "pos car 0 0 -10", "wait 0.1", "pos car 0 0 -22", "wait 0.1");
        Assert.Equal("22 m", Text("scoreLabel"));
        Assert.False(Shown("wrongWayParent"));
        Run("pos car 0 0 -30", "wait 0.1");
        Assert.True(Shown("wrongWayParent"));
        string banked = Text("driftExtremeCurrentPointsLabel");
        Run("pos car 0 0 -60", "wait 0.1");
        Assert.Equal("0 m", Text("scoreLabel"));
        Assert.Equal(banked, Text("driftExtremeCurrentPointsLabel"));

        Run("pos car 0 0 10", "wait 0.1");
        Assert.False(Shown("wrongWayParent"));
        Run("pos car 0 0 20", "wait 0.1");
        Assert.Equal("10 m", Text("scoreLabel"));
        Run("touch DriftCheckpoint");
        Assert.Equal("1", Text("driftCurrentCheckpointLabel"));
        Run("touch DriftCheckpoint", "touch DriftCheckpoint", "wait 0.2");
        Assert.True(Shown("eventFailedParent"));
        Assert.Equal(900, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(0, PlayerPrefs.GetInt("DriftExtremeLevel2"));
        Assert0();
    }

    [Fact]
    public void LeavingDuringTheStartOrAParkourRestoresFreeRoam()
    {
        Run("prefs TimeTrialLevel1 10", "touch TimeTrialEvent", "ActivateAcceptBetParent", "AcceptBet", "wait 2");
        Assert0();
        Run("PauseGame", "LeaveEvent", "wait 5", "PlayGame", "wait 62");
        Assert.Null(Host.Find("TimerObject"));
        Assert.Equal(1000, PlayerPrefs.GetInt("Cash"));

        StartEvent("ParkourEvent");
        Assert.False(Shown("restartCarButton"));
        Run("PauseGame", "LeaveEvent", "wait 1");
        Assert.False(Shown("returnParkourButton"));
        Assert.True(Shown("restartCarButton"));
        Assert0();
    }

    [Fact]
    public void FailOnTimeCostsTheBetThenRetryAndLeave()
    {
        StartEvent("TimeTrialEvent");
        Run("wait 60");
        Assert.Equal("00:00:00", Text("timeTrialTimerLabel"));
        Assert.Equal(900, PlayerPrefs.GetInt("Cash"));
        Assert.True(Shown("eventFailedParent"));
        Assert.False(TheManager.rcc_controller.canControl);
        Run("wait 4");
        Assert.True(Shown("finalButtonsParent"));

        Run("RetryEvent");
        Assert.False(Shown("finishedParent"));
        Assert.False(Shown("eventFailedParent"));
        Assert.True(Shown("eventTriggerParent"));
        Assert.True(Shown("acceptBetParent"));
        Assert.Equal("900", Text("cashLabel"));
        Run("wait 0.5", "DisableAcceptBetParent", "wait 0.5");
        Assert.False(Shown("timeTrialDashboardParent"));
        Assert.True(Shown("freeroamParent"));
        Assert.Null(Host.Find("CheckpointCollider"));
        Assert.True(TheManager.rcc_controller.canControl);

        StartEvent("TimeTrialEvent");
        Run("wait 65", "LeaveEvent", "wait 1");
        Assert.Equal(800, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(0, PlayerPrefs.GetInt("TimeTrialLevel1"));
        Assert.False(Shown("finishedParent"));
        Assert.False(Shown("eventFailedParent"));
        Assert.False(Shown("timeTrialDashboardParent"));
        Assert.True(Shown("freeroamParent"));
        Assert.True(Shown("gamePlayParent"));
        Assert.Null(Host.Find("CheckpointCollider"));
        Assert.True(TheManager.rcc_controller.enabled);
        Assert0();
    }

    [Fact]
    public void MarketOpensClosesAndBoostsWithoutDiamondsOpenIt()
    {
        Run("wait 1", "OpenMarket", "wait 0.2");
        Transform background = Host.Find("ShopBackground").transform;
        Assert.True(Shown("Market"));
        Assert.True(Shown("ShopBackground"));
        Assert.Same(Menu.transform, background.parent);
        Assert.False(Shown("gamePlayParent"));
        Assert.False(Enabled("allGamePlayButtons0"));
        Assert.False(TheManager.carObject.GetComponent<AudioSource>().enabled);
        Assert.False(TheManager.rcc_controller.enabled);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("renderTexturePanel"));
        Assert.False(TheManager.mainGamePlayCam.enabled);

        Run("CloseMarketAsk");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Enabled("allGamePlayButtons0"));
        Assert.False(Shown("renderTexturePanel"));

        Run("CloseMarket");
        Assert.False(Shown("Market"));
        Assert.Same(Host.Find("Market").transform, background.parent);
        Assert.True(Shown("gamePlayParent"));
        Assert.True(TheManager.carObject.GetComponent<AudioSource>().enabled);
        Assert.True(TheManager.rcc_controller.enabled);

        Run("PauseGame", "OpenMarket");
        Assert.False(Shown("pauseParent"));
        Run("CloseMarket");
        Assert.True(Shown("pauseParent"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(TheManager.rcc_controller.enabled);
        Run("PlayGame", "touch TimeTrialEvent", "ActivateAcceptBetParent", "OpenMarket");
        Assert.False(Shown("eventTriggerParent"));
        Run("CloseMarket");
        Assert.True(Shown("eventTriggerParent"));
        Assert.False(TheManager.rcc_controller.enabled);
        Run("DisableAcceptBetParent");

        foreach (string boost in new[] { "ExtraTime", "ExtraTimeSmash", "DoubleDrift", "NextParkourCheckpoint" })
        {
            Run(boost);
            Assert.True(Shown("Market"), boost);
            Assert.Equal(0f, Time.timeScale);
            Run("CloseMarket");
            Assert.False(Shown("Market"));
        }
        Assert0();
    }
}
