using System.Collections.Generic;

/// <summary>
/// A JSON list under "Data", since JsonUtility reads only objects at the top level.
/// </summary>
[System.Serializable]
public class JsonWrapper<T>
{
    public List<T> Data;
}
