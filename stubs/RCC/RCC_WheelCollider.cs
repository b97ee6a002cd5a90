// Stand-in for Realistic Car Controller's RCC_WheelCollider: holds the wheel settings the game writes; the WheelCollider is the one beside it on the car prefab.
using UnityEngine;

public class RCC_WheelCollider : MonoBehaviour
{
    public float camber;
    public GameObject caliper;
    public bool caliperLeft;
    public bool uc;

    public WheelCollider wheelCollider
    {
        get
        {
            return GetComponent<WheelCollider>();
        }
    }

    // Plain: no friction model to refresh.
    public void SetProperBehaviourSettings()
    {
    }
}
