// The host's stand-in for the project's Resources folder: blank placeholder prefabs, materials
// and sounds under every path the game loads, with only the components the game's code reads.
// Each prefab root is registered before anything is added to it, so no Awake ever runs on it.
using System;
using UnityEngine;

public static class Prefabs
{
    public const string carID = "Starter";
    public static readonly string[] wheelNames = { "FL", "FR", "RL", "RR" };

    public static void Register()
    {
        RegisterCar();
        RegisterEvents();
        GameObject camera = Prefab("RCCCamera", typeof(RCC_Camera), typeof(TweenPosition));
        camera.GetComponent<RCC_Camera>().cameraShakeTween = camera.GetComponent<TweenPosition>();
        Child(camera, "Pivot", Vector3.zero, typeof(Camera), typeof(UnityStandardAssets.ImageEffects.BlurOptimized));
        Prefab("Misc/HeadLight", typeof(Light));
        GameObject cinematic = Prefab("Misc/CinematicCameraPositions");
        for (int i = 0; i < 5; i++)
        {
            Child(cinematic, "CinematicPosition" + i, new Vector3(2 * i - 4, 1, 5), typeof(TweenPosition));
        }
        Prefab("Misc/OffroadSound", typeof(AudioSource));
        GameObject sand = Prefab("Misc/RCCWheelSandDefault", typeof(ParticleSystem), typeof(ParticleSystemRenderer));
        sand.GetComponent<ParticleSystemRenderer>().material = new Material { name = "SandParticle" };
        Prefab("Misc/EngineCrashedSmoke", typeof(ParticleSystem));
        Prefab("Misc/OffroadParent");
        Prefab("Misc/GravitySound", typeof(AudioSource));
        Prefab("Misc/NavArrow", typeof(NavArrow));
        Prefab("TimerObject", typeof(TimerObject));
        foreach (string clip in new[] { "Three", "Two", "One", "Go", "SpeedCaptured" })
        {
            Resources.Register("Audios/" + clip, new AudioClip { name = clip });
        }
        string[] materials = { "carpaint_main", "carpaint_hood", "carpaint_roof", "carpaint_spoiler", "caliper", "carpaint_windows",
            "carpaint_windows_sideback", "rim", "tire_side", "disk", "diskDiffuse", "WheelsLOD", "carled" };
        foreach (string material in materials)
        {
            Resources.Register("CarMaterials/" + material, new Material { name = material });
        }
        Resources.Register("BrakeLightMaterials/" + carID, new Material { name = carID + "BrakeLight" });
        Resources.Register("Misc/SkidMat", new Material { name = "SkidMat" });
    }

    static void RegisterCar()
    {
        GameObject car = Prefab("CarPrefabs/" + carID + "_Car", typeof(RCC_CarControllerV3), typeof(CarCollision), typeof(CarKeeper),
            typeof(PartKeeperSimple), typeof(LensFlaresArray), typeof(StockCarProperties), typeof(RCC_CameraConfig), typeof(Rigidbody), typeof(AudioSource));
        StockCarProperties stock = car.GetComponent<StockCarProperties>();
        stock.requiredLevel = 1;
        stock.stockCarViewDistance = 6;
        stock.carType = "Coupe";
        stock.fuelType = "Gasoline";
        stock.weight = 1200;
        stock.stockTorque = 300;
        stock.stockTopSpeed = 200;
        stock.stockHandling = 0.5f;
        stock.stockGearDelay = 0.3f;
        stock.stockOffroadAbility = 1;
        Child(car, "c", Vector3.zero);

        RCC_CarControllerV3 controller = car.GetComponent<RCC_CarControllerV3>();
        string[] sides = { "FrontLeft", "FrontRight", "RearLeft", "RearRight" };
        for (int i = 0; i < 4; i++)
        {
            GameObject collider = Child(car, wheelNames[i], WheelPosition(i), typeof(RCC_WheelCollider), typeof(WheelCollider));
            GameObject wheel = Child(car, wheelNames[i] + "Wheel", WheelPosition(i));
            Child(wheel, wheelNames[i] + "WheelModel", Vector3.zero);
            typeof(RCC_CarControllerV3).GetField(sides[i] + "WheelCollider").SetValue(controller, collider.GetComponent<RCC_WheelCollider>());
            if (i >= 2)
            {
                typeof(RCC_CarControllerV3).GetField(sides[i] + "WheelTransform").SetValue(controller, wheel.transform);
            }
        }
        controller.chassis = Child(car, "chassis", Vector3.zero);
        Child(controller.chassis, "BodyCollider", new Vector3(0, 0.5f, 0), typeof(Collider));

        CarKeeper keeper = car.GetComponent<CarKeeper>();
        keeper.hoodCameraTransform = Child(car, "HoodCamera", new Vector3(0, 1, 1), typeof(ConfigurableJoint)).transform;
        keeper.insideCameraTransform = Child(car, "InsideCamera", new Vector3(0, 1, 0), typeof(ConfigurableJoint)).transform;
        keeper.shadowProjector = Child(car, "ShadowProjector", new Vector3(0, 2, 0), typeof(Projector));
        keeper.enginePitch = new[] { 1f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f };

        LensFlaresArray flares = car.GetComponent<LensFlaresArray>();
        flares.brakelights = Child(car, "BrakeLights", new Vector3(0, 0.6f, -2.2f));
        flares.backlights = Child(car, "BackLights", new Vector3(0, 0.6f, -2.2f));
        flares.reverselights = Child(car, "ReverseLights", new Vector3(0, 0.6f, -2.2f));
        flares.indicators = Child(car, "Indicators", new Vector3(0, 0.6f, 0));
        flares.headlights = Child(car, "HeadLights", new Vector3(0, 0.6f, 2.2f));
        Child(flares.headlights, "HeadLightLeft", new Vector3(-0.6f, 0, 0));
        FillPartKeeper(car);

        GameObject parts = Prefab("CarPartsSimple/" + carID + "_PartsSimple", typeof(PartKeeperSimple), typeof(MeshShadowEditor));
        parts.GetComponent<MeshShadowEditor>().callManually = true;
        FillPartKeeper(parts);
        Prefab("CarShadows/" + carID);
        Prefab("Wheels/Rims/Rim1");
        Prefab("Wheels/Tires/Street/050_Tire");
    }

    // The parts position and the four wheel positions (with a brake caliper each) of a car or its menu parts.
    static void FillPartKeeper(GameObject root)
    {
        PartKeeperSimple keeper = root.GetComponent<PartKeeperSimple>();
        keeper.partsParentPosition = Child(root, "PartsPosition", Vector3.zero);
        keeper.wheelPositions = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            keeper.wheelPositions[i] = Child(keeper.partsParentPosition, wheelNames[i] + "Position", WheelPosition(i));
            Child(keeper.wheelPositions[i], wheelNames[i] + "Caliper", Vector3.zero).tag = "caliper";
        }
    }

    static void RegisterEvents()
    {
        Prefab("Events/EventsParent");
        string[] types = { "TimeTrial", "Parkour", "StreetShow", "DriftExtreme", "DriftExtreme" };
        int[] numbers = { 1, 1, 1, 1, 2 };
        for (int level = 0; level <= 10; level++)
        {
            for (int i = 0; i < types.Length; i++)
            {
                GameObject course = Prefab("Events/" + level + "/" + types[i] + "s/" + numbers[i] + "_" + types[i], typeof(CheckPointKeeper));
                GameObject[] checkpoints = new GameObject[3];
                for (int c = 0; c < 3; c++)
                {
                    checkpoints[c] = Child(course, "Checkpoint" + (c + 1), new Vector3(0, 0, 50 * (c + 1)));
                }
                course.GetComponent<CheckPointKeeper>().checkpoints = checkpoints;
            }
        }
        for (int level = 1; level <= 10; level++)
        {
            Scenes.SpeedCamera(Prefab("Events/EventStarters/" + level + "/SpeedCamera/1"));
        }
        foreach (string path in new[] { "Events/CheckpointCollider", "Events/CheckpointColliderParkour", "Events/DriftCheckpoint" })
        {
            GameObject checkpoint = Prefab(path, typeof(Collider), typeof(CheckpointRotator));
            checkpoint.GetComponent<Collider>().isTrigger = true;
            checkpoint.GetComponent<CheckpointRotator>().mainSprite = Child(checkpoint, "Sprite", Vector3.zero, typeof(UISprite)).GetComponent<UISprite>();
        }
    }

    static Vector3 WheelPosition(int wheel)
    {
        return new Vector3(wheel % 2 == 0 ? -1 : 1, 0, wheel < 2 ? 1.5f : -1.5f);
    }

    // A prefab root: registered first (an asset, never awake), then its components.
    static GameObject Prefab(string path, params Type[] components)
    {
        var root = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        Resources.Register(path, root);
        foreach (Type component in components)
        {
            root.AddComponent(component);
        }
        return root;
    }

    // A child: parented first (so it belongs to the prefab or the scene being built), then its components.
    public static GameObject Child(GameObject parent, string name, Vector3 localPosition, params Type[] components)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = localPosition;
        foreach (Type component in components)
        {
            child.AddComponent(component);
        }
        return child;
    }
}
