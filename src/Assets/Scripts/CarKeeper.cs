using UnityEngine;

public class CarKeeper : MonoBehaviour
{
    public Transform headLensPivot;
    public Transform rearLensPivot;
    public Transform hoodCameraTransform;
    public Transform insideCameraTransform;
    public float[] enginePitch;
    public bool updateEnginePitch;
    public GameObject shadowProjector;
    public GameObject ledProjector;
}
