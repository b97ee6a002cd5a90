// Stand-in for Realistic Car Controller's RCC_CarControllerV3: plain car state (speed, drifting, rpm and inputs are fields the host sets) plus the gear-change coroutine.
using System.Collections;
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public enum WheelType
    {
        AWD
    }

    // Driving state, set by the host (no physics here).
    public float speed;
    public bool driftingNow;
    public float engineRPM;
    public bool canControl = true;
    public bool engineRunning = true;
    public bool repairNow;

    // Gears. direction is 1 forward, -1 reverse.
    public int direction = 1;
    public int currentGear;
    public int totalGears = 6;
    public bool changingGear;
    public float gearShiftingDelay;

    // Inputs.
    public float gasInput;
    public float brakeInput;
    public float steerInput;
    public float handbrakeInput;
    public float boostInput;

    public float NoS;
    public float mileMultiplier = 1f;

    public bool ABS;
    public bool ESP;
    public bool TCS;

    // Wheels.
    public RCC_WheelCollider FrontLeftWheelCollider;
    public RCC_WheelCollider FrontRightWheelCollider;
    public RCC_WheelCollider RearLeftWheelCollider;
    public RCC_WheelCollider RearRightWheelCollider;
    public Transform RearLeftWheelTransform;
    public Transform RearRightWheelTransform;
    public GameObject chassis;

    // Performance settings.
    public float engineTorque;
    public float maxspeed;
    public float brakeTorque;
    public bool useTurbo;
    public float maxEngineSoundPitch;
    public float maxEngineSoundVolume;
    public WheelType _wheelTypeChoise;

    // Offroad particles.
    public GameObject offroadDefaultParticleObject;
    public ParticleSystem defaultOffroadParticle;
    public ParticleSystem.EmissionModule offroadEmission;
    public Material defaultOffroadParticleMat;
    public ParticleSystem.MainModule mainOffroadParticleModule;

    // Waits gearShiftingDelay, then puts the car in the gear; gear -1 is reverse.
    public IEnumerator ChangingGear(int gear)
    {
        changingGear = true;
        yield return new WaitForSeconds(gearShiftingDelay);
        if (gear == -1)
        {
            direction = -1;
            currentGear = 0;
        }
        else
        {
            direction = 1;
            currentGear = gear;
        }
        changingGear = false;
    }

    public void KillEngine()
    {
        engineRunning = false;
    }

    public void StartEngine()
    {
        engineRunning = true;
    }
}
