// Stand-in for Time of Day's TOD_Sky: holds the day cycle (hour) that the game reads; no sky is rendered.
using UnityEngine;

public class TOD_CycleParameters
{
    public float Hour = 12f;
}

public class TOD_Sky : MonoBehaviour
{
    public TOD_CycleParameters Cycle = new TOD_CycleParameters();
}
