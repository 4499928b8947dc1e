// Stand-in for NGUI's TweenPosition: moves the object's local position from `from` to `to`.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;

	protected override void OnUpdate(float _Factor)
	{
		transform.localPosition = from * (1f - _Factor) + to * _Factor;
	}
}
