/*
 * Generic singleton base that survives scene loads: Instance reuses an existing T or creates one
 * on a new GameObject, and Awake keeps the first instance while destroying the GameObject of any
 * later duplicate.
 */
using UnityEngine;

public class PersistentSingleton<T> : MonoBehaviour where T : Component
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = FindObjectOfType<T>();
				if( _instance == null )
				{
					GameObject obj = new GameObject();
					DontDestroyOnLoad( obj );
					_instance = obj.AddComponent<T>();
				}
			}
			return _instance;
		}
	}

	public virtual void Awake()
	{
		DontDestroyOnLoad( gameObject );

		if( _instance == null )
		{
			#pragma warning disable CS0252
			_instance = this as T;
			#pragma warning restore CS0252
		}
		else if( _instance != this )
		{
			Destroy( gameObject );
		}
	}
}
