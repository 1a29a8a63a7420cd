using UnityEngine;

namespace Game
{
    /// <summary>
    /// Finds the scene's UI among its children, inactive ones too.
    /// </summary>
    public class UICaller : SingletonStatic<UICaller>
    {
        public T GetUI<T>() where T : Component
        {
            return GetComponentInChildren<T>(true);
        }
    }
}
