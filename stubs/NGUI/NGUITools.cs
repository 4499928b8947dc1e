// Stand-in for NGUI's NGUITools: sets the layer of an object and its children.
using UnityEngine;

public static class NGUITools
{
	public static void SetLayer(GameObject _Obj, int _Layer)
	{
		_Obj.layer = _Layer;

		Transform _Transform = _Obj.transform;

		for (int i = 0; i < _Transform.childCount; i++)
		{
			SetLayer(_Transform.GetChild(i).gameObject, _Layer);
		}
	}

	public static void SetChildLayer(Transform _Transform, int _Layer)
	{
		for (int i = 0; i < _Transform.childCount; i++)
		{
			Transform _Child = _Transform.GetChild(i);

			_Child.gameObject.layer = _Layer;
			SetChildLayer(_Child, _Layer);
		}
	}
}
