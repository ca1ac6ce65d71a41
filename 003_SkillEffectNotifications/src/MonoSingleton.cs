/*
 * Gives a MonoBehaviour subclass T one shared instance: the cached one, else one found in the
 * scene, else one created on a new GameObject named after T.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static volatile T _instance;


    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                {
                    var gameObject = new GameObject(typeof(T).Name, typeof(T));
                    _instance = gameObject.GetComponent<T>();
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Keeps the object across scene loads; overrides must call base to keep this.
    /// </summary>
    public virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
