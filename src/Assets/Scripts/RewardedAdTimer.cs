using UnityEngine;

public class RewardedAdTimer : MonoBehaviour
{
    public static float startedTime = TheManager.lastWatchedRewarded;
    public static float value = Mathf.Clamp01((Time.time - startedTime) / 1800f);

    private void Update()
    {
        value = Mathf.Clamp01((Time.time - startedTime) / 1800f);
    }
}
