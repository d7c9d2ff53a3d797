using UnityEngine;

/// <summary>
/// Base of the game's managers: one object per type, the one in the scene or else one created on
/// first use. A manager at the root of its scene lives on across scene loads.
/// </summary>
public class SingletonBase<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
				if (_instance == null)
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _instance;
		}
	}

	public static T instance
	{
		get { return Instance; }
	}

	private void Awake()
	{
		// A second copy of a manager removes itself and leaves the first in charge.
		if (_instance != null && _instance != this)
		{
			Destroy(this);
			return;
		}
		_instance = this as T;
		if (transform.parent == null)
			DontDestroyOnLoad(gameObject);
		OnAwake();
	}

	protected virtual void OnAwake()
	{
	}
}
