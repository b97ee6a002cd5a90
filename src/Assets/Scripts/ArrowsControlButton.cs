using UnityEngine;

public class ArrowsControlButton : MonoBehaviour
{
    public static float sensitivity;
    public float input;

    private bool pressed;

    private void Update()
    {
        if (pressed)
        {
            input = Mathf.Clamp01(input + sensitivity * Time.deltaTime);
        }
    }

    public void Pressed()
    {
        pressed = true;
    }

    public void Released()
    {
        pressed = false;
        input = 0f;
    }
}
