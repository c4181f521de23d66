/// <summary>
/// Gives each subclass a static accessor that finds its instance with FindObjectOfType when first
/// needed or on Awake, and caches that instance and its transform. The cache is searched again
/// whenever the stored instance reads as null, for example after it has been destroyed.
/// </summary>
public class MonoBehaviourSingleton<T> : UnityEngine.MonoBehaviour
	where T : UnityEngine.MonoBehaviour
{
	#region Fields

	private static T _instance;

	private static UnityEngine.Transform _cachedTransform;

	#endregion Fields

	#region Events

	private void Awake()
	{
		Cach();
	}

	#endregion Events

	#region Properties

	public static T Instance
	{
		get
		{
			Cach();
			return _instance;
		}
	}

	public static UnityEngine.Transform CachedTransform
	{
		get
		{
			Cach();
			return _cachedTransform;
		}
	}

	#endregion Properties

	#region Operations

	private static void Cach()
	{
		if (_instance == null)
		{
			_instance = (T)FindObjectOfType(typeof(T));

			if (_instance != null)
			{
				_cachedTransform = _instance.transform;
			}
		}
	}

	#endregion Operations
}
