/*
 * Holds one promoted game's store ids and image references, and reports per platform whether a
 * store id is set.
 */
using System;
using UnityEngine;

[Serializable]
public class GamePromo
{
    public string name;
    public string android_id;
    public string ios_id;
    public string image_portrait;
    public string image_landscape;
    public string image_icon;

    public GamePromo () {}

    /// <summary>
    /// An id counts as available whenever it differs from the empty string; the iOS check works the
    /// same way.
    /// </summary>
    public bool IsAndroidAvailable ()
    {
        return android_id != string.Empty;
    }

    public bool IsIOSAvailable ()
    {
        return ios_id != string.Empty;
    }
}
