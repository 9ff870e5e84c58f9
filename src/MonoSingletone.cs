using UnityEngine;

/// <summary>
/// First Awake keeps the instance and survives scene loads when it is a root object; any later
/// instance, while the kept one lives, disables and destroys itself and leaves IsFirst false for
/// subclasses.
/// </summary>
public class MonoSingletone<T> : MonoBehaviour where T : class {
    public static T _inst;
    public static T inst {
        get {
            return _inst;
        }
    }
    protected bool IsFirst;

    protected virtual void Awake () {
        // Compared as an engine object, so an instance destroyed with its scene counts as gone.
        if ((_inst as Object) == null) {
            IsFirst = true;
            _inst = GetComponent<T>();
            if (transform.parent == null)
                DontDestroyOnLoad(gameObject);
        } else {
            IsFirst = false;
            enabled = false;
            Destroy(gameObject);
            return;
        }
    }

}
