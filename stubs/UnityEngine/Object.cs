// Stand-in for the Unity engine's object model: Object, Component, Behaviour and GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		private string _Name;
		internal bool _Destroyed;

		public virtual string name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		internal Object ShallowCopy()
		{
			return (Object)MemberwiseClone();
		}

		public static bool operator ==(Object _A, Object _B)
		{
			bool aNull = ReferenceEquals(_A, null);
			bool bNull = ReferenceEquals(_B, null);
			if (aNull && bNull)
				return true;
			if (bNull)
				return _A._Destroyed;
			if (aNull)
				return _B._Destroyed;
			return ReferenceEquals(_A, _B);
		}

		public static bool operator !=(Object _A, Object _B)
		{
			return !(_A == _B);
		}

		public static implicit operator bool(Object _Obj)
		{
			return _Obj != null;
		}

		public override bool Equals(object _Other)
		{
			return _Other is Object o ? this == o : (_Other == null && _Destroyed);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			// Returns only the name in this stub, while Unity's Object.ToString adds the type in
			// parentheses.
			return name;
		}

		public static void Destroy(Object _Obj)
		{
			Engine.Destroy(_Obj);
		}

		public static void Destroy(Object _Obj, float _Delay)
		{
			// The delay is ignored in this stub and the object goes to Engine.Destroy in the same
			// call, unlike Unity, which destroys it after the given seconds.
			Engine.Destroy(_Obj);
		}

		public static void DontDestroyOnLoad(Object _Target)
		{
			GameObject go = _Target as GameObject ?? (_Target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject._DontDestroy = true;
		}

		public static T Instantiate<T>(T _Original) where T : Object
		{
			if (_Original is GameObject go)
				return Engine.Clone(go) as T;
			if (_Original is Component c)
				return Engine.Clone(c.gameObject).GetComponent(c.GetType()) as T;
			// Any other kind of Object comes back as the same instance in this stub, unlike Unity,
			// which makes a copy.
			return _Original;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.FindObjectOfType(typeof(T)) as T;
		}

		public static Object FindObjectOfType(Type _Type)
		{
			return Engine.FindObjectOfType(_Type);
		}
	}

	public class Component : Object
	{
		internal GameObject _GameObject;

		public GameObject gameObject
		{
			get { return _GameObject; }
		}

		public Transform transform
		{
			get { return _GameObject.transform; }
		}

		public override string name
		{
			get { return _GameObject == null ? base.name : _GameObject.name; }
			set
			{
				if (_GameObject == null)
					base.name = value;
				else
					_GameObject.name = value;
			}
		}

		public string tag
		{
			get { return _GameObject.tag; }
		}

		public T GetComponent<T>()
		{
			return _GameObject.GetComponent<T>();
		}

		public Component GetComponent(Type _Type)
		{
			return _GameObject.GetComponent(_Type);
		}

		public T GetComponentInChildren<T>()
		{
			return _GameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool _IncludeInactive = false)
		{
			return _GameObject.GetComponentsInChildren<T>(_IncludeInactive);
		}

		public void SendMessage(string _MethodName)
		{
			_GameObject.SendMessage(_MethodName);
		}

		public void SendMessage(string _MethodName, object _Value)
		{
			_GameObject.SendMessage(_MethodName, _Value);
		}
	}

	public class Behaviour : Component
	{
		internal bool _Enabled = true;
		internal bool _Awoken;
		internal bool _Started;
		internal bool _EnabledCalled;

		public bool enabled
		{
			get { return _Enabled; }
			set
			{
				if (_Enabled == value)
					return;
				_Enabled = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return _Enabled && _GameObject != null && _GameObject.activeInHierarchy; }
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> _Components = new List<Component>();
		internal bool _ActiveSelf = true;
		internal bool _DontDestroy;
		internal bool _IsAsset;
		private Transform _Transform;

		public int layer;
		/// <summary>
		/// A plain field in this stub, so any string can be set, unlike Unity, which throws when
		/// the tag is not defined.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string _Name)
		{
			name = _Name;
			_Transform = new Transform();
			_Transform._GameObject = this;
			_Components.Add(_Transform);
			Engine.Register(this);
		}

		public GameObject(string _Name, params Type[] _Types) : this(_Name)
		{
			foreach (Type t in _Types)
				AddComponent(t);
		}

		public Transform transform
		{
			get { return _Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return _ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (_Destroyed || !_ActiveSelf)
					return false;
				Transform p = _Transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool _Value)
		{
			if (_Destroyed || _ActiveSelf == _Value)
				return;
			bool before = activeInHierarchy;
			_ActiveSelf = _Value;
			bool after = activeInHierarchy;
			if (before != after)
				Engine.ActiveChanged(this, after);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type _Type)
		{
			return Engine.AddComponent(this, _Type, null);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in _Components)
				if (c is T t && !c._Destroyed)
					return t;
			return default(T);
		}

		public Component GetComponent(Type _Type)
		{
			foreach (Component c in _Components)
				if (_Type.IsInstanceOfType(c) && !c._Destroyed)
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			return _Components.Where(c => !c._Destroyed).OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>(false).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool _IncludeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(this, list, _IncludeInactive);
			return list.ToArray();
		}

		private static void Collect<T>(GameObject _Obj, List<T> _List, bool _IncludeInactive)
		{
			if (!_IncludeInactive && !_Obj.activeInHierarchy)
				return;
			_List.AddRange(_Obj.GetComponents<T>());
			foreach (Transform child in _Obj.transform._Children.ToArray())
				Collect(child.gameObject, _List, _IncludeInactive);
		}

		public void SendMessage(string _MethodName)
		{
			Engine.SendMessage(this, _MethodName, null, false);
		}

		public void SendMessage(string _MethodName, object _Value)
		{
			Engine.SendMessage(this, _MethodName, _Value, true);
		}

		public static GameObject Find(string _Name)
		{
			return Engine.Find(_Name);
		}
	}
}
