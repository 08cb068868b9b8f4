// Stand-in for the publisher's "app of the day" button (AppOfTheDayU5): logs the click.
using UnityEngine;

public class AppOfTheDayU5 : MonoBehaviour
{
    public void Clicked()
    {
        System.Console.WriteLine("AppOfTheDayU5.Clicked()");
    }
}
