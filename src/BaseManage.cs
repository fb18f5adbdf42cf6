/*
 * Lazily adds one component per subclass to a shared, scene-persistent AllManage object, finding
 * or creating it; OnDestroy clears the cache so the next Manage access adds a fresh one.
 */
using UnityEngine;

public abstract class BaseManage<T> : MonoBehaviour where T : BaseManage<T>
{
    private static T _manage;
    public static T Manage
    {
        get
        {
			if (_manage == null)
			{
				GameObject go = GameObject.Find("AllManage");
				if (go == null) {
					go = new GameObject();
					go.name = "AllManage";
					DontDestroyOnLoad (go);
				}
                _manage = go.AddComponent<T>();
            }
            return _manage;
        }
    }

    private void OnDestroy()
    {
        _manage = null;
    }
}
