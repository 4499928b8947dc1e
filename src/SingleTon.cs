using UnityEngine;

/// <summary>
/// The one live object of type T (subclasses count): the one the scene holds, else one made on a
/// new GameObject named after T, standing for the object the scene would hold.
/// </summary>
public class SingleTon<T> : MonoBehaviour
{
	private static T _Instance;

	public static T Instance
	{
		get
		{
			if ((_Instance as Object) == null)
			{
				_Instance = (T)(object)FindObjectOfType(typeof(T));

				if ((_Instance as Object) == null && !SceneBound())
					_Instance = (T)(object)new GameObject(typeof(T).Name).AddComponent(typeof(T));
			}

			return _Instance;
		}
	}

	/// <summary>
	/// A battle manager drives its own scene, and UnitMgr holds that scene's units: where the scene
	/// holds none, there is none (HeroBtn, HeroAndFairyMgr and BottomUIMgr test for one to know the
	/// scene).
	/// </summary>
	private static bool SceneBound()
	{
		if (typeof(T) == typeof(UnitMgr))
			return true;

		for (System.Type t = typeof(T); t != null; t = t.BaseType)
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(BattleMgr<>))
				return true;

		return false;
	}

	protected virtual void Awake()
	{
		if ((_Instance as Object) == null)
			_Instance = (T)(object)this;
	}
}
