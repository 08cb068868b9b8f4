/*
 * Subclasses the plugin's event handler and overrides every callback it lists (rating prompt, app
 * of the day, game-services sign-in, state and achievements, billing support, interstitial ads)
 * with an empty body, so these events arrive and are ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using static AndroidPlugin.GameServices.Achievements;

public class MyEventHandler : AndroidPlugin.EventHandler {
    public override void Mmusia_onAsk4RateClickYes(){}
    public override void Mmusia_onAsk4RateClickNeverAgain(){}
    public override void Mmusia_onAsk4RateClickLater(){}
    
    public override void Mmusia_AppOfTheDayReady(string key){}
    
    public override void GameServices_onSignInFailed(){}
    public override void GameServices_onSignInSucceeded(){}
    /// <summary>
    /// Both the local and the server copy of the state reach this method, and neither is used.
    /// </summary>
    public override void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData){}
    public override void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data){}
    public override void GameServices_onAchievementsLoaded(int statusCode, List<Achievement> data){}
    
    public override void Inapp_onBillingSupported(string yesNo){}
    
    public override void Adskit_onInterstitialAdClosed(int index){}
    public override void Adskit_onInterstitialAdLoaded(int index){}
}
