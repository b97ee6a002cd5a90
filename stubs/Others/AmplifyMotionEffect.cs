// Stand-in for Amplify Motion's AmplifyMotionEffect: a camera effect component with no rendering.
using UnityEngine;

public class AmplifyMotionEffect : MonoBehaviour
{
}
