/*
 * Coroutines that start and end the timed events run from the menu controller: the street show,
 * the drift extreme, a shared 3-2-1-GO countdown, the two ways back to free roam, and a delayed
 * gravity sound. A start routine hides the free-roam UI and loads the event prefab from Resources
 * using the event type, the stored level and the event number. It places the car at a checkpoint
 * or the event object, then runs CountDownChallenge while car control is off, and turns control
 * back on when the countdown ends. The continue routines undo this, destroy the objects each event
 * type created, unload unused assets and, after every third finished event, may show an ad. The
 * routines share eventProperties, timerObject, checkpointCollider, countdownCo and the event
 * parents through the class's fields.
 */
using System;
using System.Collections;
using AppAdvisory.Ads;
using UnityEngine;
using UnityEngine.Advertisements;

public partial class MenuController : MonoBehaviour
{
    /// <summary>
    /// Sets up a street show run: resets the smash points, places the car at the prefab's first
    /// checkpoint, counts down, then starts the shared timer object with the event's time.
    /// </summary>
    private IEnumerator StartStreetShowMode()
    {
        // The wait uses real time, so it still ends when Time.timeScale is 0; the scale is set
        // back to 1 a few lines below.
        yield return new WaitForSecondsRealtime(1f);

        StartCoroutine(KeepCarSamePlace());

        if (TheManager.trafficMode)
        {
            gpm.trafficSpawnerObject.GetComponent<TSTrafficSpawner>().TrafficCarsParent.gameObject
                    .SetActive(false);
        }
        gamePlayParent.GetComponent<UIPanel>().alpha = 1f;
        topBarParent.SetActive(false);
        DisableBlur();
        Time.timeScale = 1f;
        EnableCarSounds(true);
        gpm.detailAreasParent.SetActive(false);

        // The bonus shown is five seconds per eventLevelNoZero, e.g. a value of 2 shows "+10
        // secs".
        extraTimeSmashLabel.text = "+" + eventLevelNoZero * 5f + " secs";

        streetShowFinishParent.SetActive(false);
        currentTimerLabel = streetShowTimerLabel;
        smashPoints = 0;
        tempSmashPoints = 0;
        streetShowCurrentPointsLabel.text = "0";

        // "n0" adds group separators and drops decimals, e.g. 12500 shows as "12,500" under an
        // English culture.
        streetShowRequiredPointsLabel.text =
                string.Empty + eventProperties.requiredPointsToComplete.ToString("n0");
        requiredPointsToComplete = eventProperties.requiredPointsToComplete;

        smashPointParent.SetActive(false);
        TheManager.currentEventParent.SetActive(false);

        streetShowDashboardParent.SetActive(true);
        freeroamParent.SetActive(false);
        TheManager.RefillNOSTank();
        pauseChallangeParent.SetActive(true);
        pauseFreeroamParent.SetActive(false);
        eventTriggerParent.SetActive(false);
        streetShowSlider.value = 0;

        // The key is the event type, "Level" and the event number joined together, e.g. type
        // StreetShow and event 4 give "StreetShowLevel4". Unity's GetInt returns 0 when the key is
        // missing, so an unplayed event loads from folder 0.
        int streetShowLevel = PlayerPrefs.GetInt(eventProperties.eventType + "Level" +
                                                 eventProperties.eventNo);
        // Any street show prefab left from an earlier run is destroyed before a new one is made,
        // so two never stay in the scene together.
        if (streetShowParent != null)
        {
            Destroy(streetShowParent);
        }
        Resources.UnloadUnusedAssets();
        GC.Collect();
        // The path is built from the level and the event number, e.g. level 1 and event 4 load
        // "Events/1/StreetShows/4_StreetShow". The prefab must carry a CheckPointKeeper with at
        // least one checkpoint, because the car is placed at checkpoints[0].
        streetShowParent = Instantiate<GameObject>(
                Resources.Load<GameObject>("Events/" + streetShowLevel + "/StreetShows/" +
                                           eventProperties.eventNo
                                           + "_StreetShow"));
        // Shadows are set by hand on the new prefab: its renderers receive shadows but cast none.
        MeshShadowEditor meshShadowEditor = streetShowParent.AddComponent<MeshShadowEditor>();
        meshShadowEditor.callManually = true;
        meshShadowEditor.editReceivingShadows = true;
        meshShadowEditor.editCastingShadows = true;
        meshShadowEditor.receiveShadows = true;
        meshShadowEditor.castShadows = false;
        meshShadowEditor.EditRenderers();

        TheManager.carObject.transform.position =
                streetShowParent.GetComponent<CheckPointKeeper>().checkpoints[0].transform
                        .position;
        TheManager.carObject.transform.rotation =
                streetShowParent.GetComponent<CheckPointKeeper>().checkpoints[0].transform
                        .rotation;
        // The car is stopped so it does not keep its free-roam speed after being moved to the
        // start.
        TheManager.carObject.GetComponent<Rigidbody>().velocity = Vector3.zero;

        gamePlayParent.SetActive(true);
        TheManager.rcc_camera.gameObject.transform.rotation = eventProperties.gameObject.transform
                .rotation;
        starterWaitParent.SetActive(true);
        ResetCarInputs();
        // Control stays off here; CountDownChallenge keeps it off and turns it on again at GO.
        TheManager.rcc_controller.canControl = false;

        float time = eventProperties.time;
        // The label reads minutes:seconds:hundredths, e.g. time 75.5 gives floor(1.258)=01,
        // floor(15.5)=15 and 7550 % 100 = 50, so it shows "01:15:50".
        currentTimerLabel.text = string.Empty + Mathf.Floor(time / 60f).ToString("00") +
                                 ":" + Mathf.Floor(time % 60f).ToString("00") + ":" + (time * 100 %
                                                                                      100)
                                 .ToString("00");

        // countdownCo holds the countdown so other code can stop it. The countdown takes 0.5 + 3 ×
        // 1 = 3.5 seconds to reach GO, which is the same as the wait on the next line, so the
        // boost button and the timer appear when the car is freed.
        countdownCo = StartCoroutine(CountDownChallenge());
        yield return new WaitForSeconds(3.5f);
        extraTimeSmashButton.gameObject.SetActive(true);

        extraTimeSmashDiamondLabel.text = string.Empty + eventBoostDiamond();

        if (timerObject == null)
        {
            // The timer object is loaded only once and reused in later events; it gets the event
            // time and a link back to this controller.
            timerObject = Instantiate<GameObject>(Resources.Load<GameObject>("TimerObject"));
        }
        timerClass = timerObject.GetComponent<TimerObject>();
        timerClass.time = eventProperties.time;
        timerClass.mc = this;

        TheManager.rcc_controller.canControl = true;
        TheManager.rcc_controller.handbrakeInput = 0f;
        gasButton.Pressed();
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Sets up a drift extreme run in one of two forms chosen by
    /// eventProperties.driftCheckpointMode. Timed mode starts at the prefab's first checkpoint with
    /// a timer. Checkpoint mode starts at the event object and moves a single checkpoint collider
    /// through the prefab's checkpoints.
    /// </summary>
    private IEnumerator StartDriftExtremeMode()
    {
        yield return new WaitForSecondsRealtime(1f);
        // driftEventMode is set at once, before the one-second wait has passed and before any
        // other setup.
        driftEventMode = true;
        StartCoroutine(KeepCarSamePlace());
        if (TheManager.trafficMode)
        {
            gpm.trafficSpawnerObject.GetComponent<TSTrafficSpawner>().TrafficCarsParent.gameObject
                    .SetActive(false);
        }
        gamePlayParent.GetComponent<UIPanel>().alpha = 1f;
        DisableBlur();
        topBarParent.SetActive(false);
        Time.timeScale = 1f;
        EnableCarSounds(true);
        gpm.detailAreasParent.SetActive(false);

        currentDriftPoints = 0f;
        currentTimerLabel = driftExtremeTimerLabel;

        driftExtremeCurrentPointsLabel.text = "0";
        driftExtremeRequiredPointsLabel.text =
                string.Empty + eventProperties.requiredPointsToComplete.ToString("n0");
        requiredPointsToComplete = eventProperties.requiredPointsToComplete;

        TheManager.currentEventParent.SetActive(false);
        // The closest distance is reset to a large value so the new run does not start with a
        // value left from an earlier one.
        closestDistance = 1000000f;
        driftExtremeDashboardParent.SetActive(true);
        freeroamParent.SetActive(false);
        TheManager.RefillNOSTank();
        pauseChallangeParent.SetActive(true);
        pauseFreeroamParent.SetActive(false);
        eventTriggerParent.SetActive(false);
        driftExtremeSlider.value = 0;
        wrongWay = false;
        int driftExtremeLevel =
                PlayerPrefs.GetInt(eventProperties.eventType + "Level" + eventProperties.eventNo);
        if (driftExtremeParent != null)
        {
            Destroy(driftExtremeParent);
        }
        Resources.UnloadUnusedAssets();
        GC.Collect();
        driftExtremeParent = Instantiate<GameObject>(
                Resources.Load<GameObject>("Events/" + driftExtremeLevel + "/DriftExtremes/" +
                                           eventProperties.eventNo
                                           + "_DriftExtreme"));
        // Timed mode: the car goes to checkpoints[0], the time panel is shown in place of the
        // checkpoint panel, and the label shows the start time in the same
        // minutes:seconds:hundredths form as the street show.
        if (!eventProperties.driftCheckpointMode)
        {
            TheManager.carObject.transform.position =
                    driftExtremeParent.GetComponent<CheckPointKeeper>().checkpoints[0].transform
                            .position;
            TheManager.carObject.transform.rotation =
                    driftExtremeParent.GetComponent<CheckPointKeeper>().checkpoints[0].transform
                            .rotation;
            driftExtremeTimeParent.SetActive(true);
            driftExtremeCheckpointParent.SetActive(false);

            float time = eventProperties.time;
            currentTimerLabel.text = string.Empty + Mathf.Floor(time / 60).ToString("00") + ":" +
                                     Mathf.Floor(time % 60).ToString("00") + ":" + (time * 100 % 100)
                                     .ToString("00");
            MeshShadowEditor meshShadowEditor =
                    driftExtremeParent.AddComponent<MeshShadowEditor>();
            meshShadowEditor.callManually = true;
            meshShadowEditor.editReceivingShadows = true;
            meshShadowEditor.editCastingShadows = true;
            meshShadowEditor.receiveShadows = true;
            meshShadowEditor.castShadows = false;
            meshShadowEditor.EditRenderers();
        }

        // Checkpoint mode: the car starts at the event object, not at a checkpoint, and the
        // prefab's checkpoints are only targets to drive through.
        if (eventProperties.driftCheckpointMode)
        {
            TheManager.carObject.transform.position = eventProperties.gameObject.transform.position;
            TheManager.carObject.transform.rotation = eventProperties.gameObject.transform.rotation;
            driftExtremeTimeParent.SetActive(false);
            driftExtremeCheckpointParent.SetActive(true);

            // The checkpoint collider is loaded once and reused in later events; if it already
            // exists it is only switched back on.
            if (checkpointCollider == null)
            {
                checkpointCollider =
                        Instantiate<GameObject>(Resources.Load<GameObject>("Events/DriftCheckpoint"));
            }
            else
            {
                checkpointCollider.SetActive(true);
            }

            cr = checkpointCollider.GetComponent<CheckpointRotator>();
            checkpoints = driftExtremeParent.GetComponent<CheckPointKeeper>().checkpoints;
            // The collider starts on checkpoints[0], and the counter starts at 0 of
            // checkpoints.Length.
            checkpointCollider.transform.position = checkpoints[0].transform.position;
            currentCheckpointNumber = 0;
            driftTotalCheckpointsLabel.text = string.Empty + checkpoints.Length;
            driftCurrentCheckpointLabel.text = string.Empty + 0;
            gamePlayParent.SetActive(true);
            cr.mainSprite.color = new Color(0f, 1f, 0.1f, 0.2f);
        }
        TheManager.carObject.GetComponent<Rigidbody>().velocity = Vector3.zero;

        gamePlayParent.SetActive(true);
        TheManager.rcc_camera.gameObject.transform.rotation = eventProperties.gameObject.transform
                .rotation;
        starterWaitParent.SetActive(true);
        ResetCarInputs();
        TheManager.rcc_controller.canControl = false;
        countdownCo = StartCoroutine(CountDownChallenge());
        yield return new WaitForSeconds(3.5f);

        // The timer object is set up only in timed mode. Wrong-way checks are turned on only in
        // checkpoint mode.
        if (!eventProperties.driftCheckpointMode)
        {
            if (timerObject == null)
            {
                timerObject = Instantiate<GameObject>(Resources.Load<GameObject>("TimerObject"));
            }
            timerClass = timerObject.GetComponent<TimerObject>();
            timerClass.time = eventProperties.time;
            timerClass.mc = this;
            activateWrongWay = false;
        }
        else
        {
            activateWrongWay = true;
        }
        TheManager.rcc_controller.canControl = true;
        TheManager.rcc_controller.handbrakeInput = 0f;
        TheManager.driftExtremeMode = true;
        // The drift multiplier starts at 1 each run; the double-drift button offered next is paid
        // with the diamond amount from eventBoostDiamond.
        driftMultiplier = 1f;
        doubleDriftButton.gameObject.SetActive(true);
        doubleDriftDiamondLabel.text = string.Empty + eventBoostDiamond();
        TheManager.driftMode = true;
        // The four wheel colliders are refreshed only after driftMode and driftExtremeMode have
        // been set true.
        TheManager.rcc_controller.FrontLeftWheelCollider.SetProperBehaviourSettings();
        TheManager.rcc_controller.FrontRightWheelCollider.SetProperBehaviourSettings();
        TheManager.rcc_controller.RearLeftWheelCollider.SetProperBehaviourSettings();
        TheManager.rcc_controller.RearRightWheelCollider.SetProperBehaviourSettings();
        gasButton.Pressed();
    }

    /// <summary>
    /// Plays the 3-2-1-GO countdown with sound, using scaled time. Car control is off until GO, 3.5
    /// seconds after start, and then the gas button is pressed. The panel is hidden one second
    /// after GO.
    /// </summary>
    private IEnumerator CountDownChallenge()
    {
        starterWaitParent.SetActive(true);
        TheManager.rcc_controller.canControl = false;
        // The four clips are loaded together on the first run and kept in fields for later
        // countdowns.
        if (threeClip == null)
        {
            threeClip = Resources.Load<AudioClip>("Audios/Three");
            twoClip = Resources.Load<AudioClip>("Audios/Two");
            oneClip = Resources.Load<AudioClip>("Audios/One");
            goClip = Resources.Load<AudioClip>("Audios/Go");
        }
        yield return new WaitForSeconds(0.5f);
        effectAudioSource.PlayOneShot(threeClip);
        starterWaitLabel.text = "3";
        // Each step turns on and rewinds the alpha and scale tweens on both the panel and the
        // label, so the pop animation plays again for each number.
        starterWaitParent.gameObject.GetComponent<TweenAlpha>().enabled = true;
        starterWaitParent.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        starterWaitParent.gameObject.GetComponent<TweenScale>().enabled = true;
        starterWaitParent.gameObject.GetComponent<TweenScale>().ResetToBeginning();
        starterWaitLabel.gameObject.GetComponent<TweenAlpha>().enabled = true;
        starterWaitLabel.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        starterWaitLabel.gameObject.GetComponent<TweenScale>().enabled = true;
        starterWaitLabel.gameObject.GetComponent<TweenScale>().ResetToBeginning();
        yield return new WaitForSeconds(1f);
        effectAudioSource.PlayOneShot(twoClip);
        starterWaitLabel.text = "2";
        starterWaitParent.gameObject.GetComponent<TweenAlpha>().enabled = true;
        starterWaitParent.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        starterWaitParent.gameObject.GetComponent<TweenScale>().enabled = true;
        starterWaitParent.gameObject.GetComponent<TweenScale>().ResetToBeginning();
        starterWaitLabel.gameObject.GetComponent<TweenAlpha>().enabled = true;
        starterWaitLabel.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        starterWaitLabel.gameObject.GetComponent<TweenScale>().enabled = true;
        starterWaitLabel.gameObject.GetComponent<TweenScale>().ResetToBeginning();
        yield return new WaitForSeconds(1f);
        effectAudioSource.PlayOneShot(oneClip);
        starterWaitLabel.text = "1";
        starterWaitParent.gameObject.GetComponent<TweenAlpha>().enabled = true;
        starterWaitParent.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        starterWaitParent.gameObject.GetComponent<TweenScale>().enabled = true;
        starterWaitParent.gameObject.GetComponent<TweenScale>().ResetToBeginning();
        starterWaitLabel.gameObject.GetComponent<TweenAlpha>().enabled = true;
        starterWaitLabel.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        starterWaitLabel.gameObject.GetComponent<TweenScale>().enabled = true;
        starterWaitLabel.gameObject.GetComponent<TweenScale>().ResetToBeginning();
        yield return new WaitForSeconds(1f);
        TheManager.rcc_controller.canControl = true;
        TheManager.rcc_controller.handbrakeInput = 0f;
        gasButton.Pressed();
        effectAudioSource.PlayOneShot(goClip);
        starterWaitLabel.text = "GO!";
        starterWaitParent.gameObject.GetComponent<TweenAlpha>().enabled = true;
        starterWaitParent.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        starterWaitParent.gameObject.GetComponent<TweenScale>().enabled = true;
        starterWaitParent.gameObject.GetComponent<TweenScale>().ResetToBeginning();
        starterWaitLabel.gameObject.GetComponent<TweenAlpha>().enabled = true;
        starterWaitLabel.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        starterWaitLabel.gameObject.GetComponent<TweenScale>().enabled = true;
        starterWaitLabel.gameObject.GetComponent<TweenScale>().ResetToBeginning();
        yield return new WaitForSeconds(1f);
        starterWaitParent.SetActive(false);
    }

    /// <summary>
    /// Leaves an event without finishing it. A short fade runs in real time, then the car
    /// controller and downforce are turned back on, the failed and finished panels are hidden, the
    /// camera returns to third person and CancelEvent does the rest of the teardown.
    /// </summary>
    private IEnumerator ContinueFromEvent()
    {
        faderpanel.SetActive(true);
        faderEvent.SetActive(false);

        flashEventContinue.SetActive(true);
        TheManager.AlphaTweener(flashEventContinue);
        // Retry and leave are turned off at once, so a second tap cannot start a second exit while
        // the fade runs.
        retryEventButton.GetComponent<UIButton>().isEnabled = false;
        leaveEventbutton.GetComponent<UIButton>().isEnabled = false;

        // Real time is used because the game may be paused here, and a scaled wait would never end
        // at timeScale 0.
        yield return new WaitForSecondsRealtime(0.2f);

        TheManager.rcc_controller.enabled = true;
        TheManager.dontApplyDownforce = false;
        eventFailedParent.SetActive(false);
        eventFailedButtonsParent.SetActive(false);
        finishedParent.SetActive(false);
        if (cinematicCo != null)
        {
            StopCoroutine(cinematicCo);
        }
        EnableCarSounds(true);
        usingCinematicCamera = false;
        UseTPSCamera();
        CancelEvent();
        eventMenu = false;
    }

    /// <summary>
    /// Returns to free roam after an event is finished. It restores the free-roam UI, traffic and
    /// time scale, then destroys the objects made by the finished event type, chosen by matching
    /// eventType against four names.
    /// </summary>
    private IEnumerator ContinueFromEventFinished()
    {
        faderpanel.SetActive(true);
        faderEvent.SetActive(false);

        flashEventContinue.SetActive(true);
        TheManager.AlphaTweener(flashEventContinue);
        // The continue button is turned off first, so a double tap cannot run this routine twice.
        eventFinishedContinueButton.GetComponent<UIButton>().isEnabled = false;
        yield return new WaitForSecondsRealtime(0.2f);

        eventMenu = false;
        zeroLose = false;
        if (cinematicCo != null)
        {
            StopCoroutine(cinematicCo);
        }
        EnableCarSounds(true);
        usingCinematicCamera = false;
        if (nextLeagueIcon != null)
        {
            Destroy(nextLeagueIcon);
        }
        UseTPSCamera();
        topBarParent.SetActive(false);
        openMarketButton.isEnabled = true;
        if (!TheManager.rewardedGameplayWatched)
        {
            rewardedVideoGameplayButtonObject.SetActive(true);
        }
        Time.timeScale = 1f;
        if (TheManager.trafficMode)
        {
            gpm.trafficSpawnerObject.GetComponent<TSTrafficSpawner>().TrafficCarsParent.gameObject
                    .SetActive(true);
        }
        SetActiveAllButtons(true);

        // The checkpoint collider is destroyed here whatever the event type, so the next
        // checkpoint drift loads it again from Resources.
        Destroy(checkpointCollider);

        gamePlayParent.SetActive(true);
        TheManager.rcc_controller.handbrakeInput = 0f;
        finishedParent.SetActive(false);
        TheManager.currentEventParent.SetActive(true);
        freeroamParent.SetActive(true);
        // Each branch removes what that event's start made: the timer object, the level prefab and
        // its dashboard. A Parkour event also hides its return button and advisor and shows the
        // restart button again.
        if (eventProperties.eventType == "TimeTrial")
        {
            Destroy(timerObject);
            Destroy(timeTrialParent);
            timeTrialDashboardParent.SetActive(false);
        }

        if (eventProperties.eventType == "Parkour")
        {
            Destroy(parkourParent);
            parkourDashboardParent.SetActive(false);
            DisableReturnParkourAdvisor();
            restartCarButton.SetActive(true);
            returnParkourButton.SetActive(false);
        }

        if (eventProperties.eventType == "StreetShow")
        {
            Destroy(timerObject);
            Destroy(streetShowParent);
            streetShowFinishParent.SetActive(false);
            streetShowDashboardParent.SetActive(false);
        }

        if (eventProperties.eventType == "DriftExtreme")
        {
            Destroy(timerObject);
            Destroy(driftExtremeParent);
            driftExtremeDashboardParent.SetActive(false);
        }

        pauseChallangeParent.SetActive(false);
        pauseFreeroamParent.SetActive(true);

        //first challenges completed
        CheckFirstChallangesCompleted();
        ResetCarInputs();

        // Assets freed by the destroyed prefabs are unloaded only after every Destroy call above
        // has been made.
        Resources.UnloadUnusedAssets();
        GC.Collect();

        //commercials

        finishedEventCount = finishedEventCount + 1;
        // The counter counts finished events; on the third it is reset to 0 even when no ad is
        // shown, e.g. finishing events 1, 2 and 3 triggers the check once.
        if (finishedEventCount >= 3)
        {
            // A stored RemoveAds value of 1 skips every ad. Otherwise Unity Ads is tried first,
            // and the AdsManager interstitial is shown only if Unity Ads is not ready.
            if (PlayerPrefs.GetInt("RemoveAds") != 1)
            {
                if (Advertisement.IsReady())
                {
                    Advertisement.Show();
                }
                else
                {
                    if (AdsManager.instance.IsReadyInterstitial())
                    {
                        AdsManager.instance.ShowInterstitial();
                    }
                }
            }
            finishedEventCount = 0;
        }
    }

    /// <summary>
    /// Shows the gravity sound 0.87 seconds of scaled time after the call. The object is loaded
    /// once and then only switched back on in later calls.
    /// </summary>
    private IEnumerator ShowGravitySound()
    {
        yield return new WaitForSeconds(0.870f);
        if (gravitySoundObject == null)
        {
            gravitySoundObject = Instantiate(Resources.Load<GameObject>("Misc/GravitySound"));
        }
        gravitySoundObject.SetActive(true);
    }
}
