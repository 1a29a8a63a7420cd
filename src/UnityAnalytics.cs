/*
 * Sends custom events to Unity Analytics, with one static method per tracked action. Each method
 * builds a fresh dictionary holding a single parameter and passes it, with a fixed event name, to
 * Analytics.CustomEvent.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public static class UnityAnalytics {

    public static void OnGameOver(GameMode gamemode) {
        string EventName = "GameOver";
        Dictionary<string, System.Object> paramEvent = new Dictionary<string, object>();
        // The game mode is sent in its string form, through string concatenation.
        paramEvent.Add("gamemode", gamemode+"");
        Analytics.CustomEvent(EventName, paramEvent);
    }

    /// <summary>
    /// Same payload shape as OnGameOver; only the event name differs.
    /// </summary>
    public static void OnStartMatch(GameMode gamemode) {
        string EventName = "StartMatch";
        Dictionary<string, System.Object> paramEvent = new Dictionary<string, object>();
        paramEvent.Add("gamemode", gamemode+"");
        Analytics.CustomEvent(EventName, paramEvent);
    }

    /// <summary>
    /// The button name is passed through unchanged under the "button" key, the same key that
    /// OnClickRateUs and OnClickPromotion use.
    /// </summary>
    public static void OnClickButton(string btnName) {
        string EventName = "ClickButton";
        Dictionary<string, System.Object> paramEvent = new Dictionary<string, object>();
        paramEvent.Add("button", btnName);
        Analytics.CustomEvent(EventName, paramEvent);
    }

    public static void OnShare(GameMode gamemode) {
        // Uses the same "OnShare" event name and "share" key as OnMainMenuShare. The value tells
        // them apart: the game mode here, the fixed text there.
        string EventName = "OnShare";
        Dictionary<string, System.Object> paramEvent = new Dictionary<string, object>();
        paramEvent.Add("share", gamemode+"");
        Analytics.CustomEvent(EventName, paramEvent);
    }

    public static void OnMainMenuShare() {
        string EventName = "OnShare";
        Dictionary<string, System.Object> paramEvent = new Dictionary<string, object>();
        paramEvent.Add("share", "MainMenuShare");
        Analytics.CustomEvent(EventName, paramEvent);
    }

    /// <summary>
    /// Called without an argument, the button value is "RateUs".
    /// </summary>
    public static void OnClickRateUs(string btnName = "RateUs") {
        string EventName = "RateUs";
        Dictionary<string, System.Object> paramEvent = new Dictionary<string, object>();
        paramEvent.Add("button", btnName);
        Analytics.CustomEvent(EventName, paramEvent);
    }

    public static void OnClickPromotion(string btnName) {
        string EventName = "Promotion";
        Dictionary<string, System.Object> paramEvent = new Dictionary<string, object>();
        paramEvent.Add("button", btnName);
        Analytics.CustomEvent(EventName, paramEvent);
    }

    /// <summary>
    /// Event name, key and value are the same text, so this event and the two after it carry no
    /// varying data.
    /// </summary>
    public static void BuyNoAds() {
        string EventName = "BuyNoAds";
        Dictionary<string, System.Object> paramEvent = new Dictionary<string, object>();
        paramEvent.Add("BuyNoAds", "BuyNoAds");
        Analytics.CustomEvent(EventName, paramEvent);
    }

    public static void LikeGame() {
        string EventName = "LikeGame";
        Dictionary<string, System.Object> paramEvent = new Dictionary<string, object>();
        paramEvent.Add("LikeGame", "LikeGame");
        Analytics.CustomEvent(EventName, paramEvent);
    }


    public static void RestoreIAP() {
        string EventName = "RestoreIAP";
        Dictionary<string, System.Object> paramEvent = new Dictionary<string, object>();
        paramEvent.Add("RestoreIAP", "RestoreIAP");
        Analytics.CustomEvent(EventName, paramEvent);
    }

    public static void MoreGame() {
        string EventName = "MoreGame";
        // Sends no parameters at all, passing null instead of a dictionary.
        Analytics.CustomEvent(EventName, null);
    }

    public static void WatchVideoAds(int id) {
        string EventName = "WatchVideoAds";
        Dictionary<string, System.Object> paramEvent = new Dictionary<string, object>();
        // Id 3 is sent as "skin_3".
        paramEvent.Add("skin", "skin_"+id);
        Analytics.CustomEvent(EventName, paramEvent);
    }

    public static void PassedLevel(int levelid) {
        string EventName = "PassedLevel";
        Dictionary<string, System.Object> paramEvent = new Dictionary<string, object>();
        // Level 5 is sent as "level_5" under the "levels" key.
        paramEvent.Add("levels", "level_" + levelid);
        Analytics.CustomEvent(EventName, paramEvent);
    }

    public static void PlayerDead(int levelid) {
        string EventName = "PlayerDead";
        Dictionary<string, System.Object> paramEvent = new Dictionary<string, object>();
        // Key and value prefix differ from PassedLevel: level 7 becomes "DeadLevel_7" under
        // "PlayerDead".
        paramEvent.Add("PlayerDead", "DeadLevel_" + levelid);
        Analytics.CustomEvent(EventName, paramEvent);
    }
}
