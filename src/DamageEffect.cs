/*
 * A pooled floating damage label: Set fills in the text and restarts its scale, position and alpha
 * tweens, and TweenEnd hands the object back to EffectMgr's pool at index _Num.
 */
using UnityEngine;

public class DamageEffect : MonoBehaviour 
{
	public int					_Num;		
	public UILabel				_Label;
	public TweenScale			_TweenScale;
	public TweenPosition		_TweenPosition;
	public TweenAlpha			_TweenAlpha;

	private Vector3				_Rotation;

	/// <summary>
	/// Each frame the label keeps its own z roll but copies x and y from the shake camera's
	/// rotation, so it turns with the view.
	/// </summary>
	private void Update()
	{
		if(gameObject.activeSelf && SingleTon<CameraMgr>.Instance != null)
		{
			_Rotation = _Label.transform.localRotation.eulerAngles;
			_Rotation.x = SingleTon<CameraMgr>.Instance._ShakeCamera.localRotation.eulerAngles.x;
			_Rotation.y = SingleTon<CameraMgr>.Instance._ShakeCamera.localRotation.eulerAngles.y;
			_Label.transform.localRotation = Quaternion.Euler(_Rotation);
		}
	}

	public void Set(double _Damage)
	{
		Set (SingleTon<SystemMgr>.Instance.GetDoubleString(_Damage));
	}

	public void Set(string _Text)
	{
		transform.localRotation = SingleTon<CameraMgr>.Instance._Camera[0].transform.localRotation;
		_Label.text = _Text;

		_TweenScale.ResetToBeginning();		
		_TweenScale.PlayForward();

		_TweenPosition.ResetToBeginning();		
		_TweenPosition.PlayForward();

		_TweenAlpha.ResetToBeginning();		
		_TweenAlpha.PlayForward();
	}

	public void TweenEnd()
	{
		// Only a finished forward play returns the object to the pool; a reverse play is ignored.
		switch(_TweenPosition.direction)
		{
			case AnimationOrTween.Direction.Forward:		SingleTon<EffectMgr>.Instance.RemoveDamageEffect(this, _Num);		break;
			case AnimationOrTween.Direction.Reverse:		break;
		}
	}
}
