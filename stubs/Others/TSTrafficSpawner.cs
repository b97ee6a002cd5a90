// Stand-in for Traffic System's TSTrafficSpawner: only the parent of the traffic cars, which the game shows and hides; no traffic is spawned.
using UnityEngine;

public class TSTrafficSpawner : MonoBehaviour
{
    public Transform TrafficCarsParent;
}
