/*
 * Coroutines that stage the timed transitions in the menu and gameplay UI: camera fades and swaps,
 * car respawn, the end-of-event result screen with its cash count-up, scene reloads through a
 * loader scene, banking bonus cash, playing music and detecting the end of a drift. Most waits use
 * real time (WaitForSecondsRealtime), so those steps run at real-time speed whatever the time
 * scale; RestartCar, CollectBonusCash, PlayMusic, WaitThreeSeconds and CheckDriftFinished use
 * scaled time instead. The coroutines share fields of the partial class, such as
 * previousCinematicRandom, bonusCashTemp and driftActivated, and reach cameras, the car and tweens
 * through TheManager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class MenuController : MonoBehaviour
{
	IEnumerator ChangeCinematicCamera()
	{
		finishedEventCinematicFade.SetActive (true);
		TheManager.AlphaTweener (finishedEventCinematicFade);

		// The fade tween starts first, and the camera is moved only after one real second has
		// passed.
		yield return new WaitForSecondsRealtime (1);

		TheManager.rcc_camera.transform.parent.gameObject.SetActive (false);

		// The integer overload excludes the upper bound, so the offset is 1 to 4.
		int cinematicRandom = Random.Range (1, 5);
		Transform cinematicPositions = TheManager.cinematicCameraPositionsParent.transform;
		// The offset is added to the last index and wrapped by the child count. With 6 children, a
		// previous index of 4 and a roll of 3 give (4+3)%6 = 1. A repeat of the previous index is
		// impossible only when there are more than 4 children.
		previousCinematicRandom = (previousCinematicRandom + cinematicRandom) % cinematicPositions.childCount;
		TheManager.rcc_camera.transform.SetParent (cinematicPositions.GetChild (previousCinematicRandom));

		TheManager.rcc_camera.transform.parent.gameObject.SetActive (true);
		TheManager.rcc_camera.transform.localPosition = new Vector3 (0, 0, 3);
		TheManager.rcc_camera.transform.localRotation = Quaternion.Euler (0, 0, 0);
		// The tween is rewound so that it plays from its start under the new parent rather than
		// from where it last stopped.
		TheManager.rcc_camera.transform.parent.gameObject.GetComponent<TweenPosition> ().ResetToBeginning ();
		TheManager.PositionTweener (TheManager.rcc_camera.transform.parent.gameObject);
	}



	IEnumerator RestartCar(Transform restartTransformCar)
	{
		faderpanel.SetActive (true);
		TheManager.AlphaTweener (faderEvent);
		rccController.KillEngine ();

		Rigidbody carRigidbody = TheManager.carObject.GetComponent<Rigidbody> ();
		// During the one-second fade the car keeps a sixth of its speed and floats without
		// gravity.
		carRigidbody.velocity = carRigidbody.velocity / 6;
		carRigidbody.useGravity = false;

		yield return new WaitForSeconds (1);

		TheManager.carObject.GetComponent<Rigidbody> ().useGravity = true;
		UseTPSCamera ();
		rccController.StartEngine ();

		// The car is placed 3 units above the restart point. Its velocities are cleared after the
		// teleport so it does not carry any motion from before.
		TheManager.carObject.transform.position = new Vector3 (restartTransformCar.position.x, restartTransformCar.position.y + 3, restartTransformCar.position.z);
		TheManager.carObject.transform.rotation = restartTransformCar.rotation;
		TheManager.carObject.GetComponent<Rigidbody> ().velocity = Vector3.zero;
		TheManager.carObject.GetComponent<Rigidbody> ().angularVelocity = Vector3.zero;
	}



	IEnumerator DisableMapCenterOnChild()
	{
		// Waits one frame and then 0.2 real seconds, so the centering component can act before it
		// is disabled and free scrolling with momentum takes over.
		yield return null;
		yield return new WaitForSecondsRealtime (0.2f);

		mapPanel.GetComponent<UICenterOnChild> ().enabled = false;
		mapPanel.GetComponent<UIScrollView> ().momentumAmount = 20;
	}



    IEnumerator PopupMessage(string messageTextYield, float waitTime)
    {
        yield return new WaitForSecondsRealtime(waitTime);
        OpenMessage(messageTextYield);
    }



	IEnumerator DisableGamePlayCamera(float time)
	{
		yield return new WaitForSecondsRealtime (time);
		TheManager.mainGamePlayCam.enabled = false;
	}



	IEnumerator EventFinished(bool finished)
	{
		// Every piece of result UI is reset first, so repeated calls start from the same hidden
		// state whichever branch ran before.
		finishedTopLeftText.SetActive (false);
		finishedCashLabel.text = "0";
		finishedCashPivot.transform.localPosition = new Vector3 (0, -1000, 0);
		continueButtonWidgetObject.SetActive (false);
		finalButtonsParent.SetActive (false);
		finishedTotalParent.SetActive (false);
		eventFinishedContinueButton.GetComponent<UIButton> ().isEnabled = true;
		retryEventButton.GetComponent<UIButton> ().isEnabled = true;
		leaveEventbutton.GetComponent<UIButton> ().isEnabled = true;
		openMarketButton.isEnabled = false;
		gamePlayParent.SetActive (false);
		finalButtonsParent.SetActive (false);
		finishedEventCinematicFade.SetActive (false);

		int winCash = eventProperties.winCash;

		flashEvent.SetActive (true);
		TheManager.AlphaTweener (flashEvent);

		yield return new WaitForSecondsRealtime (0.1f);

		ResetCarInputs ();
		rccController.handbrakeInput = 1;
		eventFinishedScalePivot.GetComponent<TweenScale> ().ResetToBeginning ();
		TheManager.ScaleTweener (eventFinishedScalePivot);

		if (finished) {

			finishedParent.SetActive (true);
			finishedTextParent.SetActive (true);

			yield return new WaitForSecondsRealtime (3);

			flashEvent.SetActive (true);
			TheManager.AlphaTweener (flashEvent);

			yield return new WaitForSecondsRealtime (0.1f);

			finishedTextParent.SetActive (false);
			finishedTotalParent.SetActive (true);
			eventFinishedScalePivot.GetComponent<TweenScale> ().ResetToBeginning ();
			TheManager.ScaleTweener (eventFinishedScalePivot);
			finishedTopLeftText.SetActive (true);
			topBarParent.SetActive (true);

			// The top bar starts at the stored cash minus winCash. This lets the count-up below
			// end exactly on the stored value.
			cashLabel.text = (PlayerPrefs.GetInt (TheManager.currentPlayerName + "Cash") - winCash).ToString ("n0");
			diamondLabel.text = PlayerPrefs.GetInt (TheManager.currentPlayerName + "Diamond").ToString ("n0");

			yield return new WaitForSecondsRealtime (0.2f);

			TheManager.PositionTweener (finishedCashPivot);

			yield return new WaitForSecondsRealtime (1);

			if (winCash != 0) {

				TheManager.ScaleTweener (finishedCashPivot);
				TheManager.ColorTweener (cashBackground);

				// progress grows by half the unscaled frame time, so the count lasts about two
				// real seconds. For example, with winCash 1000, progress 0.5 shows 500 earned.
				for (float progress = 0; progress < 1; progress += Time.unscaledDeltaTime / 2) {
					finishedCashLabel.text = Mathf.Clamp (progress * winCash, 0, winCash).ToString ("n0");

					int currentCash = PlayerPrefs.GetInt (TheManager.currentPlayerName + "Cash");
					cashLabel.text = (currentCash - winCash + progress * winCash).ToString ("n0");

					yield return null;
				}

				// The loop stops before progress reaches 1, so the exact final figures are written
				// here.
				finishedCashLabel.text = winCash.ToString ("n0");
				cashLabel.text = PlayerPrefs.GetInt (TheManager.currentPlayerName + "Cash").ToString ("n0");
			}

			continueButtonWidgetObject.GetComponent<UIWidget> ().alpha = 0;
			continueButtonWidgetObject.SetActive (true);
			TheManager.AlphaTweener (continueButtonWidgetObject);

		} else {

			// On failure no cash is shown. The final buttons fade in after three real seconds.
			eventFailedParent.SetActive (true);
			finishedParent.SetActive (true);
			finishedTextParent.SetActive (false);

			yield return new WaitForSecondsRealtime (3);

			finalButtonsParent.GetComponent<UIWidget> ().alpha = 0;
			finalButtonsParent.SetActive (true);
			TheManager.AlphaTweener (finalButtonsParent);
		}
	}



	IEnumerator RestartScene()
	{
		faderpanel.SetActive (true);
		sceneLoadFade.SetActive (true);
		TheManager.AlphaTweener (sceneLoadFade);

		yield return new WaitForSecondsRealtime (0.3f);

		// The target name goes into a static field before the loader scene loads, so the loader
		// scene can read it.
		SceneLoaderManager.sceneNameToLoad = SceneManager.GetActiveScene ().name;
		SceneManager.LoadScene (@"SceneLoader");
	}



	IEnumerator LoadMainGarage()
	{
		faderpanel.SetActive (true);
		sceneLoadFade.SetActive (true);
		TheManager.AlphaTweener (sceneLoadFade);

		yield return new WaitForSecondsRealtime (0.3f);

		SceneLoaderManager.sceneNameToLoad = @"MainGarage";
		SceneManager.LoadScene (@"SceneLoader");
	}



	IEnumerator CollectBonusCash()
	{
		TheManager.PositionTweener (bonusCashPivot);
		TheManager.AlphaTweener (bonusCashPivot);

		yield return new WaitForSeconds (1);

		cashBonusParent.SetActive (false);
		// The pending bonus is added to the player's stored cash and then cleared, so a later call
		// does not add it again.
		PlayerPrefs.SetInt (TheManager.currentPlayerName + "Cash", PlayerPrefs.GetInt (TheManager.currentPlayerName + "Cash") + bonusCashTemp);
		bonusCashTemp = 0;
	}



	IEnumerator PlayMusic()
	{
		yield return new WaitForSeconds (0.1f);

		musicAudioSource.clip = musicClip;
		musicAudioSource.Play ();
		musicAudioSource.loop = true;
	}



	IEnumerator WaitThreeSeconds()
	{
		yield return new WaitForSeconds (3);
	}



	IEnumerator CheckDriftFinished()
	{
		// Checks after one scaled second. The score is finished only if a drift was active and the
		// car has stopped drifting.
		yield return new WaitForSeconds (1);

		if (!rccController.driftingNow && driftActivated) {
			FinishedScore ();
			driftActivated = false;

			// Outside extreme mode, drift mode is switched off and each of the four wheel
			// colliders has its behaviour settings reapplied.
			if (!TheManager.driftExtremeMode) {
				TheManager.driftMode = false;
				TheManager.rcc_controller.FrontLeftWheelCollider.SetProperBehaviourSettings ();
				TheManager.rcc_controller.FrontRightWheelCollider.SetProperBehaviourSettings ();
				TheManager.rcc_controller.RearLeftWheelCollider.SetProperBehaviourSettings ();
				TheManager.rcc_controller.RearRightWheelCollider.SetProperBehaviourSettings ();
			}
		}
	}



	IEnumerator StopCar()
	{
		// The velocities are zeroed one frame after the coroutine starts, not in the frame that
		// started it.
		yield return null;

		TheManager.carObject.GetComponent<Rigidbody> ().velocity = Vector3.zero;
		TheManager.carObject.GetComponent<Rigidbody> ().angularVelocity = Vector3.zero;
	}

}
