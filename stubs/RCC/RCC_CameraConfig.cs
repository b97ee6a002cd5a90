// Stand-in for Realistic Car Controller's RCC_CameraConfig: the per-car camera distance and height.
using UnityEngine;

public class RCC_CameraConfig : MonoBehaviour
{
    public float distance = 6f;
    public float height = 2f;
}
