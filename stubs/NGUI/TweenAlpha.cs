// Stand-in for NGUI's TweenAlpha: fades the widget or panel on its object from `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float _Factor)
	{
		UIRect _Rect = gameObject.GetComponentInChildren<UIRect>();

		if (_Rect != null)
			_Rect.alpha = from * (1f - _Factor) + to * _Factor;
	}
}
