// Stand-in for Traffic System's TSTrafficSpawner: only the parent of the traffic cars, which the game shows and hides; no traffic is spawned.
using UnityEngine;

public class TSTrafficSpawner : MonoBehaviour
{
    private Transform _trafficCarsParent;

    // The child named "TrafficCarsParent", created under this object if there is none.
    public Transform TrafficCarsParent
    {
        get
        {
            if (_trafficCarsParent == null)
            {
                _trafficCarsParent = transform.Find("TrafficCarsParent");
            }
            if (_trafficCarsParent == null)
            {
                GameObject parentObject = new GameObject("TrafficCarsParent");
                parentObject.transform.SetParent(transform);
                _trafficCarsParent = parentObject.transform;
            }
            return _trafficCarsParent;
        }
        set
        {
            _trafficCarsParent = value;
        }
    }
}
