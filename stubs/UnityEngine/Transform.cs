// Stand-in for Unity's Transform: the parent and children of a GameObject and its position,
// rotation and scale, local and in the world.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component, IEnumerable
	{
		internal List<Transform> _Children = new List<Transform>();
		private Transform _Parent;

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _Parent; }
			set { SetParent(value); }
		}

		public Transform root
		{
			get { return _Parent == null ? this : _Parent.root; }
		}

		public int childCount
		{
			get { return _Children.Count; }
		}

		public Transform GetChild(int _Index)
		{
			return _Children[_Index];
		}

		/// <summary>
		/// Matches only the names of direct children in this stub, unlike Unity, which also takes a
		/// path such as "a/b" to reach deeper ones.
		/// </summary>
		public Transform Find(string _Name)
		{
			foreach (Transform child in _Children)
				if (child.gameObject.name == _Name)
					return child;
			return null;
		}

		internal void AttachTo(Transform _NewParent)
		{
			_Parent = _NewParent;
			_NewParent._Children.Add(this);
		}

		public void SetParent(Transform _NewParent)
		{
			SetParent(_NewParent, true);
		}

		public void SetParent(Transform _NewParent, bool _WorldPositionStays)
		{
			if (_NewParent == _Parent)
				return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool before = gameObject.activeInHierarchy;
			if (_Parent != null)
				_Parent._Children.Remove(this);
			_Parent = _NewParent;
			if (_Parent != null)
				_Parent._Children.Add(this);
			Engine.ParentChanged(gameObject);
			if (_WorldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
			bool after = gameObject.activeInHierarchy;
			if (before != after)
				Engine.ActiveChanged(gameObject, after);
		}

		public Vector3 position
		{
			get { return _Parent == null ? localPosition : _Parent.TransformPoint(localPosition); }
			set { localPosition = _Parent == null ? value : _Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _Parent == null ? localRotation : _Parent.rotation * localRotation; }
			set { localRotation = _Parent == null ? value : Quaternion.Inverse(_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return _Parent == null ? localScale : Vector3.Scale(_Parent.lossyScale, localScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 TransformPoint(Vector3 _Point)
		{
			return position + rotation * Vector3.Scale(lossyScale, _Point);
		}

		public Vector3 InverseTransformPoint(Vector3 _Point)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (_Point - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
		}

		public void Rotate(float _X, float _Y, float _Z)
		{
			localRotation = localRotation * Quaternion.Euler(_X, _Y, _Z);
		}

		public void LookAt(Vector3 _Target)
		{
			Vector3 dir = _Target - position;
			if (dir.sqrMagnitude > 0)
				rotation = Quaternion.LookRotation(dir);
		}

		public IEnumerator GetEnumerator()
		{
			return _Children.ToArray().GetEnumerator();
		}
	}
}
