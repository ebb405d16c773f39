using UnityEngine;

/// <summary>
/// Base of the scene's managers: Instance finds the scene's T and keeps it while it lives.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
