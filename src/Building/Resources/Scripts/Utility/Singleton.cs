/*
 * Returns one component of type T, reusing the cached one, else the first found in the scene, else
 * one created on a new GameObject.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance = null;

    public static T GetInstance
    {
        get
        {
            // Unity reports destroyed objects as null here, so the lookup runs again.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
                if (instance == null)
                {
                    GameObject o = new GameObject();
                    o.name = typeof(T).FullName;
                    instance = o.AddComponent(typeof(T)) as T;
                }
            }
            return instance;
        }
    }
}
