// Stand-in for NGUI's tweeners (UITweener and TweenAlpha/Scale/Position/Rotation/Color): hold duration and enabled; nothing is animated.
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public float duration = 1f;

    // Plain: the stand-in animates nothing, so there is nothing to restart.
    public void ResetToBeginning()
    {
    }
}

public class TweenAlpha : UITweener
{
}

public class TweenScale : UITweener
{
}

public class TweenPosition : UITweener
{
}

public class TweenRotation : UITweener
{
}

public class TweenColor : UITweener
{
}
