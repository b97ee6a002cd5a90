using UnityEngine;

public class IAPManager : MonoBehaviour
{
}
