using UnityEngine;

public class MiscPartKeeper : MonoBehaviour
{
}
