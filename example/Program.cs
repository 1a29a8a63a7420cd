// The engine's part: loads the scene named on the command line, runs frames for the seconds
// given, delivers each Name@second as a click or tap on the active object of that name, then
// prints the texts and sprites shown.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "MenuScene";
        float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 10f;
        var clicks = new List<KeyValuePair<float, string>>();
        for (int i = 2; i < args.Length; i++)
        {
            int at = args[i].LastIndexOf('@');
            clicks.Add(new KeyValuePair<float, string>(float.Parse(args[i].Substring(at + 1), CultureInfo.InvariantCulture), args[i].Substring(0, at)));
        }
        clicks.Sort((a, b) => a.Key.CompareTo(b.Key));
        Scenes.Register();
        Host.LoadScene(scene);
        int next = 0;
        string shown = null;
        for (float t = 0; t < seconds - 1e-4f; t += Host.FrameTime)
        {
            for (; next < clicks.Count && clicks[next].Key <= t + 1e-4f; next++)
            {
                Debug.Log("Click " + clicks[next].Value + (Host.Click(clicks[next].Value) ? "" : " (no such active object)"));
            }
            Host.Step();
            var now = Shown();
            if (now != shown)
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "[{0:F2}s] {1} shows: {2}", t + Host.FrameTime, Host.ActiveScene, now));
            shown = now;
        }
        // Unity writes PlayerPrefs to disk when the program quits.
        PlayerPrefs.Save();
        foreach (var text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
            if (text.text != string.Empty)
                Debug.Log(text.name + ": " + text.text);
        foreach (var image in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Image>())
            if (image.sprite != null && image.gameObject.activeInHierarchy)
                Debug.Log(image.name + " sprite: " + image.sprite.name);
    }

    /// <summary>The popups on screen, as a player would see them.</summary>
    static string Shown()
    {
        var names = new List<string>();
        foreach (var popup in UnityEngine.Object.FindObjectsOfType<Game.Popup>())
            if (!popup.IsHided)
                names.Add(popup.name);
        return names.Count == 0 ? "(no popup)" : string.Join(", ", names);
    }
}
