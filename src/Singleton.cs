using UnityEngine;

/// <summary>
/// One instance of T, created on its own GameObject on first use and kept through level loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (!instance)
			{
				GameObject singleton = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(singleton);
				instance = singleton.AddComponent<T>();
			}
			return instance;
		}
	}
}
