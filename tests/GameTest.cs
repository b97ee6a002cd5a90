using UnityEngine;

// Starts the example's gameplay scene with fresh saved data; the seed runs before the start.
public abstract class GameTest
{
    protected GameTest(System.Action seed = null)
    {
        PlayerPrefs.DeleteAll();
        seed?.Invoke();
        Host.Boot();
        Assert0();
    }

    protected static MenuController Menu
    {
        get { return Host.Get<MenuController>(); }
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Execute(command);
        }
    }

    protected static string Text(string label)
    {
        return Host.Find(label).GetComponent<UILabel>().text;
    }

    protected static bool Shown(string name)
    {
        GameObject found = Host.Find(name);
        return found != null && found.activeInHierarchy;
    }

    protected static void Assert0()
    {
        Xunit.Assert.Empty(Engine.exceptions);
    }
}
