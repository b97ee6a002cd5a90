/*
 * Coroutines for MenuController that run the timed parts of events and the map, each started
 * elsewhere in the class. They sequence a race countdown, fade-out and cleanup when an event is
 * left or finished, cinematic camera hops, car respawns, drift bonuses and a cash countdown. Most
 * of them share state with the rest of the class through fields such as eventProperties,
 * cinematicCo and the UI parents, and through the global TheManager car, camera and controller
 * references. Waits using WaitForSeconds follow Time.timeScale, while the WaitForSecondsRealtime
 * waits keep running when the game is paused.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public partial class MenuController : MonoBehaviour
{
	#region "Methods for events and mission center"
	/// <summary>
	/// Runs the 3-2-1-go countdown with player control locked: 0.5 s, then four 1 s steps, so the
	/// overlay hides 4.5 scaled seconds after start. Each step restarts the alpha and scale tweens
	/// on both the parent and the label, so the pop animation replays for every number.
	/// </summary>
	private IEnumerator GetStartingResults()
	{
		this.starterWaitParent.SetActive(true);
		TheManager.rcc_controller.canControl = false;
		// Only threeClip is checked, so all four clips are loaded together on the first run and
		// reused afterwards.
		if (this.threeClip == null)
		{
			threeClip = Resources.Load<AudioClip>("Audios/Three");
			twoClip = Resources.Load<AudioClip>("Audios/Two");
			oneClip = Resources.Load<AudioClip>("Audios/One");
			goClip = Resources.Load<AudioClip>("Audios/Go");
		}
		yield return new WaitForSeconds(.5f);
		this.effectAudioSource.PlayOneShot(this.threeClip);
		this.starterWaitLabel.text = "3";
		this.starterWaitParent.gameObject.GetComponent<TweenAlpha>().enabled = true;
		this.starterWaitParent.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
		this.starterWaitParent.gameObject.GetComponent<TweenScale>().enabled = true;
		this.starterWaitParent.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		this.starterWaitLabel.gameObject.GetComponent<TweenAlpha>().enabled = true;
		this.starterWaitLabel.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
		this.starterWaitLabel.gameObject.GetComponent<TweenScale>().enabled = true;
		this.starterWaitLabel.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		yield return new WaitForSeconds(1f);

		this.effectAudioSource.PlayOneShot(this.twoClip);
		this.starterWaitLabel.text = "2";
		this.starterWaitParent.gameObject.GetComponent<TweenAlpha>().enabled = true;
		this.starterWaitParent.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
		this.starterWaitParent.gameObject.GetComponent<TweenScale>().enabled = true;
		this.starterWaitParent.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		this.starterWaitLabel.gameObject.GetComponent<TweenAlpha>().enabled = true;
		this.starterWaitLabel.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
		this.starterWaitLabel.gameObject.GetComponent<TweenScale>().enabled = true;
		this.starterWaitLabel.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		yield return new WaitForSeconds(1f);

		this.effectAudioSource.PlayOneShot(this.oneClip);
		this.starterWaitLabel.text = "1";
		this.starterWaitParent.gameObject.GetComponent<TweenAlpha>().enabled = true;
		this.starterWaitParent.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
		this.starterWaitParent.gameObject.GetComponent<TweenScale>().enabled = true;
		this.starterWaitParent.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		this.starterWaitLabel.gameObject.GetComponent<TweenAlpha>().enabled = true;
		this.starterWaitLabel.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
		this.starterWaitLabel.gameObject.GetComponent<TweenScale>().enabled = true;
		this.starterWaitLabel.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		yield return new WaitForSeconds(1f);

		// Control comes back and the gas button is pressed in the same frame the final label
		// shows, with the handbrake released.
		TheManager.rcc_controller.canControl = true;
		TheManager.rcc_controller.handbrakeInput = 0;
		this.gasButton.Pressed();
		this.effectAudioSource.PlayOneShot(goClip);
		this.starterWaitLabel.text = "触发!";
		this.starterWaitParent.gameObject.GetComponent<TweenAlpha>().enabled = true;
		this.starterWaitParent.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
		this.starterWaitParent.gameObject.GetComponent<TweenScale>().enabled = true;
		this.starterWaitParent.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		this.starterWaitLabel.gameObject.GetComponent<TweenAlpha>().enabled = true;
		this.starterWaitLabel.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
		this.starterWaitLabel.gameObject.GetComponent<TweenScale>().enabled = true;
		this.starterWaitLabel.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		yield return new WaitForSeconds(1f);
		this.starterWaitParent.SetActive(false);
	}

	/// <summary>
	/// Fades out and tears down an event that was failed or abandoned, then hands the car back to
	/// free driving through CancelEvent.
	/// </summary>
	private IEnumerator LeaveEventWithFade()
	{
		this.faderpanel.SetActive(true);
		this.faderEvent.SetActive(false);
		this.flashEventContinue.SetActive(true);
		TheManager.AlphaTweener(this.flashEventContinue);
		// Retry and leave are disabled first so they can't be pressed again during the 0.2 s fade.
		this.retryEventButton.GetComponent<UIButton>().isEnabled = false;
		this.leaveEventbutton.GetComponent<UIButton>().isEnabled = false;
		// Realtime wait, so the fade completes even if time is paused on the failure screen.
		yield return new WaitForSecondsRealtime(.2f);

		TheManager.rcc_controller.enabled = true;
		TheManager.dontApplyDownforce = false;
		this.eventFailedParent.SetActive(false);
		this.eventFailedButtonsParent.SetActive(false);
		this.finishedParent.SetActive(false);
		if (this.cinematicCo != null)
		{
			StopCoroutine(this.cinematicCo);
		}
		this.EnableCarSounds(true);
		this.usingCinematicCamera = false;
		this.UseTPSCamera();
		this.CancelEvent();
		this.eventMenu = false;
	}

	/// <summary>
	/// Closes a finished event after a 0.2 s realtime fade, restoring the free-roam UI, camera and
	/// traffic, and destroying the event's own objects by type.
	/// </summary>
	private IEnumerator ContinueAfterEventFinished()
	{
		this.faderpanel.SetActive(true);
		this.faderEvent.SetActive(false);
		this.flashEventContinue.SetActive(true);
		TheManager.AlphaTweener(this.flashEventContinue);
		this.eventFinishedContinueButton.GetComponent<UIButton>().isEnabled = false;
		yield return new WaitForSecondsRealtime(.2f);

		this.eventMenu = false;
		this.zeroLose = false;
		if (this.cinematicCo != null)
		{
			StopCoroutine(this.cinematicCo);
		}
		this.EnableCarSounds(true);
		this.usingCinematicCamera = false;
		if (this.nextLeagueIcon != null)
		{
			Destroy(this.nextLeagueIcon);
		}
		this.UseTPSCamera();
		this.topBarParent.SetActive(false);
		this.openMarketButton.isEnabled = true;
		if (!TheManager.rewardedGameplayWatched)
		{
			this.rewardedVideoGameplayButtonObject.SetActive(true);
		}
		// Time scale goes back to 1 here, after the realtime wait, so anything the result screen
		// slowed or paused resumes.
		Time.timeScale = 1f;
		if (TheManager.trafficMode)
		{
			this.gpm.trafficSpawnerObject.GetComponent<TSTrafficSpawner>().TrafficCarsParent.gameObject.SetActive(true);
		}
		this.SetActiveAllButtons(true);
		Destroy(this.checkpointCollider);
		this.gamePlayParent.SetActive(true);
		TheManager.rcc_controller.handbrakeInput = 0;
		this.finishedParent.SetActive(false);
		TheManager.currentEventParent.SetActive(true);
		this.freeroamParent.SetActive(true);
		// Event types are matched by exact string; a type not listed here leaves its objects in
		// place.
		if (this.eventProperties.eventType == "TimeTrial")
		{
			Destroy(this.timerObject);
			Destroy(this.timeTrialParent);
			this.timeTrialDashboardParent.SetActive(false);
		}
		if (this.eventProperties.eventType == "Parkour")
		{
			Destroy(this.parkourParent);
			this.DisableReturnParkourAdvisor();
		}
		if (this.eventProperties.eventType == "StreetShow")
		{
			Destroy(this.timerObject);
			Destroy(this.streetShowParent);
			this.streetShowFinishParent.SetActive(false);
			this.streetShowDashboardParent.SetActive(false);
		}
		if (this.eventProperties.eventType == "DriftExtreme")
		{
			Destroy(this.timerObject);
			Destroy(this.driftExtremeParent);
			this.driftExtremeDashboardParent.SetActive(false);
		}
		this.pauseChallangeParent.SetActive(false);
		this.pauseFreeroamParent.SetActive(true);
		this.CheckFirstChallangesCompleted();
		this.ResetCarInputs();
		// Unused assets are released and a collection forced after the event objects above are
		// destroyed, so their memory can be reclaimed.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		this.finishedEventCount++;
		// An interstitial is tried on every third finished event; the count resets to 0 whether or
		// not an ad was shown, and a RemoveAds pref of 1 skips showing.
		if (this.finishedEventCount >= 3)
		{
			if (PlayerPrefs.GetInt("RemoveAds") != 1)
			{
				// Unity Ads is tried first, and the second ads manager only if no Unity ad is
				// ready.
				if (Advertisement.IsReady())
				{
					Advertisement.Show();
				}
				else if (AppAdvisory.Ads.Singleton<AppAdvisory.Ads.AdsManager>.instance.IsReadyInterstitial())
				{
					AppAdvisory.Ads.Singleton<AppAdvisory.Ads.AdsManager>.instance.ShowInterstitial();
				}
			}
			this.finishedEventCount = 0;
		}
	}
	#endregion

	/// <summary>
	/// After 0.87 scaled seconds, instantiates the gravity sound prefab once and reuses that
	/// instance on later calls.
	/// </summary>
	IEnumerator ChangeMusicWithDelay()
	{
		yield return new WaitForSeconds(.87f);
		if (this.gravitySoundObject == null)
		{
			this.gravitySoundObject = Instantiate(Resources.Load<GameObject>("Misc/GravitySound"));
		}
		gravitySoundObject.SetActive(true);
	}

	/// <summary>
	/// Fades the screen for one realtime second, then moves the camera to another child of the
	/// cinematic positions parent and plays its position tween.
	/// </summary>
	IEnumerator ChangeCinematicCameraPosition()
	{
		this.finishedEventCinematicFade.SetActive(true);
		TheManager.AlphaTweener(this.finishedEventCinematicFade);
		yield return new WaitForSecondsRealtime(1f);

		TheManager.rcc_camera.transform.parent.gameObject.SetActive(false);
		// Range with int arguments excludes the upper bound, so the offset is 1 to 4; with more
		// than four positions the new index therefore always differs from the last, e.g. 6
		// children, previous 2, offset 3 gives 5.
		int randomOffset = UnityEngine.Random.Range(1, 5);
		this.previousCinematicRandom = (this.previousCinematicRandom + randomOffset) % TheManager.cinematicCameraPositionsParent.transform.childCount;
		TheManager.rcc_camera.transform.SetParent(TheManager.cinematicCameraPositionsParent.transform.GetChild(this.previousCinematicRandom));
		TheManager.rcc_camera.transform.parent.gameObject.SetActive(true);
		// The camera sits 3 units along the new parent's local forward axis with no local
		// rotation, so the parent's orientation sets the view.
		TheManager.rcc_camera.transform.localPosition = new Vector3(0f, 0f, 3f);
		TheManager.rcc_camera.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		TheManager.rcc_camera.transform.parent.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
		TheManager.PositionTweener(TheManager.rcc_camera.transform.parent.gameObject);
	}

	/// <summary>
	/// Respawns the car at the given transform behind a one second fade, with the engine killed
	/// during the fade.
	/// </summary>
	IEnumerator RestartCarAtPosition(Transform restartTransformCar)
	{
		this.faderpanel.SetActive(true);
		TheManager.AlphaTweener(this.faderEvent);
		this.rccController.KillEngine();
		// Cutting speed to a sixth and turning gravity off makes the car drift slowly in place
		// instead of falling while the screen is faded.
		TheManager.carObject.GetComponent<Rigidbody>().velocity = TheManager.carObject.GetComponent<Rigidbody>().velocity / 6f;
		TheManager.carObject.GetComponent<Rigidbody>().useGravity = false;
		yield return new WaitForSeconds(1f);

		TheManager.carObject.GetComponent<Rigidbody>().useGravity = true;
		this.UseTPSCamera();
		this.rccController.StartEngine();
		// Placed 3 units above the target so it drops onto the spot rather than spawning inside
		// the ground; velocities are zeroed after the move so no earlier motion carries over.
		TheManager.carObject.transform.position = new Vector3(restartTransformCar.position.x, restartTransformCar.position.y + 3f, restartTransformCar.position.z);
		TheManager.carObject.transform.rotation = restartTransformCar.rotation;
		TheManager.carObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		TheManager.carObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
	}

	/// <summary>
	/// Waits one frame plus 0.2 realtime seconds so the centering component can snap the map first,
	/// then turns it off and raises momentum so the map scrolls freely.
	/// </summary>
	IEnumerator DisableMapCentering()
	{
		yield return null;
		yield return new WaitForSecondsRealtime(.2f);
		this.mapPanel.GetComponent<UICenterOnChild>().enabled = false;
		this.mapPanel.GetComponent<UIScrollView>().momentumAmount = 20f;
	}

	/// <summary>
	/// Shows a message after a realtime delay, so the delay still passes while the game is paused.
	/// </summary>
	IEnumerator OpenMessageWithDelay(string messageTextYield, float waitTime)
	{
		yield return new WaitForSecondsRealtime(waitTime);
		this.OpenMessage(messageTextYield);
	}

	/// <summary>
	/// Turns off the main gameplay camera after the delay, leaving the cinematic view on screen.
	/// </summary>
	IEnumerator EnableCinematicCamera(float time)
	{
		yield return new WaitForSecondsRealtime(time);
		TheManager.mainGamePlayCam.enabled = false;
	}

	/// <summary>
	/// Hides the smash point popup after 2 scaled seconds and clears the temporary total.
	/// </summary>
	IEnumerator HideSmashPoints()
	{
		yield return new WaitForSeconds(2f);
		this.smashPointParent.SetActive(false);
		this.tempSmashPoints = 0;
	}

	/// <summary>
	/// Doubles the drift multiplier for eventBoostDiamond() times 10 seconds, e.g. a return of 1.5
	/// gives 15 s, and gives the slider the same duration so it empties as the bonus ends.
	/// </summary>
	IEnumerator StartDoubleDrift()
	{
		this.doubleDriftSlider.value = 1f;
		this.driftMultiplier = 2f;
		this.doubleDriftButton.gameObject.SetActive(false);
		this.doubleDriftParent.SetActive(true);
		this.doubleDriftSliderDecrease.time = this.eventBoostDiamond() * 10f;
		yield return new WaitForSeconds(this.eventBoostDiamond() * 10f);

		this.doubleDriftButton.gameObject.SetActive(true);
		this.doubleDriftParent.SetActive(false);
		this.driftMultiplier = 1f;
	}

	/// <summary>
	/// Counts the displayed loss from loseCash down to 0 in steps of one hundredth per frame, so it
	/// takes about 100 frames; e.g. 5000 shows 5,000, 4,950, 4,900 and so on. A loseCash of 0 or
	/// less skips the loop and shows 0 at once.
	/// </summary>
	IEnumerator CountDownLoseCash()
	{
		float remainingCash = this.eventProperties.loseCash;
		while (remainingCash > 0f)
		{
			// The clamp keeps the shown value within 0 and loseCash, and the "n0" format drops
			// decimals and adds group separators.
			this.acceptLoseCashLabel.text = Mathf.Clamp(remainingCash, 0f, this.eventProperties.loseCash).ToString("n0");
			yield return null;
			remainingCash -= this.eventProperties.loseCash / 100f;
		}
		this.acceptLoseCashLabel.text = "0";
	}

	/// <summary>
	/// Marks a collision during a drift for one scaled second with the pending score zeroed, then
	/// hides the score popup and flags it as disabled.
	/// </summary>
	IEnumerator CollidedWhileDrifting()
	{
		this.collidedDrifting = true;
		this.scoreToShow = 0f;
		yield return new WaitForSeconds(1f);

		this.collidedDrifting = false;
		this.scorePopupParent.SetActive(false);
		this.scorePopupDisabled = true;
	}
}
