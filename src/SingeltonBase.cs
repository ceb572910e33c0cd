/*
 * Gives each component type T a single instance that persists across scene loads. Instance finds
 * an existing T, or creates one on a hidden GameObject. Awake keeps the first instance and
 * destroys any later duplicate GameObject.
 */
using UnityEngine;

public class  SingeltonBase<T>: MonoBehaviour where T : Component {
    private static T _instance;
    
    public static T Instance {
        get  {
            if (_instance == null)  {
                _instance = (T)FindObjectOfType(typeof(T));
                if (_instance == null)  {
                    var go = new GameObject();
					// The created holder is hidden and is not saved.
					go.hideFlags = HideFlags.HideAndDontSave;
                    _instance = go.AddComponent(typeof(T)) as T;
                }
            }
            return _instance;
        }
    }
 
    public virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);
        if(_instance == null)
        {
            _instance = this as T;
        }
        else if(_instance != this as T)
        {
            Destroy(gameObject);
        }       
    }
}
