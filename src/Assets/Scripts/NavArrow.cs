using UnityEngine;

public class NavArrow : MonoBehaviour
{
    public Transform target;
    public Transform carTransform;
}
