// Stand-in for NGUI's TweenRotation: turns the object from the Euler angles `from` to `to`.
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;

	protected override void OnUpdate(float _Factor)
	{
		transform.localRotation = Quaternion.Euler(from * (1f - _Factor) + to * _Factor);
	}
}
