/*
 * Keeps a fixed set of characters, with at most one active at a time as Main. Awake hides them all
 * and then selects the first one that is a Player. Switch<T> takes the first element assignable to
 * T. Switch(Character) matches the exact runtime type and falls back to the first element.
 * PlayerLoader reactivates Main and initialises it at a position.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{

    [SerializeField]
    protected Character[] m_Character;
    public Character Main { get; set; }
    public Transform MainTransform { get; private set; }
    /// <summary>
    /// Both getter and setter need Main to be set.
    /// </summary>
    public bool Active{
        get{
            return Main.gameObject.activeSelf;
        }
        set{
            Main.gameObject.SetActive(value);
        }
    }
    public void Awake()
    {

        for (int i = 0; i < m_Character.Length; i++)
        {
            m_Character[i].gameObject.SetActive(false);
        }

        Switch<Player>();
    }


    public void Switch<T>() where T : Character
    {
        if (Main != null)
        {
            Main.gameObject.SetActive(false);
        }
        // Becomes null when no element is assignable to T.
        Main = GetPlayer<T>();

        MainTransform = Main.transform;

        Active = true;
    }

    public void PlayerLoader(Vector3 pos, LevelConfig config = null)
    {

        // Re-selects the character of the same type as Main so that it is active before Init.
        Switch(Main);
        Main.Init(pos, config);
    }

    public void Switch(Character character)
    {
        if (Main != null)
        {
            Main.gameObject.SetActive(false);
        }
        var max = m_Character.Length;
        int index = 0;
        for (int i = 0; i < max; i++)
        {
                var type = m_Character[i].GetType();
            var newType = character.GetType();
                // An exact type comparison, so a subclass does not match its base type.
                if (newType == type)
                {
                    // When nothing matches, index stays 0 and the first character is used.
                    index = i;
                    break;
                }

        }

        Main = m_Character[index];
            MainTransform = Main.transform;
        Main.gameObject.SetActive(true);
    }

    T GetPlayer<T>() where T : Object
    {
        int max = m_Character.Length;
        for (int i = 0; i < max; i++)
        {
            // The as cast also accepts subclasses of T; array order decides among several matches.
            var obj = m_Character[i] as T;
            if (obj != null)
            {
                return obj;
            }
        }
        return default(T);
    }


}
