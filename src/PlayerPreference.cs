using System;
using UnityEngine;

/// <summary>
/// An int saved in PlayerPrefs under key; every read and write goes to PlayerPrefs, so two
/// instances with the same key share the value.
/// </summary>
[Serializable]
public class PlayerPreference
{
    public string key;
    public int defaultValue;

    public int val
    {
        get
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }
        set
        {
            PlayerPrefs.SetInt(key, value);
        }
    }
}
