using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    /// <summary>The instance whose Awake ran last; when that one is gone, any active one in the scene.</summary>
    public static T Instance
    {
        get { return instance == null ? FindObjectOfType<T>() : instance; }
    }

    public virtual void Awake()
    {
        instance = this as T;
    }
}
