/*
 * Stores the Save Me count in PlayerPrefs. Reading before any write yields 5, and a negative
 * assignment is ignored, leaving the stored count unchanged.
 */
using UnityEngine;

public class ProfileManager
{
    const string KEY_SAVE_ME = "SaveMeKeyNum";
    const int SaveMeDefault = 5;
    public int SaveMe
    {
        get
        {
            return PlayerPrefs.GetInt(KEY_SAVE_ME, SaveMeDefault);
        }
        set
        {
            if (value >= 0)
            {
                PlayerPrefs.SetInt(KEY_SAVE_ME, value);
            }
        }
    }
}
