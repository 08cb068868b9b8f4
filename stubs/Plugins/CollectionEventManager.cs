// Stand-in for the publisher's plug-in event hub (CollectionEventManager): the Game Services sign-in events.
using System;

public static class CollectionEventManager
{
    public static event Action eventGameServices_onSignInSucceeded;
    public static event Action eventGameServices_onSignInFailed;
    public static event Action eventGameServices_onSignInCanceled;

    // Raised by AndroidPlugin.GameServices.signIn.
    internal static void RaiseSignInSucceeded()
    {
        if (eventGameServices_onSignInSucceeded != null)
        {
            eventGameServices_onSignInSucceeded();
        }
    }
}
