using UnityEngine;

public class AccelerometerInputSetter : MonoBehaviour
{
    public static float sensitivity;
}
