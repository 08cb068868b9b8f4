using System;
using UnityEngine;

/// <summary>
/// A bool saved in PlayerPrefs under key as 1 for true and 0 for false.
/// </summary>
[Serializable]
public class PlayerPreferenceBool
{
    public string key;
    public bool defaultValue;

    public bool val
    {
        get
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }
}
