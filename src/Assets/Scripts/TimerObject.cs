using UnityEngine;

public class TimerObject : MonoBehaviour
{
    public float time;
    public MenuController mc;

    private void Update()
    {
        if (mc == null || time <= 0f)
        {
            return;
        }

        time -= Time.deltaTime;
        if (time <= 0f)
        {
            time = 0f;
            ShowTime();
            mc.FinishedEvent(false);
            return;
        }

        ShowTime();
    }

    private void ShowTime()
    {
        mc.currentTimerLabel.text = string.Empty + Mathf.Floor(time / 60f).ToString("00") + ":" +
                                    Mathf.Floor(time % 60f).ToString("00") + ":" +
                                    Mathf.Floor(time * 100f % 100f).ToString("00");
    }
}
