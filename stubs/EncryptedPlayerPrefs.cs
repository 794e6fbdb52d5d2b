// Stand-in for EncryptedPlayerPrefs: ints kept through PlayerPrefs under their own key names. The
// keys the scripts set stay the placeholders they are, and no cipher is written: values are plain.
using UnityEngine;

public static class EncryptedPlayerPrefs
{
    public static string[] keys;

    /// <summary>The saved value, defaultValue (0 when not given) when unset.</summary>
    public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }

    public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
}
