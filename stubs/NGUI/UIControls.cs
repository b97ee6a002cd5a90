// Stand-in for NGUI's button, slider, scroll view and center-on-child: hold the state that the game writes; no input handling.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public Color defaultColor = Color.white;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UICenterOnChild : MonoBehaviour
{
}

public class UIScrollView : MonoBehaviour
{
    public float momentumAmount;
}
