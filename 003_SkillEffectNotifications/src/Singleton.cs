/*
 * Lazily creates one T through its parameterless constructor on first read. The setter replaces
 * the instance only when one already exists.
 */
using UnityEngine;

public abstract class Singleton<T> where T : class, new()
{
    private static volatile T _instance;

    public static T instance
    {
        get
        {
            if (Singleton<T>._instance == null)
            {
                Singleton<T>._instance = new T();
            }

            return Singleton<T>._instance;
        }
        set
        {
            if (Singleton<T>._instance != null)
            {
                Singleton<T>._instance = value;
            }
        }
    }
}
