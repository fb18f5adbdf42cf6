/*
 * Generic MonoBehaviour base that gives each subclass a static Interface pointing to the latest
 * awakened instance.
 */
using UnityEngine;

public abstract class SingleClass<T> : MonoBehaviour where T : SingleClass<T>
{
	private static T _interface = null;

	public static T Interface
	{
		get
		{
			return _interface;
		}
	}
	
	protected void Awake()
	{
		// A later instance replaces the stored reference.
		_interface = this as T;
	}
	
	protected void OnDestroy()
	{
		// Only the current instance clears the reference.
		if (_interface == this)
		{
			_interface =null;
		}
	}
}
