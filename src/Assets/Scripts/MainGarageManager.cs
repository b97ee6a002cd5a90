using UnityEngine;

public class MainGarageManager : MonoBehaviour
{
    public GameObject[] mapParents;
    public int currentMapArrayNo;
    public UIButton nextMapButton;
    public MapKeeper[] mapKeepers;
    public GameObject leftArrow;
    public GameObject rightArrow;

    public void SetActiveMapArrows()
    {
        leftArrow.SetActive(currentMapArrayNo > 0);
        rightArrow.SetActive(currentMapArrayNo < mapParents.Length - 1);
    }
}
