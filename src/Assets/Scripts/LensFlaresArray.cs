using UnityEngine;

public class LensFlaresArray : MonoBehaviour
{
    public GameObject brakelights;
    public GameObject backlights;
    public GameObject reverselights;
    public GameObject indicators;
    public GameObject headlights;
}
