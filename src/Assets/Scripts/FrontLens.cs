using UnityEngine;

public class FrontLens : MonoBehaviour
{
    public static Transform pivot;
}
