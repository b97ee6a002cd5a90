/*
 * Runs the staged start of each challenge mode, plus a one-shot freeze of the gameplay view, as
 * coroutine state machines nested in MenuController. Each iterator keeps an int state and a
 * current yield value. Unity's StartCoroutine calls MoveNext, waits on whatever current holds
 * (null is one frame, WaitForSeconds or WaitForSecondsRealtime is a delay), then calls MoveNext
 * again. The public menu field must be assigned before the first MoveNext, as the factory methods
 * do, because the setup stages read and write MenuController fields alongside the shared
 * TheManager state. A mode start waits one second in real time, then builds the level, places the
 * car and starts CountDownChallenge with control locked; 3.5 seconds later it gives control back
 * and presses gas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public partial class MenuController : MonoBehaviour
{
    /// <summary>
    /// Captures one more gameplay frame into a render texture, then stops the gameplay camera so
    /// the panel keeps showing that frame. It takes three MoveNext calls: a one-frame yield, the
    /// texture setup with another one-frame yield, and finally the camera switch-off.
    /// </summary>
    private sealed class FreezeFrameIterator : IEnumerator<object>, IEnumerator, IDisposable
    {
        /// <summary>
        /// Stage index: 0 before the first MoveNext, 1 and 2 for the resumes, and -1 while a stage
        /// runs or after the end. Any value without a case makes MoveNext return false.
        /// </summary>
        private int state;
        /// <summary>
        /// Value handed to Unity after each MoveNext that returns true; null here makes the
        /// coroutine resume on the next frame.
        /// </summary>
        private object current;
        /// <summary>
        /// Owner whose texture and panel fields the stages change; it must be set right after
        /// construction and before the first MoveNext.
        /// </summary>
        public MenuController menu;

        /// <summary>
        /// Takes the starting stage; passing 0 makes the first MoveNext run case 0.
        /// </summary>
        [DebuggerHidden]
        public FreezeFrameIterator(int state)
        {
            this.state = state;
        }

        /// <summary>
        /// Holds nothing to release and leaves state as it is.
        /// </summary>
        [DebuggerHidden]
        void IDisposable.Dispose()
        {
        }

        /// <summary>
        /// Advances one stage per call and returns whether Unity should wait on current and call
        /// again.
        /// </summary>
        bool IEnumerator.MoveNext()
        {
            switch (state)
            {
                default:
                    return false;
                case 0:
                    // State is set to -1 before any work. If a stage throws, a further MoveNext
                    // falls to default and returns false instead of repeating the stage.
                    state = -1;
                    current = null;
                    state = 1;
                    return true;
                case 1:
                    state = -1;
                    // Texture matches the current screen size in pixels and has a 24-bit depth
                    // buffer. A new one is created on every run and replaces the field.
                    menu.gameplayRenderTexture = new RenderTexture(Screen.width, Screen.height, 24);
                    // Sends the main gameplay camera's output into the texture instead of the
                    // screen. The UITexture on renderedTextureObject then displays it on the
                    // activated panel.
                    TheManager.mainGamePlayCam.targetTexture = menu.gameplayRenderTexture;
                    menu.renderedTextureObject.GetComponent<UITexture>().mainTexture = menu.gameplayRenderTexture;
                    menu.renderTexturePanel.SetActive(true);
                    // Yields one more frame so the camera renders into the new texture before it
                    // is turned off.
                    current = null;
                    state = 2;
                    return true;
                case 2:
                    state = -1;
                    // A disabled camera no longer renders, so the texture keeps its last image and
                    // the panel shows a still picture.
                    TheManager.mainGamePlayCam.enabled = false;
                    return false;
            }
        }

        /// <summary>
        /// Generic Current returns the same yield value as the non-generic property below.
        /// </summary>
        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        /// <summary>
        /// The sequence cannot be rewound; a new iterator must be created to run it again.
        /// </summary>
        [DebuggerHidden]
        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unity's coroutine scheduler reads this after each MoveNext that returns true.
        /// </summary>
        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }
    }

    /// <summary>
    /// Creates the time trial start coroutine at stage 0 and binds it to this menu; the result is
    /// meant for StartCoroutine.
    /// </summary>
    private IEnumerator StartTimeTrialMode()
    {
        StartTimeTrialModeIterator routine = new StartTimeTrialModeIterator(0);
        routine.menu = this;
        return routine;
    }

    /// <summary>
    /// Sets up a time trial. After a one-second real-time pause it hides the menu, loads a fresh
    /// level, puts the car on the event trigger, moves the checkpoint collider to the first
    /// checkpoint and starts the countdown. After 3.5 more seconds it creates or reuses the timer,
    /// shows the extra-time button and gives control back.
    /// </summary>
    private sealed class StartTimeTrialModeIterator : IEnumerator<object>, IEnumerator, IDisposable
    {
        /// <summary>
        /// Same stage convention as FreezeFrameIterator: 0 to start, 1 to 3 for resumes, -1 while
        /// running or finished.
        /// </summary>
        private int state;
        private object current;
        /// <summary>
        /// Must be assigned before the first MoveNext; StartTimeTrialMode does this.
        /// </summary>
        public MenuController menu;

        [DebuggerHidden]
        public StartTimeTrialModeIterator(int state)
        {
            this.state = state;
        }

        [DebuggerHidden]
        void IDisposable.Dispose()
        {
        }

        bool IEnumerator.MoveNext()
        {
            switch (state)
            {
                default:
                    return false;
                case 0:
                    state = -1;
                    // A real-time wait still runs out if Time.timeScale is 0 from a paused menu.
                    // timeScale is only set back to 1 in the next stage.
                    current = new WaitForSecondsRealtime(1f);
                    state = 1;
                    return true;
                case 1:
                    state = -1;
                    // Asks Unity to unload unreferenced assets and forces a managed collection
                    // before the new level is loaded.
                    Resources.UnloadUnusedAssets();
                    menu.topBarParent.SetActive(false);
                    GC.Collect();
                    menu.gamePlayParent.GetComponent<UIPanel>().alpha = 1f;
                    menu.DisableBlur();
                    // Started without storing a handle, unlike the countdown coroutine further
                    // down.
                    menu.StartCoroutine(menu.KeepCarSamePlace());
                    // In traffic mode the traffic cars' parent is hidden for the challenge.
                    if (TheManager.trafficMode)
                    {
                        menu.gpm.trafficSpawnerObject.GetComponent<TSTrafficSpawner>().TrafficCarsParent.gameObject.SetActive(false);
                    }
                    // Label shows five seconds per level step. With eventLevelNoZero at 3 the text
                    // is "+15" followed by the seconds suffix.
                    menu.extraTimeTimeLabel.text = "+" + menu.eventLevelNoZero * 5f + " 秒";
                    Time.timeScale = 1f;
                    menu.EnableCarSounds(true);
                    // A lap count of 0 selects the point-to-point layout. Any other value shows
                    // the lap counter; for example, lap 3 gives a total label of "3" and resets
                    // currentLap and its label to 0.
                    if (menu.eventProperties.lap == 0)
                    {
                        menu.timeTrialLapParent.SetActive(false);
                        menu.timeTrialNoLapParent.SetActive(true);
                    }
                    else
                    {
                        menu.timeTrialLapParent.SetActive(true);
                        menu.timeTrialNoLapParent.SetActive(false);
                        menu.totalLapLabel.text = string.Empty + menu.eventProperties.lap;
                        menu.currentLap = 0;
                        menu.currentLapLabel.text = "0";
                    }
                    // currentTimerLabel now points to this mode's label, so the timer text
                    // formatted below appears on the time trial dashboard.
                    menu.currentTimerLabel = menu.timeTrialTimerLabel;
                    TheManager.currentEventParent.SetActive(false);
                    menu.timeTrialDashboardParent.SetActive(true);
                    menu.freeroamParent.SetActive(false);
                    TheManager.RefillNOSTank();
                    menu.pauseChallangeParent.SetActive(true);
                    menu.pauseFreeroamParent.SetActive(false);
                    menu.eventTriggerParent.SetActive(false);
                    // Any previous time trial level is destroyed before a new one is instantiated,
                    // so each start gets a fresh level.
                    if (menu.timeTrialParent != null)
                    {
                        UnityEngine.Object.Destroy(menu.timeTrialParent);
                    }
                    // Path uses a saved int stored under the key eventType + "Level" + eventNo,
                    // and a missing key gives 0. For eventNo 4 and saved level 2 the path is
                    // Events/2/TimeTrials/4_TimeTrial. If no such resource exists, Load returns
                    // null and Instantiate throws.
                    menu.timeTrialParent = Instantiate(Resources.Load<GameObject>("Events/" + PlayerPrefs.GetInt(menu.eventProperties.eventType + "Level" + menu.eventProperties.eventNo) + "/TimeTrials/" + menu.eventProperties.eventNo + "_TimeTrial"));
                    // The checkpoint collider is created once and kept in a field shared with the
                    // other modes. Later starts in any mode reactivate that existing object
                    // instead of loading this prefab.
                    if (menu.checkpointCollider == null)
                    {
                        menu.checkpointCollider = Instantiate(Resources.Load<GameObject>("Events/CheckpointCollider"));
                    }
                    else
                    {
                        menu.checkpointCollider.SetActive(true);
                    }
                    menu.cr = menu.checkpointCollider.GetComponent<CheckpointRotator>();
                    // Car is moved onto the event trigger's transform and its velocity zeroed, so
                    // it starts at rest.
                    TheManager.carObject.transform.position = menu.eventProperties.gameObject.transform.position;
                    TheManager.carObject.transform.rotation = menu.eventProperties.gameObject.transform.rotation;
                    TheManager.carObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    // The level must list at least one checkpoint, or the index on the next line
                    // throws. The collider goes to checkpoint 0 and the counters read 0 of the
                    // array length.
                    menu.checkpoints = menu.timeTrialParent.GetComponent<CheckPointKeeper>().checkpoints;
                    menu.checkpointCollider.transform.position = menu.checkpoints[0].transform.position;
                    menu.currentCheckpointNumber = 0;
                    menu.totalCheckpointLabel.text = string.Empty + menu.checkpoints.Length;
                    menu.completedCheckpointLabel.text = string.Empty + 0;
                    menu.gamePlayParent.SetActive(true);
                    // Tints the checkpoint sprite cyan at 20 percent opacity; each mode uses its
                    // own colour.
                    menu.cr.mainSprite.color = new Color(0f, 1f, 1f, 0.2f);
                    // Camera is turned to the event trigger's rotation, the same rotation given to
                    // the car.
                    TheManager.rcc_camera.gameObject.transform.rotation = menu.eventProperties.gameObject.transform.rotation;
                    menu.starterWaitParent.SetActive(true);
                    // Inputs are cleared and control is locked until the next stage, so the car
                    // cannot move during the countdown.
                    menu.ResetCarInputs();
                    TheManager.rcc_controller.canControl = false;
                    float time = menu.eventProperties.time;
                    // Timer text is minutes:seconds:hundredths. For time 125.5, floor(125.5/60)=2
                    // gives "02", floor(125.5 % 60)=5 gives "05" and 125.5*100 % 100 = 50 gives
                    // "50", so the label reads "02:05:50". The last part is rounded by the format,
                    // not floored.
                    menu.currentTimerLabel.text = string.Empty + Mathf.Floor(time / 60f).ToString("00") + ":" + Mathf.Floor(time % 60f).ToString("00") + ":" + (time * 100f % 100f).ToString("00");
                    // Countdown runs as its own coroutine, and its handle is kept in countdownCo
                    // so it can be stopped separately.
                    menu.countdownCo = menu.StartCoroutine(menu.CountDownChallenge());
                    // Scaled wait, which counts normally because timeScale was set to 1 above;
                    // this stage resumes 3.5 seconds later.
                    current = new WaitForSeconds(3.5f);
                    state = 2;
                    return true;
                case 2:
                    state = -1;
                    // Diamond price shown on the extra-time button comes from eventBoostDiamond.
                    menu.extraTimeTrialButton.gameObject.SetActive(true);
                    menu.extraTimeTrialDiamondLabel.text = string.Empty + menu.eventBoostDiamond();
                    // TimerObject is instantiated once and reused. Each start resets its time to
                    // the event's limit and links it back to this menu.
                    if (menu.timerObject == null)
                    {
                        menu.timerObject = Instantiate(Resources.Load<GameObject>("TimerObject"));
                    }
                    menu.timerClass = menu.timerObject.GetComponent<TimerObject>();
                    menu.timerClass.time = menu.eventProperties.time;
                    menu.timerClass.mc = menu;
                    // Control comes back with the handbrake released and gas pressed, so the car
                    // drives off as soon as this stage runs.
                    TheManager.rcc_controller.canControl = true;
                    TheManager.rcc_controller.handbrakeInput = 0f;
                    menu.gasButton.Pressed();
                    // One more second of waiting, after which the sequence ends without further
                    // work.
                    current = new WaitForSeconds(1f);
                    state = 3;
                    return true;
                case 3:
                    state = -1;
                    return false;
            }
        }

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        [DebuggerHidden]
        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }
    }

    /// <summary>
    /// Creates the parkour start coroutine at stage 0 and binds it to this menu.
    /// </summary>
    private IEnumerator StartParkourMode()
    {
        StartParkourModeIterator routine = new StartParkourModeIterator(0);
        routine.menu = this;
        return routine;
    }

    /// <summary>
    /// Sets up a parkour run along the same lines as the time trial start, with four differences.
    /// It keeps an already loaded parkour level, edits its shadows, sets the no-downforce flag, and
    /// shows the next-checkpoint button instead of starting a timer.
    /// </summary>
    private sealed class StartParkourModeIterator : IEnumerator<object>, IEnumerator, IDisposable
    {
        /// <summary>
        /// Stage index with the same 0, 1 to 3 and -1 convention as the other iterators.
        /// </summary>
        private int state;
        private object current;
        /// <summary>
        /// Must be set before the first MoveNext; StartParkourMode does this.
        /// </summary>
        public MenuController menu;

        [DebuggerHidden]
        public StartParkourModeIterator(int state)
        {
            this.state = state;
        }

        [DebuggerHidden]
        void IDisposable.Dispose()
        {
        }

        bool IEnumerator.MoveNext()
        {
            switch (state)
            {
                default:
                    return false;
                case 0:
                    state = -1;
                    // Real-time wait, so it ends even while timeScale is still 0.
                    current = new WaitForSecondsRealtime(1f);
                    state = 1;
                    return true;
                case 1:
                    state = -1;
                    Resources.UnloadUnusedAssets();
                    menu.topBarParent.SetActive(false);
                    GC.Collect();
                    menu.gamePlayParent.GetComponent<UIPanel>().alpha = 1f;
                    menu.DisableBlur();
                    // Detail areas are hidden for this mode; the time trial start leaves them
                    // unchanged.
                    menu.gpm.detailAreasParent.SetActive(false);
                    menu.StartCoroutine(menu.KeepCarSamePlace());
                    if (TheManager.trafficMode)
                    {
                        menu.gpm.trafficSpawnerObject.GetComponent<TSTrafficSpawner>().TrafficCarsParent.gameObject.SetActive(false);
                    }
                    Time.timeScale = 1f;
                    menu.EnableCarSounds(true);
                    menu.parkourDashboardParent.SetActive(true);
                    menu.freeroamParent.SetActive(false);
                    TheManager.RefillNOSTank();
                    menu.parkourCompleted.text = "0";
                    TheManager.currentEventParent.SetActive(false);
                    // The event trigger's transform is stored as the last checkpoint position
                    // before any checkpoint has been reached.
                    menu.lastCheckpointPosition = menu.eventProperties.gameObject.transform;
                    // Restart button is hidden and the parkour return button is shown in its
                    // place.
                    menu.restartCarButton.SetActive(false);
                    menu.returnParkourButton.SetActive(true);
                    menu.pauseChallangeParent.SetActive(true);
                    menu.pauseFreeroamParent.SetActive(false);
                    menu.eventTriggerParent.SetActive(false);
                    // Unlike the time trial, an existing parkour level is kept rather than
                    // destroyed and reloaded. The path key works the same way, for example
                    // Events/2/Parkours/4_Parkour.
                    if (menu.parkourParent == null)
                    {
                        menu.parkourParent = Instantiate(Resources.Load<GameObject>("Events/" + PlayerPrefs.GetInt(menu.eventProperties.eventType + "Level" + menu.eventProperties.eventNo) + "/Parkours/" + menu.eventProperties.eventNo + "_Parkour"));
                    }
                    if (menu.checkpointCollider == null)
                    {
                        menu.checkpointCollider = Instantiate(Resources.Load<GameObject>("Events/CheckpointColliderParkour"));
                    }
                    else
                    {
                        menu.checkpointCollider.SetActive(true);
                    }
                    menu.cr = menu.checkpointCollider.GetComponent<CheckpointRotator>();
                    // Level root is moved to the world origin before the car is placed.
                    menu.parkourParent.transform.position = Vector3.zero;
                    // Shadow editing is triggered by hand: callManually is set and EditRenderers
                    // is called right away, with receiving turned on and casting turned off.
                    MeshShadowEditor component = menu.parkourParent.AddComponent<MeshShadowEditor>();
                    component.callManually = true;
                    component.editReceivingShadows = true;
                    component.editCastingShadows = true;
                    component.receiveShadows = true;
                    component.castShadows = false;
                    component.EditRenderers();
                    TheManager.carObject.transform.position = menu.eventProperties.gameObject.transform.position;
                    TheManager.carObject.transform.rotation = menu.eventProperties.gameObject.transform.rotation;
                    TheManager.carObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    menu.checkpoints = menu.parkourParent.GetComponent<CheckPointKeeper>().checkpoints;
                    // Needs at least one checkpoint, as in the time trial.
                    menu.checkpointCollider.transform.position = menu.checkpoints[0].transform.position;
                    menu.currentCheckpointNumber = 0;
                    menu.totalCheckpointLabel.text = string.Empty + menu.checkpoints.Length;
                    menu.completedCheckpointLabel.text = string.Empty + 0;
                    menu.gamePlayParent.SetActive(true);
                    // Violet tint at 20 percent opacity marks parkour checkpoints.
                    menu.cr.mainSprite.color = new Color(0.3f, 0f, 1f, 0.2f);
                    TheManager.rcc_camera.gameObject.transform.rotation = menu.eventProperties.gameObject.transform.rotation;
                    menu.starterWaitParent.SetActive(true);
                    // Parkour total shows the same checkpoint count as totalCheckpointLabel, read
                    // from the keeper a second time.
                    menu.parkourTotal.text = string.Empty + menu.parkourParent.GetComponent<CheckPointKeeper>().checkpoints.Length;
                    menu.ResetCarInputs();
                    TheManager.rcc_controller.canControl = false;
                    // Sets TheManager.dontApplyDownforce for this mode; none of the starts in this
                    // file set it back.
                    TheManager.dontApplyDownforce = true;
                    menu.countdownCo = menu.StartCoroutine(menu.CountDownChallenge());
                    current = new WaitForSeconds(3.5f);
                    state = 2;
                    return true;
                case 2:
                    state = -1;
                    // No timer is created here. Only the next-checkpoint button and its diamond
                    // price are shown before control returns.
                    menu.nextCheckpointParkourButton.gameObject.SetActive(true);
                    menu.nextCheckpointDiamondLabel.text = string.Empty + menu.eventBoostDiamond();
                    TheManager.rcc_controller.canControl = true;
                    TheManager.rcc_controller.handbrakeInput = 0f;
                    menu.gasButton.Pressed();
                    // Ends after one more second without further work.
                    current = new WaitForSeconds(1f);
                    state = 3;
                    return true;
                case 3:
                    state = -1;
                    return false;
            }
        }

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        /// <summary>
        /// Cannot rewind; a new iterator is needed for another run.
        /// </summary>
        [DebuggerHidden]
        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }
    }

    /// <summary>
    /// Sets up a street show. It clears smash points and the slider, reloads the level and spawns
    /// the car on the level's first checkpoint rather than the event trigger. After the countdown
    /// it starts the timer the same way the time trial does.
    /// </summary>
    private sealed class StartStreetShowModeIterator : IEnumerator<object>, IEnumerator, IDisposable
    {
        /// <summary>
        /// Stage index: 0 to start, 1 to 3 for resumes, -1 while running or finished.
        /// </summary>
        private int state;
        private object current;
        /// <summary>
        /// Must be assigned by whoever creates the iterator, before the first MoveNext.
        /// </summary>
        public MenuController menu;

        [DebuggerHidden]
        public StartStreetShowModeIterator(int state)
        {
            this.state = state;
        }

        [DebuggerHidden]
        void IDisposable.Dispose()
        {
        }

        bool IEnumerator.MoveNext()
        {
            switch (state)
            {
                default:
                    return false;
                case 0:
                    state = -1;
                    // Real-time wait, so it ends even while timeScale is still 0.
                    current = new WaitForSecondsRealtime(1f);
                    state = 1;
                    return true;
                case 1:
                    state = -1;
                    // Performs the same opening steps as the other modes, in a slightly different
                    // order.
                    menu.StartCoroutine(menu.KeepCarSamePlace());
                    if (TheManager.trafficMode)
                    {
                        menu.gpm.trafficSpawnerObject.GetComponent<TSTrafficSpawner>().TrafficCarsParent.gameObject.SetActive(false);
                    }
                    menu.gamePlayParent.GetComponent<UIPanel>().alpha = 1f;
                    menu.topBarParent.SetActive(false);
                    menu.DisableBlur();
                    Time.timeScale = 1f;
                    menu.EnableCarSounds(true);
                    menu.gpm.detailAreasParent.SetActive(false);
                    // Five seconds per level step, as on the time trial label; a level value of 2
                    // shows "+10".
                    menu.extraTimeSmashLabel.text = "+" + menu.eventLevelNoZero * 5f + " 秒";
                    menu.streetShowFinishParent.SetActive(false);
                    menu.currentTimerLabel = menu.streetShowTimerLabel;
                    // Both smash point counters are cleared so points from an earlier show do not
                    // carry over.
                    menu.smashPoints = 0;
                    menu.tempSmashPoints = 0;
                    menu.streetShowCurrentPointsLabel.text = "0";
                    // The n0 format adds group separators and drops decimals; 25000 shows as
                    // 25,000 under an English culture.
                    menu.streetShowRequiredPointsLabel.text = string.Empty + menu.eventProperties.requiredPointsToComplete.ToString("n0");
                    menu.requiredPointsToComplete = menu.eventProperties.requiredPointsToComplete;
                    menu.smashPointParent.SetActive(false);
                    TheManager.currentEventParent.SetActive(false);
                    menu.streetShowDashboardParent.SetActive(true);
                    menu.freeroamParent.SetActive(false);
                    TheManager.RefillNOSTank();
                    menu.pauseChallangeParent.SetActive(true);
                    menu.pauseFreeroamParent.SetActive(false);
                    menu.eventTriggerParent.SetActive(false);
                    menu.streetShowSlider.value = 0f;
                    // The previous street show level is destroyed, unused assets are unloaded and
                    // memory is collected before the new level is loaded.
                    if (menu.streetShowParent != null)
                    {
                        UnityEngine.Object.Destroy(menu.streetShowParent);
                    }
                    Resources.UnloadUnusedAssets();
                    GC.Collect();
                    // Path key works as in the other modes, for example
                    // Events/2/StreetShows/4_StreetShow.
                    menu.streetShowParent = Instantiate(Resources.Load<GameObject>("Events/" + PlayerPrefs.GetInt(menu.eventProperties.eventType + "Level" + menu.eventProperties.eventNo) + "/StreetShows/" + menu.eventProperties.eventNo + "_StreetShow"));
                    MeshShadowEditor component = menu.streetShowParent.AddComponent<MeshShadowEditor>();
                    component.callManually = true;
                    component.editReceivingShadows = true;
                    component.editCastingShadows = true;
                    component.receiveShadows = true;
                    component.castShadows = false;
                    component.EditRenderers();
                    // Spawn point is checkpoint 0 of the new level, so its keeper needs at least
                    // one entry. The camera rotation still comes from the event trigger.
                    TheManager.carObject.transform.position = menu.streetShowParent.GetComponent<CheckPointKeeper>().checkpoints[0].transform.position;
                    TheManager.carObject.transform.rotation = menu.streetShowParent.GetComponent<CheckPointKeeper>().checkpoints[0].transform.rotation;
                    TheManager.carObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    menu.gamePlayParent.SetActive(true);
                    TheManager.rcc_camera.gameObject.transform.rotation = menu.eventProperties.gameObject.transform.rotation;
                    menu.starterWaitParent.SetActive(true);
                    menu.ResetCarInputs();
                    TheManager.rcc_controller.canControl = false;
                    float time = menu.eventProperties.time;
                    // Same minutes:seconds:hundredths formatting as the time trial; a time of 90
                    // gives "01:30:00".
                    menu.currentTimerLabel.text = string.Empty + Mathf.Floor(time / 60f).ToString("00") + ":" + Mathf.Floor(time % 60f).ToString("00") + ":" + (time * 100f % 100f).ToString("00");
                    menu.countdownCo = menu.StartCoroutine(menu.CountDownChallenge());
                    current = new WaitForSeconds(3.5f);
                    state = 2;
                    return true;
                case 2:
                    state = -1;
                    // Extra-time button and its diamond price appear only once control is about to
                    // return.
                    menu.extraTimeSmashButton.gameObject.SetActive(true);
                    menu.extraTimeSmashDiamondLabel.text = string.Empty + menu.eventBoostDiamond();
                    if (menu.timerObject == null)
                    {
                        menu.timerObject = Instantiate(Resources.Load<GameObject>("TimerObject"));
                    }
                    // Reused TimerObject gets the event's time limit and a link back to this menu
                    // on every start.
                    menu.timerClass = menu.timerObject.GetComponent<TimerObject>();
                    menu.timerClass.time = menu.eventProperties.time;
                    menu.timerClass.mc = menu;
                    TheManager.rcc_controller.canControl = true;
                    TheManager.rcc_controller.handbrakeInput = 0f;
                    menu.gasButton.Pressed();
                    // Ends after one more second without further work.
                    current = new WaitForSeconds(1f);
                    state = 3;
                    return true;
                case 3:
                    state = -1;
                    return false;
            }
        }

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        /// <summary>
        /// Cannot rewind; a new iterator is needed for another run.
        /// </summary>
        [DebuggerHidden]
        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }
    }

    /// <summary>
    /// Sets up a drift challenge in one of two layouts, chosen by
    /// eventProperties.driftCheckpointMode. One is a timed run starting at the level's first
    /// checkpoint; the other is a checkpoint run starting at the event trigger. The last stage
    /// turns on the drift flags, refreshes all four wheel colliders and ends without a further
    /// wait.
    /// </summary>
    private sealed class StartDriftExtremeModeIterator : IEnumerator<object>, IEnumerator, IDisposable
    {
        /// <summary>
        /// Stage index: 0 to start, 1 and 2 for resumes, -1 while running or finished.
        /// </summary>
        private int state;
        private object current;
        /// <summary>
        /// Must be assigned by whoever creates the iterator, before the first MoveNext.
        /// </summary>
        public MenuController menu;

        [DebuggerHidden]
        public StartDriftExtremeModeIterator(int state)
        {
            this.state = state;
        }

        [DebuggerHidden]
        void IDisposable.Dispose()
        {
        }

        bool IEnumerator.MoveNext()
        {
            switch (state)
            {
                default:
                    return false;
                case 0:
                    state = -1;
                    // Real-time wait, so it ends even while timeScale is still 0.
                    current = new WaitForSecondsRealtime(1f);
                    state = 1;
                    return true;
                case 1:
                    state = -1;
                    // driftEventMode is set before the car is held in place and before the rest of
                    // the setup runs.
                    menu.driftEventMode = true;
                    menu.StartCoroutine(menu.KeepCarSamePlace());
                    if (TheManager.trafficMode)
                    {
                        menu.gpm.trafficSpawnerObject.GetComponent<TSTrafficSpawner>().TrafficCarsParent.gameObject.SetActive(false);
                    }
                    menu.gamePlayParent.GetComponent<UIPanel>().alpha = 1f;
                    menu.DisableBlur();
                    menu.topBarParent.SetActive(false);
                    Time.timeScale = 1f;
                    menu.EnableCarSounds(true);
                    menu.gpm.detailAreasParent.SetActive(false);
                    // Drift points, the wrong-way flag and closestDistance are reset here, so
                    // nothing from an earlier run carries into this one.
                    menu.currentDriftPoints = 0f;
                    menu.currentTimerLabel = menu.driftExtremeTimerLabel;
                    menu.driftExtremeCurrentPointsLabel.text = "0";
                    menu.driftExtremeRequiredPointsLabel.text = string.Empty + menu.eventProperties.requiredPointsToComplete.ToString("n0");
                    menu.requiredPointsToComplete = menu.eventProperties.requiredPointsToComplete;
                    TheManager.currentEventParent.SetActive(false);
                    menu.closestDistance = 1000000f;
                    menu.driftExtremeDashboardParent.SetActive(true);
                    menu.freeroamParent.SetActive(false);
                    TheManager.RefillNOSTank();
                    menu.pauseChallangeParent.SetActive(true);
                    menu.pauseFreeroamParent.SetActive(false);
                    menu.eventTriggerParent.SetActive(false);
                    menu.driftExtremeSlider.value = 0f;
                    menu.wrongWay = false;
                    // Any earlier drift level is destroyed and memory is cleaned up before the new
                    // level is loaded from Events/<saved
                    // level>/DriftExtremes/<eventNo>_DriftExtreme.
                    if (menu.driftExtremeParent != null)
                    {
                        UnityEngine.Object.Destroy(menu.driftExtremeParent);
                    }
                    Resources.UnloadUnusedAssets();
                    GC.Collect();
                    menu.driftExtremeParent = Instantiate(Resources.Load<GameObject>("Events/" + PlayerPrefs.GetInt(menu.eventProperties.eventType + "Level" + menu.eventProperties.eventNo) + "/DriftExtremes/" + menu.eventProperties.eventNo + "_DriftExtreme"));
                    // This condition and the next are opposites, so exactly one layout is set up.
                    // The timed layout puts the car on checkpoint 0, shows the time UI, formats
                    // the timer text and edits shadows as the other modes do.
                    if (!menu.eventProperties.driftCheckpointMode)
                    {
                        TheManager.carObject.transform.position = menu.driftExtremeParent.GetComponent<CheckPointKeeper>().checkpoints[0].transform.position;
                        TheManager.carObject.transform.rotation = menu.driftExtremeParent.GetComponent<CheckPointKeeper>().checkpoints[0].transform.rotation;
                        menu.driftExtremeTimeParent.SetActive(true);
                        menu.driftExtremeCheckpointParent.SetActive(false);
                        float time = menu.eventProperties.time;
                        menu.currentTimerLabel.text = string.Empty + Mathf.Floor(time / 60f).ToString("00") + ":" + Mathf.Floor(time % 60f).ToString("00") + ":" + (time * 100f % 100f).ToString("00");
                        MeshShadowEditor component = menu.driftExtremeParent.AddComponent<MeshShadowEditor>();
                        component.callManually = true;
                        component.editReceivingShadows = true;
                        component.editCastingShadows = true;
                        component.receiveShadows = true;
                        component.castShadows = false;
                        component.EditRenderers();
                    }
                    // The checkpoint layout puts the car at the event trigger and shows the
                    // checkpoint UI. It creates the shared checkpoint collider from the
                    // DriftCheckpoint prefab only if none exists yet, and it skips the shadow
                    // edit.
                    if (menu.eventProperties.driftCheckpointMode)
                    {
                        TheManager.carObject.transform.position = menu.eventProperties.gameObject.transform.position;
                        TheManager.carObject.transform.rotation = menu.eventProperties.gameObject.transform.rotation;
                        menu.driftExtremeTimeParent.SetActive(false);
                        menu.driftExtremeCheckpointParent.SetActive(true);
                        if (menu.checkpointCollider == null)
                        {
                            menu.checkpointCollider = Instantiate(Resources.Load<GameObject>("Events/DriftCheckpoint"));
                        }
                        else
                        {
                            menu.checkpointCollider.SetActive(true);
                        }
                        menu.cr = menu.checkpointCollider.GetComponent<CheckpointRotator>();
                        menu.checkpoints = menu.driftExtremeParent.GetComponent<CheckPointKeeper>().checkpoints;
                        // Requires at least one checkpoint; the counters start at 0 of the total.
                        menu.checkpointCollider.transform.position = menu.checkpoints[0].transform.position;
                        menu.currentCheckpointNumber = 0;
                        menu.driftTotalCheckpointsLabel.text = string.Empty + menu.checkpoints.Length;
                        menu.driftCurrentCheckpointLabel.text = string.Empty + 0;
                        menu.gamePlayParent.SetActive(true);
                        // Green tint at 20 percent opacity for drift checkpoints.
                        menu.cr.mainSprite.color = new Color(0f, 1f, 0.1f, 0.2f);
                    }
                    // Velocity is cleared after either branch has placed the car.
                    TheManager.carObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    menu.gamePlayParent.SetActive(true);
                    TheManager.rcc_camera.gameObject.transform.rotation = menu.eventProperties.gameObject.transform.rotation;
                    menu.starterWaitParent.SetActive(true);
                    menu.ResetCarInputs();
                    TheManager.rcc_controller.canControl = false;
                    menu.countdownCo = menu.StartCoroutine(menu.CountDownChallenge());
                    current = new WaitForSeconds(3.5f);
                    state = 2;
                    return true;
                case 2:
                    state = -1;
                    // The timed layout gets the TimerObject set to the event time and leaves
                    // wrong-way checks off. The checkpoint layout gets no timer and turns
                    // wrong-way checks on.
                    if (!menu.eventProperties.driftCheckpointMode)
                    {
                        if (menu.timerObject == null)
                        {
                            menu.timerObject = Instantiate(Resources.Load<GameObject>("TimerObject"));
                        }
                        menu.timerClass = menu.timerObject.GetComponent<TimerObject>();
                        menu.timerClass.time = menu.eventProperties.time;
                        menu.timerClass.mc = menu;
                        menu.activateWrongWay = false;
                    }
                    else
                    {
                        menu.activateWrongWay = true;
                    }
                    TheManager.rcc_controller.canControl = true;
                    TheManager.rcc_controller.handbrakeInput = 0f;
                    // Drift flags, a multiplier of 1 and the double-drift button with its price
                    // are set before the wheel colliders refresh.
                    TheManager.driftExtremeMode = true;
                    menu.driftMultiplier = 1f;
                    menu.doubleDriftButton.gameObject.SetActive(true);
                    menu.doubleDriftDiamondLabel.text = string.Empty + menu.eventBoostDiamond();
                    TheManager.driftMode = true;
                    // All four wheel colliders are refreshed one after another, after driftMode
                    // has been set.
                    TheManager.rcc_controller.FrontLeftWheelCollider.SetProperBehaviourSettings();
                    TheManager.rcc_controller.FrontRightWheelCollider.SetProperBehaviourSettings();
                    TheManager.rcc_controller.RearLeftWheelCollider.SetProperBehaviourSettings();
                    TheManager.rcc_controller.RearRightWheelCollider.SetProperBehaviourSettings();
                    menu.gasButton.Pressed();
                    // Returns false straight away, so unlike the other modes there is no trailing
                    // one-second wait and state stays -1.
                    return false;
            }
        }

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        /// <summary>
        /// Cannot rewind; a new iterator is needed for another run.
        /// </summary>
        [DebuggerHidden]
        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }
    }

}
