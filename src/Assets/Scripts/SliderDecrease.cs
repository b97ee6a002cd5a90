using UnityEngine;

public class SliderDecrease : MonoBehaviour
{
    public float time;

    private UISlider slider;

    private void Update()
    {
        if (time <= 0f)
        {
            return;
        }

        if (slider == null)
        {
            slider = GetComponent<UISlider>();
            if (slider == null)
            {
                return;
            }
        }

        slider.value = Mathf.Clamp01(slider.value - Time.deltaTime / time);
    }
}
