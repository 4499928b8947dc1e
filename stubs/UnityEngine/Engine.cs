// Stand-in for the Unity engine's player loop: the live objects, the messages it sends them
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy), coroutines,
// Invoke timers, Destroy, scene loads, prefab cloning and the inspector's serialized fields. Time
// is simulated: each frame advances the clock by Step, scaled by Time.timeScale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Seconds of game time one frame stands for, before Time.timeScale.
		/// </summary>
		public static float Step = 0.05f;

		/// <summary>
		/// Real seconds a frame waits at most for a request that is out (a test of a silent server
		/// shortens it).
		/// </summary>
		public static float NetworkWait = 0.05f;

		/// <summary>
		/// Length of a serialized array field that the scene table does not give.
		/// </summary>
		public static int DefaultArrayLength = 20;

		/// <summary>
		/// Every error and exception logged, as Unity's console would show it.
		/// </summary>
		public static readonly List<string> Errors = new List<string>();

		private class Invocation
		{
			public MonoBehaviour _Owner;
			public string _Name;
			public float _Time;
			public float _Repeat;
		}

		private static readonly List<GameObject> _Objects = new List<GameObject>();
		private static readonly List<Behaviour> _Behaviours = new List<Behaviour>();
		private static readonly List<Coroutine> _Coroutines = new List<Coroutine>();
		private static readonly List<Invocation> _Invokes = new List<Invocation>();
		private static readonly List<Object> _PendingDestroy = new List<Object>();
		internal static readonly List<WWW> _PendingWWW = new List<WWW>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> _Methods = new Dictionary<(Type, string, int), MethodInfo>();
		private static string _PendingScene;
		private static bool _MakingAsset;

		internal static string _ActiveScene = string.Empty;

		public static int FrameCount { get; private set; }

		// **** Frame loop

		/// <summary>
		/// Runs one frame: Start, FixedUpdate, Update, coroutines, Invoke timers and LateUpdate of
		/// every active component, then the deferred destroys and scene load.
		/// </summary>
		public static void Frame()
		{
			WaitForNetwork();

			Time.unscaledDeltaTime = Step;
			Time.deltaTime = Step * Time.timeScale;
			Time.time += Time.deltaTime;
			// realtimeSinceStartup grows by Step each frame here, not by wall-clock time as in
			// Unity, so it counts simulated seconds even while a frame waits on the network.
			Time.realtimeSinceStartup += Step;
			++FrameCount;
			Input.BeginFrame();

			foreach (Behaviour b in _Behaviours.ToArray())
			{
				if (Alive(b) && b._EnabledCalled && !b._Started)
				{
					b._Started = true;
					object r = Call(b, "Start");
					if (r is IEnumerator e && b is MonoBehaviour mb)
						StartCoroutine(mb, e, "Start");
				}
			}

			// FixedUpdate runs exactly once per frame while timeScale is above zero, and inside it
			// Time.deltaTime is still the frame's scaled Step. Unity instead runs FixedUpdate as
			// many times as its fixed timestep fits into the elapsed time, which can be zero or
			// several, and gives the fixed timestep there.
			if (Time.timeScale > 0)
				Broadcast("FixedUpdate");
			Broadcast("Update");
			RunCoroutines();
			RunInvokes();
			Broadcast("LateUpdate");

			EndOfFrame();
		}

		/// <summary>
		/// Runs frames for _Seconds of unscaled game time.
		/// </summary>
		public static void Run(float _Seconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(_Seconds / Step - 1e-4));
			for (int i = 0; i < frames && !Application._QuitRequested; ++i)
				Frame();
		}

		/// <summary>
		/// Runs frames until _Condition holds or _MaxSeconds of unscaled game time have passed;
		/// returns whether it held.
		/// </summary>
		public static bool RunUntil(Func<bool> _Condition, float _MaxSeconds)
		{
			float end = Time.realtimeSinceStartup + _MaxSeconds;
			while (!_Condition())
			{
				if (Time.realtimeSinceStartup >= end || Application._QuitRequested)
					return false;
				Frame();
			}
			return true;
		}

		/// <summary>
		/// Destroys every object, the kept ones too, and resets the clock: a fresh start of the
		/// player, as a test needs.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in _Objects.ToArray())
				if (go.transform.parent == null)
					DoDestroy(go);
			_Objects.Clear();
			_Behaviours.Clear();
			_Coroutines.Clear();
			_Invokes.Clear();
			_PendingDestroy.Clear();
			_PendingWWW.Clear();
			_PendingScene = null;
			_ActiveScene = string.Empty;
			Errors.Clear();
			Time.time = 0;
			Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Application._QuitRequested = false;
			SceneManager.ClearHandlers();
		}

		/// <summary>
		/// Network replies come in real time: while a request is out, a frame waits up to
		/// NetworkWait of real time for it, so game time does not race past a live server.
		/// </summary>
		private static void WaitForNetwork()
		{
			_PendingWWW.RemoveAll(w => w.isDone);
			if (_PendingWWW.Count > 0)
				Task.WaitAny(_PendingWWW.Select(w => (Task)w._Task).ToArray(), TimeSpan.FromSeconds(NetworkWait));
		}

		private static void Broadcast(string _Message)
		{
			foreach (Behaviour b in _Behaviours.ToArray())
				if (Alive(b) && b._EnabledCalled && b._Started)
					Call(b, _Message);
		}

		private static void EndOfFrame()
		{
			while (_PendingDestroy.Count > 0)
			{
				Object[] list = _PendingDestroy.ToArray();
				_PendingDestroy.Clear();
				foreach (Object o in list)
					DoDestroy(o);
			}

			if (_PendingScene != null)
			{
				string scene = _PendingScene;
				_PendingScene = null;
				LoadScene(scene);
			}
		}

		// **** Objects

		internal static void Register(GameObject _Obj)
		{
			if (_MakingAsset)
				_Obj._IsAsset = true;
			else
				_Objects.Add(_Obj);
		}

		internal static bool Alive(Object _Obj)
		{
			return !ReferenceEquals(_Obj, null) && !_Obj._Destroyed;
		}

		internal static Component AddComponent(GameObject _Obj, Type _Type, Component _Copy)
		{
			Component c = _Copy ?? (Component)Activator.CreateInstance(_Type, true);
			c._GameObject = _Obj;
			_Obj._Components.Add(c);
			if (c is Behaviour b && !_Obj._IsAsset)
				_Behaviours.Add(b);
			if (_Copy == null)
			{
				// Unity's AddComponent leaves empty object-reference fields null. Fill instead
				// hands them placeholder objects, and arrays of such types get the scene table's
				// length or DefaultArrayLength rather than staying empty.
				Fill(c);
				Player.SceneTable.Inspect(c);
			}
			if (_Obj.activeInHierarchy && !_Obj._IsAsset)
				Activate(c);
			return c;
		}

		private static void Activate(Component _Component)
		{
			if (!(_Component is Behaviour b) || b._Destroyed)
				return;
			if (!b._Awoken)
			{
				b._Awoken = true;
				Call(b, "Awake");
			}
			if (b._Enabled && !b._EnabledCalled && Alive(b) && b.gameObject.activeInHierarchy)
			{
				b._EnabledCalled = true;
				Call(b, "OnEnable");
			}
		}

		private static void Deactivate(Component _Component, bool _StopCoroutines)
		{
			if (!(_Component is Behaviour b))
				return;
			if (b._EnabledCalled)
			{
				b._EnabledCalled = false;
				Call(b, "OnDisable");
			}
			if (_StopCoroutines && b is MonoBehaviour mb)
				StopCoroutines(mb, c => true);
		}

		internal static void ActiveChanged(GameObject _Obj, bool _Active)
		{
			if (_Obj._IsAsset)
				return;
			foreach (Component c in _Obj._Components.ToArray())
			{
				if (_Active)
					Activate(c);
				else
					Deactivate(c, true);
			}
			foreach (Transform child in _Obj.transform._Children.ToArray())
				if (child.gameObject._ActiveSelf)
					ActiveChanged(child.gameObject, _Active);
		}

		internal static void EnabledChanged(Behaviour _Behaviour)
		{
			if (_Behaviour._GameObject == null || !_Behaviour._GameObject.activeInHierarchy || _Behaviour._GameObject._IsAsset)
				return;
			if (_Behaviour._Enabled)
				Activate(_Behaviour);
			else
				Deactivate(_Behaviour, false);
		}

		internal static void ParentChanged(GameObject _Obj)
		{
			bool asset = _Obj.transform.parent != null && _Obj.transform.parent.gameObject._IsAsset;
			if (_Obj._IsAsset && !asset && !_MakingAsset)
				Unasset(_Obj);
		}

		private static void Unasset(GameObject _Obj)
		{
			_Obj._IsAsset = false;
			_Objects.Add(_Obj);
			foreach (Component c in _Obj._Components)
				if (c is Behaviour b)
					_Behaviours.Add(b);
			foreach (Transform child in _Obj.transform._Children)
				Unasset(child.gameObject);
		}

		internal static void Destroy(Object _Obj)
		{
			if (Alive(_Obj) && !_PendingDestroy.Contains(_Obj))
				_PendingDestroy.Add(_Obj);
		}

		/// <summary>
		/// A Transform is not destroyed on its own here: its whole GameObject goes. Unity refuses
		/// to destroy a Transform component and logs an error.
		/// </summary>
		private static void DoDestroy(Object _Obj)
		{
			if (!Alive(_Obj))
				return;
			if (_Obj is GameObject go)
			{
				foreach (Transform child in go.transform._Children.ToArray())
					DoDestroy(child.gameObject);
				foreach (Component c in go._Components.ToArray())
					DestroyComponent(c);
				go._Destroyed = true;
				if (go.transform.parent != null)
					go.transform.parent._Children.Remove(go.transform);
				_Objects.Remove(go);
			}
			else if (_Obj is Transform t)
				DoDestroy(t.gameObject);
			else if (_Obj is Component c)
			{
				DestroyComponent(c);
				c._GameObject._Components.Remove(c);
			}
			else
				_Obj._Destroyed = true;
		}

		private static void DestroyComponent(Component _Component)
		{
			Deactivate(_Component, true);
			if (_Component is Behaviour b && b._Awoken)
				Call(b, "OnDestroy");
			_Component._Destroyed = true;
			if (_Component is Behaviour b2)
				_Behaviours.Remove(b2);
			if (_Component is MonoBehaviour mb)
				CancelInvoke(mb, null);
		}

		internal static Object FindObjectOfType(Type _Type)
		{
			foreach (GameObject go in _Objects)
				if (go.activeInHierarchy)
					foreach (Component c in go._Components)
						if (_Type.IsInstanceOfType(c) && !c._Destroyed)
							return c;
			return null;
		}

		/// <summary>
		/// Every live component of a type, active or not (the host and tests read screens with it).
		/// </summary>
		public static List<T> FindAll<T>(bool _IncludeInactive)
		{
			List<T> list = new List<T>();
			foreach (GameObject go in _Objects)
				if (_IncludeInactive || go.activeInHierarchy)
					foreach (Component c in go._Components)
						if (c is T t && !c._Destroyed)
							list.Add(t);
			return list;
		}

		internal static GameObject Find(string _Name)
		{
			// Only an exact match of the whole name counts. Unity's GameObject.Find also takes a
			// path of parent and child names joined by slashes, which this stub reads as one plain
			// name.
			return _Objects.FirstOrDefault(go => go.name == _Name && go.activeInHierarchy);
		}

		/// <summary>
		/// Builds a prefab asset: an object outside the scene, never updated, that Instantiate copies.
		/// </summary>
		public static GameObject MakeAsset(string _Name, Action<GameObject> _Build)
		{
			bool was = _MakingAsset;
			_MakingAsset = true;
			try
			{
				GameObject go = new GameObject(_Name);
				_Build(go);
				return go;
			}
			finally
			{
				_MakingAsset = was;
			}
		}

		/// <summary>
		/// Instantiate: copies the object, its children and its components' fields; references into
		/// the copied tree point at the copies.
		/// </summary>
		internal static GameObject Clone(GameObject _Source)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(_Source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
			{
				if (!(pair.Value is Component c) || c is Transform)
					continue;
				// Every instance field is remapped here, private and non-serialized ones too.
				// Unity's Instantiate copies and remaps only serialized fields and leaves the rest
				// at their initial values.
				foreach (FieldInfo f in Fields(c.GetType()))
					f.SetValue(c, Remap(f.GetValue(c), map));
			}
			Transform t = copy.transform;
			t.localPosition = _Source.transform.position;
			t.localRotation = _Source.transform.rotation;
			if (copy.activeInHierarchy)
				ActivateTree(copy);
			return copy;
		}

		private static GameObject CloneTree(GameObject _Source, Transform _Parent, Dictionary<Object, Object> _Map)
		{
			GameObject go = new GameObject(_Parent == null ? _Source.name + "(Clone)" : _Source.name);
			go._ActiveSelf = _Source._ActiveSelf;
			go.layer = _Source.layer;
			go.tag = _Source.tag;
			_Map[_Source] = go;
			_Map[_Source.transform] = go.transform;
			if (_Parent != null)
			{
				go.transform.AttachTo(_Parent);
			}
			go.transform.localPosition = _Source.transform.localPosition;
			go.transform.localRotation = _Source.transform.localRotation;
			go.transform.localScale = _Source.transform.localScale;
			foreach (Component c in _Source._Components)
			{
				if (c is Transform)
					continue;
				Component copy = (Component)c.ShallowCopy();
				copy._Destroyed = false;
				if (copy is Behaviour b)
				{
					b._Awoken = false;
					b._Started = false;
					b._EnabledCalled = false;
				}
				_Map[c] = copy;
				go._Components.Add(copy);
				copy._GameObject = go;
				if (copy is Behaviour b2)
					_Behaviours.Add(b2);
			}
			foreach (Transform child in _Source.transform._Children)
				CloneTree(child.gameObject, go.transform, _Map);
			return go;
		}

		private static void ActivateTree(GameObject _Obj)
		{
			foreach (Component c in _Obj._Components.ToArray())
				Activate(c);
			foreach (Transform child in _Obj.transform._Children.ToArray())
				if (child.gameObject._ActiveSelf)
					ActivateTree(child.gameObject);
		}

		private static object Remap(object _Value, Dictionary<Object, Object> _Map)
		{
			if (_Value == null || _Value is string || _Value.GetType().IsPrimitive || _Value.GetType().IsEnum)
				return _Value;
			if (_Value is Object o)
				return _Map.TryGetValue(o, out Object m) ? m : o;
			if (_Value is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; ++i)
					copy.SetValue(Remap(copy.GetValue(i), _Map), i);
				return copy;
			}
			if (_Value is IList list && _Value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(_Value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, _Map));
				return copy;
			}
			Type type = _Value.GetType();
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_Value, null);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(copy, Remap(f.GetValue(copy), _Map));
				return copy;
			}
			return _Value;
		}

		private static IEnumerable<FieldInfo> Fields(Type _Type)
		{
			for (Type t = _Type; t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		// **** Serialized fields

		/// <summary>
		/// Gives each empty serialized field (public, or marked SerializeField) of an engine object
		/// type a placeholder: a child object carrying that type. Arrays get the length the scene
		/// table gives, or DefaultArrayLength; arrays of serializable classes get filled elements.
		/// </summary>
		internal static void Fill(object _Target)
		{
			Component owner = _Target as Component;
			foreach (FieldInfo f in SerializedFields(_Target.GetType()))
			{
				if (f.GetValue(_Target) != null && !(f.GetValue(_Target) is Array arr && arr.Length == 0))
					continue;
				Type type = f.FieldType;
				if (type.IsArray)
				{
					Type element = type.GetElementType();
					if (!Fillable(element))
						continue;
					int length = Player.SceneTable.ArrayLength(_Target.GetType(), f.Name) ?? DefaultArrayLength;
					Array array = Array.CreateInstance(element, length);
					for (int i = 0; i < length; ++i)
						array.SetValue(Placeholder(element, owner, f.Name + i), i);
					f.SetValue(_Target, array);
				}
				else if (Fillable(type))
					f.SetValue(_Target, Placeholder(type, owner, f.Name));
			}
		}

		/// <summary>
		/// Base classes' fields first, as Unity lists them.
		/// </summary>
		private static IEnumerable<FieldInfo> SerializedFields(Type _Type)
		{
			List<Type> types = new List<Type>();
			for (Type t = _Type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				types.Insert(0, t);
			foreach (Type t in types)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(HideInInspector), false) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
						yield return f;
		}

		private static bool Fillable(Type _Type)
		{
			if (typeof(Object).IsAssignableFrom(_Type))
				return !_Type.IsAbstract;
			return _Type.IsClass && _Type != typeof(string) && _Type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(_Type) && _Type.GetConstructor(Type.EmptyTypes) != null;
		}

		private static object Placeholder(Type _Type, Component _Owner, string _Name)
		{
			if (typeof(Component).IsAssignableFrom(_Type) || _Type == typeof(GameObject))
			{
				GameObject go = new GameObject(_Name);
				if (_Owner != null)
					go.transform.AttachTo(Player.SceneTable.PlaceholderParent(_Owner) ?? _Owner.transform);
				if (_Type == typeof(GameObject))
					return go;
				if (_Type == typeof(Transform))
					return go.transform;
				return go.AddComponent(_Type);
			}
			object value = Activator.CreateInstance(_Type);
			if (value is Object o)
				o.name = _Name;
			else
				Fill(value);
			return value;
		}

		// **** Messages

		internal static MethodInfo FindMethod(Type _Type, string _Name, int _Params)
		{
			if (_Methods.TryGetValue((_Type, _Name, _Params), out MethodInfo cached))
				return cached;
			MethodInfo found = null;
			for (Type t = _Type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == _Name && m.GetParameters().Length == _Params && !m.IsGenericMethod);
			_Methods[(_Type, _Name, _Params)] = found;
			return found;
		}

		private static object Call(Component _Target, string _Name)
		{
			MethodInfo m = FindMethod(_Target.GetType(), _Name, 0);
			return m == null ? null : Invoke(m, _Target, new object[0]);
		}

		private static object Invoke(MethodInfo _Method, object _Target, object[] _Args)
		{
			try
			{
				return _Method.Invoke(_Target, _Args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		/// <summary>
		/// Calls the method of that name on every component of the object, private ones too; a
		/// method with no parameter is called when a value is given, as Unity does.
		/// </summary>
		internal static void SendMessage(GameObject _Obj, string _Name, object _Value, bool _HasValue)
		{
			bool received = false;
			foreach (Component c in _Obj._Components.ToArray())
			{
				if (c._Destroyed)
					continue;
				MethodInfo m = _HasValue ? FindMethod(c.GetType(), _Name, 1) : null;
				if (m != null)
				{
					object arg = _Value;
					Type p = m.GetParameters()[0].ParameterType;
					if (arg != null && !p.IsInstanceOfType(arg) && arg is IConvertible)
						arg = Convert.ChangeType(arg, p, System.Globalization.CultureInfo.InvariantCulture);
					Invoke(m, c, new object[] { arg });
					received = true;
					continue;
				}
				m = FindMethod(c.GetType(), _Name, 0);
				if (m != null)
				{
					Invoke(m, c, new object[0]);
					received = true;
				}
			}
			if (!received)
				Debug.LogError("SendMessage " + _Name + " has no receiver on " + _Obj.name);
		}

		// **** Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour _Owner, IEnumerator _Routine, string _Name)
		{
			Coroutine co = new Coroutine { _Owner = _Owner, _Name = _Name, _Routine = _Routine };
			if (_Routine == null)
				return co;
			co._Stack.Push(_Routine);
			_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour _Owner, Func<Coroutine, bool> _Match)
		{
			foreach (Coroutine co in _Coroutines.ToArray())
				if (co._Owner == (object)_Owner && _Match(co))
				{
					co._Done = true;
					_Coroutines.Remove(co);
				}
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine co in _Coroutines.ToArray())
			{
				if (co._Done || !Alive(co._Owner) || FrameCount <= co._WaitFrame)
					continue;
				bool ready;
				switch (co._Wait)
				{
					case WaitForSeconds _:
						ready = Time.time >= co._ResumeAt;
						break;
					case WWW www:
						ready = www.isDone;
						break;
					case Coroutine inner:
						ready = inner._Done;
						break;
					default:
						ready = true;
						break;
				}
				if (ready)
					Advance(co);
			}
		}

		private static void Advance(Coroutine _Co)
		{
			while (!_Co._Done)
			{
				IEnumerator top = _Co._Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
					_Co._Stack.Clear();
				}
				if (_Co._Done)
					return;
				if (!more)
				{
					if (_Co._Stack.Count > 0)
						_Co._Stack.Pop();
					if (_Co._Stack.Count == 0)
					{
						_Co._Done = true;
						_Coroutines.Remove(_Co);
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					_Co._Stack.Push(nested);
					continue;
				}
				_Co._Wait = y;
				_Co._WaitFrame = FrameCount;
				if (y is WaitForSeconds wait)
					_Co._ResumeAt = Time.time + wait._Seconds;
				return;
			}
		}

		// **** Invoke

		internal static void Invoke(MonoBehaviour _Owner, string _Name, float _Time, float _Repeat)
		{
			_Invokes.Add(new Invocation { _Owner = _Owner, _Name = _Name, _Time = Time.time + _Time, _Repeat = _Repeat });
		}

		internal static void CancelInvoke(MonoBehaviour _Owner, string _Name)
		{
			_Invokes.RemoveAll(i => i._Owner == (object)_Owner && (_Name == null || i._Name == _Name));
		}

		internal static bool IsInvoking(MonoBehaviour _Owner, string _Name)
		{
			return _Invokes.Any(i => i._Owner == (object)_Owner && i._Name == _Name);
		}

		private static void RunInvokes()
		{
			foreach (Invocation i in _Invokes.ToArray())
			{
				if (!_Invokes.Contains(i) || Time.time < i._Time)
					continue;
				if (i._Repeat > 0)
					i._Time += i._Repeat;
				else
					_Invokes.Remove(i);
				if (!Alive(i._Owner))
				{
					_Invokes.Remove(i);
					continue;
				}
				MethodInfo m = FindMethod(i._Owner.GetType(), i._Name, 0);
				if (m == null)
					Debug.LogError("Trying to Invoke method: " + i._Owner.GetType().Name + "." + i._Name + " couldn't be called.");
				else
					Invoke(m, i._Owner, new object[0]);
			}
		}

		// **** Scenes

		internal static void RequestScene(string _Name)
		{
			_PendingScene = _Name;
		}

		/// <summary>
		/// Destroys every object not kept by DontDestroyOnLoad, builds the named scene from the
		/// scene table and raises sceneLoaded.
		/// </summary>
		public static void LoadScene(string _Name)
		{
			foreach (GameObject go in _Objects.ToArray())
				if (go.transform.parent == null && !go._DontDestroy)
					DoDestroy(go);
			_ActiveScene = _Name;
			Player.SceneTable.Build(_Name);
			SceneManager.RaiseLoaded(_Name);
		}

		// **** Root objects, for the host's screen print

		public static IEnumerable<GameObject> Roots()
		{
			return _Objects.Where(go => go.transform.parent == null && Alive(go)).ToArray();
		}
	}
}
