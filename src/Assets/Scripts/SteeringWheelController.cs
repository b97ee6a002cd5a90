using UnityEngine;

public class SteeringWheelController : MonoBehaviour
{
    public float maxAngle;
}
