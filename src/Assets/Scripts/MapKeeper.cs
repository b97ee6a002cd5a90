using UnityEngine;

public class MapKeeper : MonoBehaviour
{
    public bool unlocked;
}
