// Stand-in for the framework's MonoSingleton<T>: Instance makes the component on first use, keeps it across scenes, calls Init once.
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                instance = go.AddComponent<T>();
                instance.Init();
            }
            return instance;
        }
    }

    protected virtual void Init() { }
}
