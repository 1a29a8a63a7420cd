/*
 * Keeps one instance of T: the first copy to run Awake becomes Instance, and later copies destroy
 * their game object. Instance can also find a copy in the scene on first use. SingletonType.Single
 * keeps the instance across scene loads.
 */
using UnityEngine;

public class TSingleton<T> : MonoBehaviour where T : Object {
    #region Singleton Static Instance
    [SerializeField]
    SingletonType m_SingletonType = SingletonType.Single;

    /// <summary>
    /// Static, so it holds the setting from the most recent Awake.
    /// </summary>
    static SingletonType m_TypeRef;

    static T m_Instance;
	public static T Instance {
		get {
			if (m_Instance == null) {
				m_Instance = FindObjectOfType<T>();
				if (m_TypeRef == SingletonType.Single) {
					// With no instance in the scene this is DontDestroyOnLoad(null), which Unity
					// reports as an error.
					DontDestroyOnLoad (m_Instance);
				}
			}
			return m_Instance;
		}
	}

	#endregion

    public virtual void Awake ()
	{
		#region Singleton
		m_TypeRef = m_SingletonType;
		if (m_Instance == null) {
			m_Instance = this as T;
			if (m_TypeRef == SingletonType.Single) {
				DontDestroyOnLoad (this);
			}
		} else {
			if (this != m_Instance)
				Destroy (this.gameObject);
		}	
		#endregion
	}

	public virtual void OnDestroy ()
	{
		if (m_Instance == this)
			m_Instance = null;
	}
}
