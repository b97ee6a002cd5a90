using UnityEngine;

public class SpeedCameraKeeper : MonoBehaviour
{
    public float requiredSpeed;
}
