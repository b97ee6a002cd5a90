using UnityEngine;

public class NavArrow : MonoBehaviour
{
    public Transform target;
    public Transform carTransform;

    void Update()
    {
        transform.position = carTransform.position;
        transform.LookAt(target);
    }
}
