using UnityEngine;

public class CheckpointRotator : MonoBehaviour
{
    public UISprite mainSprite;
}
