// The host's stand-in for the game's scene files (FreeRoam, SceneLoader, MainGarage): each builder
// creates the scene's objects and the values set on them in the editor, then the generic filler
// gives every still empty reference of the game's scripts a blank NGUI object under "UI Root".
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    // GameObject fields that are on screen when the free-roam scene starts; every other one starts hidden.
    public static readonly HashSet<string> activeAtStart = new HashSet<string>
    {
        "gamePlayParent", "freeroamParent", "pauseFreeroamParent", "pauseGeneralParent", "pauseGeneralActivatedSprite",
        "renderTexturePanel", "mainCamera", "manualGearShiftingParent", "arrowsControllerParent", "headlightsOffObject",
        "absOffObject", "espOffObject", "gripOnObject", "restartCarButton"
    };

    static GameObject uiRoot;

    public static void Register()
    {
        SceneManager.Register("FreeRoam", BuildFreeRoam);
        SceneManager.Register("SceneLoader", BuildSceneLoader);
        SceneManager.Register("MainGarage", BuildMainGarage);
        // The shops' own scenes are not part of this program: blank scenes stand in for them.
        SceneManager.Register("CarShop", Fill);
        SceneManager.Register("TuningShop", Fill);
    }

    static void BuildFreeRoam()
    {
        GamePlayManager gpm = new GameObject("GamePlayManager").AddComponent<GamePlayManager>();
        foreach (string area in new[] { "cityParent", "portParent", "offroadParent", "airportParent", "cityOffroadConnection", "cityAirportConnection",
            "portCityConnection", "airportOffroadConnection", "cityDetailsParent", "detailAreasParent", "trafficSpawnerObject" })
        {
            typeof(GamePlayManager).GetField(area).SetValue(gpm, new GameObject(char.ToUpper(area[0]) + area.Substring(1)));
        }
        gpm.offroadParent.SetActive(false);
        gpm.trafficSpawnerObject.AddComponent<TSTrafficSpawner>().TrafficCarsParent = Prefabs.Child(gpm.trafficSpawnerObject, "TrafficCarsParent", Vector3.zero).transform;
        gpm.todSky = new GameObject("Sky").AddComponent<TOD_Sky>();
        gpm.eventsParent = new GameObject("Events");
        gpm.carStartTransform = new GameObject("CarStart").transform;

        MenuController menu = new GameObject("MenuController").AddComponent<MenuController>();
        menu.gpm = gpm;
        menu.controllerActivatedColor = Color.green;
        menu.controllerDefaultColor = Color.white;
        menu.loseBackgroundColor = Color.red;

        var ground = new GameObject("Ground");
        ground.tag = "Ground";
        ground.AddComponent<Collider>();

        GameObject events = gpm.eventsParent;
        Event(Prefabs.Child(events, "TimeTrialEvent", new Vector3(100, 0, 0)), "TimeTrial", 1, 60, 0, false).lap = 2;
        Event(Prefabs.Child(events, "ParkourEvent", new Vector3(200, 0, 0)), "Parkour", 1, 0, 0, false);
        Event(Prefabs.Child(events, "StreetShowEvent", new Vector3(300, 0, 0)), "StreetShow", 1, 60, 100, false);
        Event(Prefabs.Child(events, "DriftExtremeEvent", new Vector3(400, 0, 0)), "DriftExtreme", 1, 60, 50, false);
        Event(Prefabs.Child(events, "DriftCheckpointEvent", new Vector3(500, 0, 0)), "DriftExtreme", 2, 60, 50, true);
        SpeedCamera(Prefabs.Child(events, "SpeedCamera", new Vector3(0, 0, 300))).transform.localRotation = Quaternion.Euler(0, 90, 0);

        var market = new GameObject("Market");
        market.AddComponent<MarketParent>();
        market.AddComponent<ShopManager>().background = Prefabs.Child(market, "ShopBackground", Vector3.zero);
        market.GetComponent<ShopManager>().background.SetActive(false);
        Fill();
        // In the scene file the double-drift slider's own object carries its SliderDecrease.
        UnityEngine.Object.Destroy(menu.doubleDriftSliderDecrease.gameObject);
        menu.doubleDriftSliderDecrease = menu.doubleDriftSlider.gameObject.AddComponent<SliderDecrease>();
    }

    static void BuildSceneLoader()
    {
        new GameObject("SceneLoader").AddComponent<SceneLoaderManager>();
        Fill();
    }

    static void BuildMainGarage()
    {
        MainGarageManager mgm = new GameObject("MainGarageManager").AddComponent<MainGarageManager>();
        mgm.mapParents = new GameObject[3];
        mgm.mapKeepers = new MapKeeper[3];
        for (int i = 0; i < 3; i++)
        {
            mgm.mapParents[i] = new GameObject("Map" + i);
            mgm.mapParents[i].transform.position = new Vector3(-2 + 2 * i, 0, 0);
            mgm.mapKeepers[i] = mgm.mapParents[i].AddComponent<MapKeeper>();
            mgm.mapKeepers[i].unlocked = i < 2;
        }
        mgm.nextMapButton = new GameObject("NextMapButton").AddComponent<UIButton>();
        mgm.leftArrow = new GameObject("LeftArrow");
        mgm.rightArrow = new GameObject("RightArrow");
        new GameObject("MapParentSizeSetter").AddComponent<MapParentSizeSetter>().mgm = mgm;
        Fill();
    }

    // An event trigger, in the scene or as a prefab: a trigger collider with the event's properties.
    static EventProperties Event(GameObject trigger, string type, int number, float time, int points, bool checkpointMode)
    {
        trigger.AddComponent<Collider>().isTrigger = true;
        EventProperties properties = trigger.AddComponent<EventProperties>();
        properties.eventType = type;
        properties.eventName = type;
        properties.eventNo = number;
        properties.time = time;
        properties.requiredPointsToComplete = points;
        properties.driftCheckpointMode = checkpointMode;
        properties.winCash = 500;
        properties.loseCash = 100;
        properties.cashReward = type == "SpeedCamera" ? 300 : 200;
        properties.cupReward = type == "SpeedCamera" ? 5 : 10;
        return properties;
    }

    // A speed camera, in the scene or as the next camera's prefab.
    public static GameObject SpeedCamera(GameObject speedCamera)
    {
        Event(speedCamera, "SpeedCamera", 1, 0, 0, false);
        speedCamera.AddComponent<SpeedCameraKeeper>().requiredSpeed = 100;
        return speedCamera;
    }

    // The references the editor would have dragged in: every public, serialized, still null field of a game script.
    static void Fill()
    {
        uiRoot = null;
        var scripts = new Queue<MonoBehaviour>();
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            Array.ForEach(root.GetComponentsInChildren<MonoBehaviour>(true), scripts.Enqueue);
        }
        while (scripts.Count > 0)
        {
            MonoBehaviour script = scripts.Dequeue();
            foreach (FieldInfo field in script.GetType().Assembly == typeof(TheManager).Assembly ? script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance) : new FieldInfo[0])
            {
                bool isArray = field.FieldType.IsArray;
                Type type = isArray ? field.FieldType.GetElementType() : field.FieldType;
                bool sceneObject = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
                bool asset = typeof(UnityEngine.Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;
                if (field.IsDefined(typeof(NonSerializedAttribute), false) || (object)field.GetValue(script) != null || type.IsAbstract || !(sceneObject || asset))
                {
                    continue;
                }
                Array made = Array.CreateInstance(type, isArray ? 3 : 1);
                for (int i = 0; i < made.Length; i++)
                {
                    string name = isArray ? field.Name + i : field.Name;
                    made.SetValue(sceneObject ? UIObject(name, type, scripts) : Activator.CreateInstance(type), i);
                    ((UnityEngine.Object)made.GetValue(i)).name = name;
                }
                field.SetValue(script, isArray ? made : made.GetValue(0));
            }
        }
    }

    // A blank UI object with the NGUI parts the game's code looks up on such objects; returns what the field holds.
    static object UIObject(string name, Type type, Queue<MonoBehaviour> scripts)
    {
        if (uiRoot == null)
        {
            uiRoot = new GameObject("UI Root");
        }
        GameObject gameObject = Prefabs.Child(uiRoot, name, Vector3.zero);
        Component main = type == typeof(GameObject) || type == typeof(Transform) ? gameObject.transform : gameObject.AddComponent(type);
        if (main is MonoBehaviour script)
        {
            scripts.Enqueue(script);
        }
        gameObject.AddComponent<UIPanel>();
        if (gameObject.GetComponent<UIWidget>() == null)
        {
            gameObject.AddComponent<UISprite>();
        }
        foreach (Type part in new[] { typeof(TweenAlpha), typeof(TweenScale), typeof(TweenPosition), typeof(TweenRotation), typeof(TweenColor),
            typeof(UIButton), typeof(UITexture), typeof(UICenterOnChild), typeof(UIScrollView) })
        {
            if (part != type)
            {
                gameObject.AddComponent(part);
            }
        }
        gameObject.SetActive(type != typeof(GameObject) || activeAtStart.Contains(name));
        return type == typeof(GameObject) ? gameObject : main;
    }
}
