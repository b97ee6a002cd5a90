using UnityEngine;

public class RearLensFlare : MonoBehaviour
{
    public static Transform pivot;
}
