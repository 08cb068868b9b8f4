// Stand-in for the publisher's Android plug-in (AndroidPlugin: EventHandler, Core, GameServices): signs in and out here, logs each request.
using System.Collections.Generic;

namespace AndroidPlugin
{
    // Receives the plug-in's callbacks; a game subclass overrides the ones it wants.
    public abstract class EventHandler
    {
        public virtual void Mmusia_onAsk4RateClickYes() {}
        public virtual void Mmusia_onAsk4RateClickNeverAgain() {}
        public virtual void Mmusia_onAsk4RateClickLater() {}

        public virtual void Mmusia_AppOfTheDayReady(string key) {}

        public virtual void GameServices_onSignInFailed() {}
        public virtual void GameServices_onSignInSucceeded() {}
        public virtual void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData) {}
        public virtual void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data) {}
        public virtual void GameServices_onAchievementsLoaded(int statusCode, List<GameServices.Achievements.Achievement> data) {}

        public virtual void Inapp_onBillingSupported(string yesNo) {}

        public virtual void Adskit_onInterstitialAdClosed(int index) {}
        public virtual void Adskit_onInterstitialAdLoaded(int index) {}
    }

    public static class Core
    {
        // This build is not the Amazon one.
        public static bool IsAmazon()
        {
            return false;
        }
    }

    public static class GameServices
    {
        private static bool signedIn;

        public static bool isSignedIn()
        {
            return signedIn;
        }

        // Signing in always succeeds here; the result comes back through CollectionEventManager.
        public static void signIn()
        {
            System.Console.WriteLine("GameServices.signIn()");
            signedIn = true;
            CollectionEventManager.RaiseSignInSucceeded();
        }

        public static void signOut()
        {
            System.Console.WriteLine("GameServices.signOut()");
            signedIn = false;
        }

        public static class Achievements
        {
            public class Achievement
            {
            }

            public static void show()
            {
                System.Console.WriteLine("GameServices.Achievements.show()");
            }
        }

        public static class Leaderboards
        {
            public static void showAll()
            {
                System.Console.WriteLine("GameServices.Leaderboards.showAll()");
            }
        }
    }
}
