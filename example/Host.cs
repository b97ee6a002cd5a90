// The host's stand-in for the Unity player: boots the game on its first scene, runs frames and
// turns typed commands into what a player's touches, buttons and trigger volumes would send,
// then prints what changed on screen (objects shown or hidden, label texts) and new exceptions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Snapshot = (System.Collections.Generic.Dictionary<UnityEngine.GameObject, bool> active, System.Collections.Generic.Dictionary<UILabel, string> texts);

public static class Host
{
    public static void Boot()
    {
        Engine.Reset();
        Scenes.Register();
        Prefabs.Register();
        string[] seeds = { "CurrentCarID", Prefabs.carID, Prefabs.carID + "CurrentRimID", "Rim1",
            Prefabs.carID + "CurrentTireType", "Street", Prefabs.carID + "CurrentTireSizeID", "050" };
        for (int i = 0; i < seeds.Length; i += 2)
        {
            if (PlayerPrefs.GetString(seeds[i]) == "")
            {
                PlayerPrefs.SetString(seeds[i], seeds[i + 1]);
            }
        }
        SceneManager.LoadScene("FreeRoam");
        Engine.Frame();
    }

    /// <summary>Runs one typed command and returns what it prints.</summary>
    public static string Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0] == "quit")
        {
            return "";
        }
        var output = new StringBuilder();
        int exceptionsBefore = Engine.exceptions.Count;
        var before = Take();
        try
        {
            output.Append(Run(words[0], words[1..]));
        }
        catch (Exception e)
        {
            output.AppendLine("error: " + e.Message);
        }
        Compare(before, Take(), output);
        for (int i = Math.Min(exceptionsBefore, Engine.exceptions.Count); i < Engine.exceptions.Count; i++)
        {
            Exception e = Engine.exceptions[i];
            output.AppendLine("! " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim());
        }
        return output.ToString();
    }

    static string Run(string command, string[] args)
    {
        switch (command)
        {
            case "wait":
                Engine.Run((float)Parse(typeof(float), args[0]));
                break;
            case "pos":
                GameObject target = args[0] == "car" ? TheManager.carObject : Need(args[0]);
                target.transform.position = new Vector3((float)Parse(typeof(float), args[1]), (float)Parse(typeof(float), args[2]), (float)Parse(typeof(float), args[3]));
                break;
            case "set":
                return Set(args[0], string.Join(" ", args[1..]));
            case "touch":
                TheManager.carObject.SendMessage("OnTriggerEnter", Need(args[0]).GetComponent<Collider>() ?? throw new ArgumentException(args[0] + " has no Collider"));
                break;
            case "ground":
                var collision = new Collision { collider = Need("Ground").GetComponent<Collider>() };
                TheManager.carObject.SendMessage(args[0] == "off" ? "OnCollisionExit" : "OnCollisionEnter", collision);
                break;
            case "prefs":
                string value = string.Join(" ", args[1..]);
                if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int whole))
                {
                    PlayerPrefs.SetInt(args[0], whole);
                }
                else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float real))
                {
                    PlayerPrefs.SetFloat(args[0], real);
                }
                else
                {
                    PlayerPrefs.SetString(args[0], value);
                }
                break;
            case "load":
                SceneManager.LoadScene(args[0]);
                Engine.Frame();
                break;
            case "show":
                var shown = new StringBuilder();
                foreach (UILabel label in All<UILabel>())
                {
                    if (label.gameObject.activeInHierarchy && !string.IsNullOrEmpty(label.text))
                    {
                        shown.AppendLine(label.name + ": " + label.text);
                    }
                }
                return shown.ToString();
            default:
                return Call(command, args);
        }
        return "";
    }

    // What a button or trigger script does: call a public method of a game script in the scene.
    // A last string parameter takes the rest of the line.
    static string Call(string methodName, string[] words)
    {
        Assembly game = typeof(TheManager).Assembly;
        foreach (MonoBehaviour script in All<MonoBehaviour>())
        {
            foreach (MethodInfo method in script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (method.Name != methodName || method.DeclaringType.Assembly != game)
                {
                    continue;
                }
                ParameterInfo[] parameters = method.GetParameters();
                int last = parameters.Length - 1;
                string[] args = last >= 0 && words.Length > last && parameters[last].ParameterType == typeof(string)
                    ? [.. words[..last], string.Join(" ", words[last..])] : words;
                int required = Array.FindAll(parameters, p => !p.IsOptional).Length;
                if (args.Length < required || args.Length > parameters.Length)
                {
                    continue;
                }
                var values = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    values[i] = i < args.Length ? Parse(parameters[i].ParameterType, args[i]) : parameters[i].DefaultValue;
                }
                try
                {
                    if (method.Invoke(script, values) is IEnumerator routine)
                    {
                        script.StartCoroutine(routine);
                    }
                }
                catch (TargetInvocationException e)
                {
                    Engine.exceptions.Add(e.InnerException);
                }
                return "";
            }
        }
        return "error: unknown command or method '" + methodName + "' with " + words.Length + " argument(s)\n";
    }

    // set Component.field value: that field of the first such component in the scene.
    static string Set(string path, string text)
    {
        int dot = path.LastIndexOf('.');
        Component component = All<Component>().Find(each => each.GetType().Name == path.Substring(0, dot));
        FieldInfo field = component?.GetType().GetField(path.Substring(dot + 1), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        if (field == null)
        {
            return "error: no field " + path + " in the scene\n";
        }
        field.SetValue(component, Parse(field.FieldType, text));
        return "";
    }

    static object Parse(Type type, string text)
    {
        if (type == typeof(GameObject) || type == typeof(Transform))
        {
            return type == typeof(Transform) ? Need(text).transform : Need(text);
        }
        return type.IsEnum ? Enum.Parse(type, text, true) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static GameObject Need(string name)
    {
        return Find(name) ?? throw new ArgumentException("no object named " + name);
    }

    /// <summary>A scene object by exact name, else its clone, else by name prefix; inactive objects included.</summary>
    public static GameObject Find(string name)
    {
        List<Transform> all = All<Transform>();
        Transform found = all.Find(each => each.name == name) ?? all.Find(each => each.name == name + "(Clone)")
            ?? all.Find(each => each.name.StartsWith(name, StringComparison.Ordinal));
        return found?.gameObject;
    }

    /// <summary>The first component of that type in the scene, inactive objects included.</summary>
    public static T Get<T>() where T : Component
    {
        return All<T>().Find(each => true);
    }

    static List<T> All<T>()
    {
        var found = new List<T>();
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            found.AddRange(root.GetComponentsInChildren<T>(true));
        }
        return found;
    }

    static Snapshot Take()
    {
        var active = new Dictionary<GameObject, bool>(ReferenceEqualityComparer.Instance);
        var texts = new Dictionary<UILabel, string>(ReferenceEqualityComparer.Instance);
        foreach (Transform each in All<Transform>())
        {
            active[each.gameObject] = each.gameObject.activeInHierarchy;
            UILabel label = each.GetComponent<UILabel>();
            if (label != null)
            {
                texts[label] = label.text;
            }
        }
        return (active, texts);
    }

    // Only the topmost object of a change is printed, and none of the car's own parts.
    static void Compare(Snapshot before, Snapshot after, StringBuilder output)
    {
        foreach (KeyValuePair<GameObject, bool> pair in before.active)
        {
            Transform parent = pair.Key.transform.parent;
            if (pair.Value && !after.active.ContainsKey(pair.Key) && ((object)parent == null || after.active.ContainsKey(parent.gameObject)) && !InCar(pair.Key))
            {
                output.AppendLine("- " + pair.Key.name);
            }
        }
        foreach (KeyValuePair<GameObject, bool> pair in after.active)
        {
            Transform parent = pair.Key.transform.parent;
            bool isNew = !before.active.TryGetValue(pair.Key, out bool was);
            bool parentChanged = (object)parent != null && (!before.active.TryGetValue(parent.gameObject, out bool parentWas) || parentWas != after.active[parent.gameObject]);
            if ((isNew ? pair.Value : was != pair.Value) && !parentChanged && !InCar(pair.Key))
            {
                output.AppendLine((pair.Value ? "+ " : "- ") + pair.Key.name);
            }
        }
        foreach (KeyValuePair<UILabel, string> pair in after.texts)
        {
            string old = before.texts.TryGetValue(pair.Key, out string text) ? text : "";
            if (old != pair.Value)
            {
                output.AppendLine(pair.Key.name + ": " + (old == "" ? "\"\"" : old) + " -> " + (pair.Value == "" ? "\"\"" : pair.Value));
            }
        }
    }

    static bool InCar(GameObject gameObject)
    {
        return TheManager.carObject != null && gameObject != TheManager.carObject && gameObject.transform.root == TheManager.carObject.transform;
    }
}
