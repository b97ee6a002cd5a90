// Stand-in for PlayerPrefsX (ArrayPrefs2): a colour kept in PlayerPrefs as four floats key_r, key_g, key_b, key_a; an unset colour reads back as (0, 0, 0, 0).
using UnityEngine;

public static class PlayerPrefsX
{
    public static Color GetColor(string key)
    {
        return new Color(
            PlayerPrefs.GetFloat(key + "_r"),
            PlayerPrefs.GetFloat(key + "_g"),
            PlayerPrefs.GetFloat(key + "_b"),
            PlayerPrefs.GetFloat(key + "_a"));
    }

    public static void SetColor(string key, Color color)
    {
        PlayerPrefs.SetFloat(key + "_r", color.r);
        PlayerPrefs.SetFloat(key + "_g", color.g);
        PlayerPrefs.SetFloat(key + "_b", color.b);
        PlayerPrefs.SetFloat(key + "_a", color.a);
    }
}
