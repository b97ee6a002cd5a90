using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class GameplayTests : GameTest
{
    public GameplayTests()
    {
        Run("wait 0.2");
    }

    static void Drift(int toZ)
    {
        Run("set RCC_CarControllerV3.driftingNow true", "wait 0.1", "pos car 0 0 " + toZ, "wait 0.1");
    }

    const string StopDrift = "set RCC_CarControllerV3.driftingNow false";

    // A named player keeps cash and diamonds under keys that start with the name.
    static void PlayAs(string player)
    {
        PlayerPrefs.SetString("CurrentPlayerName", player);
        TheManager.currentPlayerName = player;
    }

    [Fact]
    public void DriftIsRatedCountedAndPaysTheBonusZone()
    {
        PlayAs("P");
        Drift(30);
        Assert.True(Shown("scorePopupParent"));
        Assert.Equal("很 好 的 漂 移 !", Text("scoreTypeLabel"));
        Assert.True(Shown("cashBonusParent"));
        Run("pos car 0 0 130", "wait 0.1");
        Assert.Equal("漂 亮 的 漂 移 !", Text("scoreTypeLabel"));
        Assert.Equal("130 m", Text("scoreLabel"));
        Assert.Equal("100", Text("bonusCashLabel"));
        Run(StopDrift, "wait 1.2", "PauseGame");
        Assert0();
        Assert.Equal(100, PlayerPrefs.GetInt("PCash"));
        Assert.Equal("100", Text("cashLabel"));
        Assert.False(Shown("cashBonusParent"));
        Assert.Equal("0.13", Text("pauseDriftLabel"));
    }

    [Fact]
    public void CollisionLosesTheDriftAndItsBonus()
    {
        Drift(30);
        Assert.True(Shown("cashBonusParent"));
        Run("CollidedCar");
        Assert.Equal("LOST!", Text("scoreTypeLabel"));
        Run(StopDrift, "wait 1.2", "PauseGame");
        Assert0();
        Assert.False(Shown("scorePopupParent"));
        Assert.Equal(0f, TheManager.rcc_controller.NoS);
        Assert.Equal("0.00", Text("pauseDriftLabel"));
        Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void JumpIsRatedAndCounted()
    {
        Run("ground on", "ground off", "pos car 0 0 60", "wait 0.1");
        Assert.True(Shown("scorePopupParent"));
        Assert.Equal("厉 害 !", Text("scoreTypeLabel"));
        Assert.Equal("60 m", Text("scoreLabel"));
        Run("ground on", "wait 1.2", "PauseGame");
        Assert0();
        Assert.Equal(180, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("0.06", Text("pauseJumpLabel"));
    }

    [Fact]
    public void FinishedScoreFillsTheNosTank()
    {
        Run("set RCC_CarControllerV3.NoS 90");
        Drift(30);
        Run(StopDrift, "wait 0.2");
        Assert.Equal(100f, TheManager.rcc_controller.NoS);
        Assert.Equal("+10", Text("extraNosLabel"));
        Assert.True(Shown("extraNosLabel"));
        Run("DisableExtraNosLabel");
        Assert.False(Shown("extraNosLabel"));
    }

    [Fact]
    public void PauseShowsStatsInUnitAndFreezesUntilPlay()
    {
        Run("pos car 0 0 1000", "wait 1", "UseMile", "PauseGame", "wait 0.1");
        var blur = TheManager.mainGamePlayCam.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
        Assert.Equal("0.62", Text("pauseDriveLabel"));
        Assert.True(Shown("pauseParent"));
        Assert.False(Shown("gamePlayParent"));
        Assert.True(blur.enabled);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("renderTexturePanel"));
        Assert.False(TheManager.mainGamePlayCam.enabled);

        Run("OpenPauseSettings");
        Assert.True(Shown("pauseSettingsParent"));
        Assert.False(Shown("pauseGeneralParent"));
        Run("OpenPauseGeneral");
        Assert.True(Shown("pauseGeneralParent"));
        Assert.False(Shown("pauseSettingsParent"));

        Run("PlayGame", "wait 0.1");
        Assert0();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("pauseParent"));
        Assert.True(Shown("gamePlayParent"));
        Assert.False(blur.enabled);
        Assert.False(Shown("renderTexturePanel"));
        Assert.True(TheManager.mainGamePlayCam.enabled);
    }

    [Fact]
    public void UnitsSwitchLabelsAndAreSaved()
    {
        Run("UseMile");
        Assert.Equal("MI", Text("KMLabels0"));
        Assert.Equal("MPH", Text("KMHLabels2"));
        Assert.Equal("Mile", PlayerPrefs.GetString("DistanceUnit"));
        Run("UseKM");
        Assert.Equal("KM", Text("KMLabels0"));
        Assert.Equal("KPH", Text("KMHLabels2"));
        Assert.Equal("KM", PlayerPrefs.GetString("DistanceUnit"));
    }

    [Fact]
    public void EachControllerTypeShowsItsControlAndIsSaved()
    {
        string[] parents = { "arrowsControllerParent", "steeringControllerParent", "tiltControllerParent" };
        string[] methods = { "ActivateArrowsController", "ActivateSteeringController", "ActivateTiltController" };
        UIButton[] buttons = { Menu.arrowsActivateButton, Menu.steeringactivateButton, Menu.tiltActivateButton };
        foreach (int type in new[] { 2, 1, 0 })
        {
            Run(methods[type]);
            Assert.Equal(type, PlayerPrefs.GetInt("CurrentControllerType"));
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(i == type, Shown(parents[i]));
                Assert.Equal(i == type ? Color.green : Color.white, buttons[i].defaultColor);
            }
        }
    }

    [Fact]
    public void SettingsSlidersSaveAndSetTheControls()
    {
        Menu.arrowSensitivitySlider.value = 1;
        Menu.steeringWheelSensitivitySlider.value = 1;
        Menu.tiltSensitivitySlider.value = 1;
        Menu.guiSizeSlider.value = 1.6f;
        Menu.audioVolumeSlider.value = 0.3f;
        Menu.cameraViewDistanceSlider.value = 1;
        Run("SetArrowSensitivity", "SetSteeringWheelSensitivity", "SetTiltSensitivity", "SetGuiSizeValue", "SetAudioVolume", "SetCameraViewDistance");
        Assert0();
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("ArrowSensitivity"));
        Assert.Equal(3.5f, ArrowsControlButton.sensitivity, 3);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("SteeringWheelSensitivity"));
        Assert.Equal(300 / 1.75f, Menu.steeringWheelController.maxAngle, 3);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("TiltSensitivity"));
        Assert.Equal(1.55f, AccelerometerInputSetter.sensitivity, 3);
        Assert.Equal(1f, PlayerPrefs.GetFloat("GuiSizeMultiplier"), 3);
        Assert.Equal(1.14f, Host.Find("guiScalePivots1").transform.localScale.x, 3);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("AudioVolume"));
        Assert.Equal(0.3f, Menu.musicAudioSource.volume);
        Assert.Equal(1.37f, PlayerPrefs.GetFloat("CarViewDistanceMultiplier"), 3);

        Menu.arrowSensitivitySlider.value = 0;
        Run("PauseGame", "PlayGame");
        Assert.Equal(1f, Menu.arrowSensitivitySlider.value);
        Assert.Equal(0.3f, Menu.audioVolumeSlider.value);
        Assert.Equal(1f, Menu.cameraViewDistanceSlider.value, 3);
        Assert.Equal(1.75f * 6, TheManager.rcc_camera.TPSDistance, 3);
    }

    [Fact]
    public void GearShiftingTypeAndGearButtons()
    {
        Run("ManualShiftingButton");
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentGearShiftingType"));
        Assert.False(RCC_Settings.instance.useAutomaticGear);
        Assert.True(Shown("manualGearShiftingParent"));
        Run("GearUp", "wait 1");
        Assert.Equal("2", Text("gearLabel"));
        Run("AutomaticShiftingButton");
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentGearShiftingType"));
        Assert.True(RCC_Settings.instance.useAutomaticGear);
        Assert.False(Shown("manualGearShiftingParent"));
    }

    [Fact]
    public void CarSwitchesToggleTheCarAndTheirIcons()
    {
        TheManager.driftExtremeMode = TheManager.driftMode = false;
        Run("HeadLightsButton");
        Assert.True(TheManager.headLightsParent.activeSelf);
        Assert.True(TheManager.headLensFlares.activeSelf);
        Assert.True(Shown("headlightsOnObject"));
        Run("AbsButton", "EspButton", "DriftGripButton");
        Assert.True(TheManager.rcc_controller.ABS);
        Assert.True(TheManager.rcc_controller.ESP && TheManager.rcc_controller.TCS);
        Assert.True(TheManager.driftExtremeMode && TheManager.driftMode);
        Assert.True(Shown("absOnObject") && Shown("espOnObject") && Shown("driftOnObject"));
        Assert.False(Shown("absOffObject") || Shown("espOffObject") || Shown("gripOnObject"));

        Run("HeadLightsButton", "AbsButton", "EspButton", "DriftGripButton");
        Assert.False(TheManager.headLightsParent.activeSelf);
        Assert.False(TheManager.rcc_controller.ABS || TheManager.rcc_controller.ESP || TheManager.driftExtremeMode || TheManager.driftMode);
        Assert.True(Shown("headlightsOffObject") && Shown("absOffObject") && Shown("espOffObject") && Shown("gripOnObject"));
    }

    [Fact]
    public void PickupsPayAndShowTheirPanels()
    {
        PlayerPrefs.SetFloat("StarterCurrentCarPointMultiplier", 1);
        PlayAs("P");
        Run("GeneralCash 250", "DiamondCollect d1", "GeneralItem CollectibleMap m1");
        Assert.Equal(250, PlayerPrefs.GetInt("PCash"));
        Assert.Equal("250", Text("generalCashLabel"));
        Assert.Equal(1, PlayerPrefs.GetInt("PDiamond"));
        Assert.Equal(1, PlayerPrefs.GetInt("PDiamondCollectedd1"));
        Assert.Equal(110, TheManager.currentLevelPoint());
        Assert.Equal(1, PlayerPrefs.GetInt("PCollectibleMapm1"));
        Assert.True(Shown("generalCashParent") && Shown("diamondCollectParent") && Shown("mapCollectedParent"));
        Run("DisableGeneralCash", "DisableDiamond", "DisableMapCollected");
        Assert.False(Shown("generalCashParent") || Shown("diamondCollectParent") || Shown("mapCollectedParent"));
        Run("PauseGame");
        Assert.Equal("250", Text("cashLabel"));
        Assert.Equal("1", Text("diamondLabel"));
        Run("PlayGame", "wait 0.1");
        Run("GeneralItem Key k2");
        Assert.Equal(1, PlayerPrefs.GetInt("PKeyk2"));
        Assert.False(Shown("mapCollectedParent"));

        new GameObject("DoubleScore");
        Drift(30);
        Run("DoubleScoreTrigger DoubleScore", "wait 0.1");
        Assert.Equal("60 m", Text("scoreLabel"));
        Assert.False(Shown("DoubleScore"));
        Assert.True(Shown("doubleScoreEffect"));
        Run("DisableEffects");
        Assert.False(Shown("doubleScoreEffect"));
        Assert0();
    }

    [Fact]
    public void DamageAndItsRepairs()
    {
        new GameObject("TirePickup");
        new GameObject("RepairPickup");
        Run("CrashedCar 3");
        Assert.Contains(Menu.effectAudioSource.lastOneShot, Menu.crashHumanClips);

        Run("BurnedTires");
        Assert.True(TheManager.burnedTires);
        Assert.False(TheManager.tires[2].activeSelf || TheManager.tires[3].activeSelf);
        Assert.Equal(0.5f, TheManager.rcc_controller.RearLeftWheelCollider.wheelCollider.forwardFriction.stiffness);
        Run("TireTrigger TirePickup");
        Assert.False(TheManager.burnedTires);
        Assert.True(TheManager.tires[2].activeSelf && TheManager.tires[3].activeSelf);
        Assert.Equal(1f, TheManager.rcc_controller.RearRightWheelCollider.wheelCollider.forwardFriction.stiffness);
        Assert.False(Shown("TirePickup"));
        Assert.True(Shown("tireCollectedEffect"));

        Run("CrashedCarFinished");
        Assert.True(Shown("EngineCrashedSmoke"));
        Assert.Same(TheManager.carObject.transform, Host.Find("EngineCrashedSmoke").transform.parent);
        Run("RepairCarTrigger RepairPickup");
        Assert.False(Shown("EngineCrashedSmoke"));
        Assert.False(Shown("RepairPickup"));
        Assert.True(Shown("repairedEffect"));
        Run("RepairCar");
        Assert.True(TheManager.rcc_controller.repairNow);
        Run("DisableEffects");
        Assert.False(Shown("repairedEffect") || Shown("tireCollectedEffect"));
        Assert0();
    }

    [Fact]
    public void WorldAreasSwitchTheirConnectionsAndView()
    {
        GamePlayManager gpm = Menu.gpm;
        float far = TheManager.mainGamePlayCam.farClipPlane;
        float range = TheManager.headLight.range;
        void Connections(bool cityOffroad, bool cityAirport, bool portCity, bool airportOffroad)
        {
            Assert.Equal(new[] { cityOffroad, cityAirport, portCity, airportOffroad }, new[] { gpm.cityOffroadConnection.activeSelf,
                gpm.cityAirportConnection.activeSelf, gpm.portCityConnection.activeSelf, gpm.airportOffroadConnection.activeSelf });
        }

        Run("EnableOffroad");
        Assert.True(gpm.offroadParent.activeSelf);
        Connections(true, false, false, true);
        Run("DisableAirport");
        Assert.False(gpm.airportParent.activeSelf);
        Connections(true, false, true, true);
        Run("DisablePort");
        Assert.False(gpm.portParent.activeSelf);
        Connections(true, true, true, true);
        Run("DisableCity");
        Assert.False(gpm.cityParent.activeSelf || gpm.cityDetailsParent.activeSelf);
        Connections(true, false, false, true);
        Assert.Equal(far * 2.2f, TheManager.mainGamePlayCam.farClipPlane, 3);
        Assert.Equal(150f, TheManager.headLight.range);

        Run("EnableCity");
        Assert.True(gpm.cityParent.activeSelf && gpm.cityDetailsParent.activeSelf);
        Assert.Equal(far, TheManager.mainGamePlayCam.farClipPlane);
        Assert.Equal(range, TheManager.headLight.range);
        Run("DisableOffroad");
        Assert.False(gpm.offroadParent.activeSelf);
        Connections(true, true, true, false);
        Run("EnableAirport", "EnablePort");
        Assert.True(gpm.airportParent.activeSelf && gpm.portParent.activeSelf);
        Connections(false, true, false, true);
        Run("DisableCity");
        Connections(false, true, false, true);
        Assert.Equal(far * 3, TheManager.mainGamePlayCam.farClipPlane, 3);

        Run("AudioReverbZoneEnter");
        Assert.True(Shown("audioReverbZone"));
        Run("AudioReverbZoneExit");
        Assert.False(Shown("audioReverbZone"));
        Assert0();
    }

    [Fact]
    public void MessagesAndInfoPanels()
    {
        Run("OpenMessage Welcome to the city", "LockedMapInfo PORT");
        Assert.Equal("Welcome to the city", Text("messageLabel"));
        Assert.True(Shown("messageParent"));
        Assert.Equal("PORT", Text("lockedMapTitle"));
        Assert.Contains("New maps are coming soon", Text("lockedMapInfo"));
        Assert.True(Shown("lockedMapParent"));
        Menu.LockedMapInfo("BUY A CAR");
        Assert.Contains("buy a car", Text("lockedMapInfo"));
        Run("DisableMessage", "DisableLockedMapInfo");
        Assert.False(Shown("messageParent") || Shown("lockedMapParent"));
        Run("OpenMessageYield 1 Later", "wait 0.9");
        Assert.False(Shown("messageParent"));
        Run("wait 0.3");
        Assert.Equal("Later", Text("messageLabel"));

        Run("UseMile", "EventInfo SpeedCamera");
        Assert.Equal("高速摄影机", Text("fastEventNameLabel"));
        Assert.Equal("63 MPH", Text("fastEventPurposeLabel"));
        Assert.Equal("300", Text("fastEventCashLabel"));
        Assert.True(Shown("fastEventInfoParent"));

        Run("InstantiateNavArrow SpeedCamera Starter_Car", "pos car 300 100 0", "wait 0.1");
        Transform arrow = Host.Get<NavArrow>().transform;
        Vector3 toCamera = new Vector3(-300, -100, 300);
        Assert.Equal(new Vector3(300, 100, 0), arrow.position);
        Assert.True(Vector3.Distance(arrow.rotation * new Vector3(0, 0, 1), toCamera * (1 / Vector3.Distance(toCamera, Vector3.zero))) < 0.001f);
        Assert0();
    }

    [Fact]
    public void ShopTriggerOpensTheShopThroughSceneLoader()
    {
        Run("ShopTrigger CarShop true");
        Assert.True(Shown("shopEnterParent"));
        Assert.Equal("汽 车 商 店", Text("shopEnterTitle"));
        Run("ShopTrigger TuningShop true");
        Assert.Equal("调 谐 车 间", Text("shopEnterTitle"));
        Run("ShopTrigger TuningShop false");
        Assert.False(Shown("shopEnterParent"));
        Menu.shopEnterButtonOpener.OnClick();
        Assert.Equal("SceneLoader", SceneManager.GetActiveScene().name);
        Run("wait 0.1");
        Assert.Equal("TuningShop", SceneManager.GetActiveScene().name);
        Assert0();
    }

    [Fact]
    public void SpeedCameraCapturesOnlyFastEnough()
    {
        PlayerPrefs.SetFloat("StarterCurrentCarPointMultiplier", 1);
        Run("set RCC_CarControllerV3.speed 20", "touch SpeedCamera");
        Assert.False(Shown("tooSlowParent"));
        Run("set RCC_CarControllerV3.speed 50", "touch SpeedCamera");
        Assert.True(Shown("tooSlowParent"));
        Assert.Equal("100", Text("tooSlowRequiredSpeedLabel"));
        Assert.Equal("50", Text("tooSlowCapturedSpeedLabel"));
        Assert.Equal(0, PlayerPrefs.GetInt("Cash"));

        Run("set RCC_CarControllerV3.speed 120", "touch SpeedCamera", "wait 0.1");
        Assert0();
        Assert.True(Shown("speedCapturedParent"));
        Assert.False(Shown("gamePlayParent"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("300", Text("speedCamCapturedCashLabel"));
        Assert.Equal("120", Text("speedCapturedSpeedLabel"));
        Assert.Equal(300, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(5, PlayerPrefs.GetInt("Cup"));
        Assert.Equal(80, TheManager.currentLevelPoint());
        Assert.Equal(1, PlayerPrefs.GetInt("TotalWin"));
        Assert.Equal(1, PlayerPrefs.GetInt("SpeedCameraLevel1"));
        SpeedCameraKeeper next = Assert.Single(Menu.gpm.eventsParent.GetComponentsInChildren<SpeedCameraKeeper>());
        Assert.Equal("1(Clone)", next.name);
    }

    [Fact]
    public void RewardedVideoPaysOnlyWhenFinished()
    {
        RewardedAdTimer.value = 1;
        TheManager.rewardedGameplayWatched = false;
        Run("ShowRewardedVideoUnity");
        Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
        Assert.False(Shown("rewardAdSuccessParent"));
        Assert.False(TheManager.rewardedGameplayWatched);

        Advertisement.nextResult = ShowResult.Finished;
        Run("ShowRewardedVideoUnity");
        Assert.Equal(1000, PlayerPrefs.GetInt("Cash"));
        Assert.True(Shown("rewardAdSuccessParent"));
        Assert.True(TheManager.rewardedGameplayWatched);

        Advertisement.nextResult = ShowResult.Finished;
        Run("PauseGame", "ShowRewardedVideoUnity");
        Assert.Equal(2000, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(2000.ToString("n0"), Text("cashLabel"));
        Assert.False(Menu.rewardedVideoButton.isEnabled);
        Advertisement.nextResult = ShowResult.Finished;
        Run("ShowRewardedVideoUnity");
        Assert.Equal(2000, PlayerPrefs.GetInt("Cash"));
        Assert0();
        TheManager.rewardedGameplayWatched = false;
        RewardedAdTimer.value = 1;
    }

    [Fact]
    public void SceneButtonsLoadThroughSceneLoader()
    {
        MenuController first = Menu;
        var seen = new List<string>();
        Run("RestartGameButton");
        Assert.True(Shown("sceneLoadFade"));
        for (int frame = 0; frame < 15; frame++)
        {
            Run("wait 0.03");
            seen.Add(SceneManager.GetActiveScene().name);
        }
        Assert.Contains("SceneLoader", seen);
        Assert.Equal("FreeRoam", seen[^1]);
        Assert.NotSame(first, Menu);

        Run("BackToGarageButton", "wait 0.5");
        Assert.Equal("MainGarage", SceneManager.GetActiveScene().name);
        Assert.Equal("MainGarage", SceneLoaderManager.sceneNameToLoad);
        Assert0();
    }

    [Fact]
    public void RestartZoneMovesTheCarAfterASecond()
    {
        Run("pos SpeedCamera 10 2 300", "RestartZone SpeedCamera", "wait 0.5");
        Assert.True(Shown("faderpanel"));
        Assert.False(TheManager.rcc_controller.engineRunning);
        Assert.Equal(Vector3.zero, TheManager.carObject.transform.position);
        Run("wait 0.6");
        Assert.Equal(new Vector3(10, 5, 300), TheManager.carObject.transform.position);
        Assert.True(TheManager.rcc_controller.engineRunning);

        Run("DestroyFader", "wait 0.1");
        Assert.False(Shown("faderpanel"));
        Assert.True(Menu.faderstart == null);
        Assert0();
    }

    [Fact]
    public void SaveGameKeepsBestScoresAndDriftTotals()
    {
        PlayerPrefs.SetInt("CarStarterBestScore", 500);
        Drift(130);
        Run(StopDrift, "wait 0.1", "SaveGame");
        Assert0();
        Assert.Equal(130, PlayerPrefs.GetInt("Map" + TheManager.currentMapID + "BestScore"));
        Assert.Equal(500, PlayerPrefs.GetInt("CarStarterBestScore"));
        Assert.Equal(0.13f, PlayerPrefs.GetFloat("Map" + TheManager.currentMapID + "TotalDrift"), 3);
        Assert.Equal(0.13f, PlayerPrefs.GetFloat("CarStarterTotalDrift"), 3);
    }

    [Fact]
    public void OpenUltimateDrivingOpensTheStorePage()
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Run("OpenUltimateDriving");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.drivinggame", output.ToString());
    }
}
