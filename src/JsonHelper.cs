using System.Collections.Generic;
using UnityEngine;

public static class JsonHelper
{
    /// <summary>
    /// The "Data" list of {"Data":[...]}.
    /// </summary>
    public static List<T> ToList<T>(string json)
    {
        return JsonUtility.FromJson<JsonWrapper<T>>(json).Data;
    }
}
