using UnityEngine;

namespace Game
{
    /// <summary>
    /// Kept across scenes by TSingleton's default Single type.
    /// </summary>
    public class Singleton<T> : TSingleton<T> where T : Object
    {
    }
}
