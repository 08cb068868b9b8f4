/*
 * Abstract base for the screen HUDs; each one supplies its own Show and Hide.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class Hud : MonoBehaviour
{
    public bool HasAds;
    public abstract void Show();
    public abstract void Hide();
}
