using UnityEngine;

public class GamePlayManager : MonoBehaviour
{
    public GameObject trafficSpawnerObject;
    public GameObject detailAreasParent;
    public GameObject cityParent;
    public GameObject portParent;
    public GameObject offroadParent;
    public GameObject airportParent;
    public GameObject cityOffroadConnection;
    public GameObject cityAirportConnection;
    public GameObject portCityConnection;
    public GameObject airportOffroadConnection;
    public GameObject cityDetailsParent;
    public TOD_Sky todSky;
    public GameObject eventsParent;
    public Transform carStartTransform;

    private void Awake()
    {
        TheManager.currentPlayerName = PlayerPrefs.GetString("CurrentPlayerName");
        TheManager.CreateCarForGamePlay(carStartTransform);
        TheManager.mainGamePlayCam = TheManager.rcc_camera.GetComponentInChildren<Camera>();
        TheManager.EventParentInstantiate();
    }
}
