using UnityEngine;

public class EventProperties : MonoBehaviour
{
    public string eventType;
    public int eventNo;
    public string eventName;
    public int lap;
    public float time;
    public int requiredPointsToComplete;
    public bool driftCheckpointMode;
    public int winCash;
    public int loseCash;
    public int cashReward;
    public int cupReward;
}
