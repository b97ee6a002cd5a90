using UnityEngine;

public class UpBarKeeper : MonoBehaviour
{
}
