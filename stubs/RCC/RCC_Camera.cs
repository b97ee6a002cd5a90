// Stand-in for Realistic Car Controller's RCC_Camera: holds the mode, the followed car and the TPS distance/height; no camera movement.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    public enum CameraMode
    {
        TPS
    }

    public CameraMode cameraMode;
    public GameObject playerCar;
    public float TPSDistance = 6f;
    public float TPSHeight = 2f;

    public TweenPosition cameraShakeTween;

    public void SetPlayerCar(GameObject player)
    {
        playerCar = player;
    }
}
