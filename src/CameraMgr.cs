/*
 * Moves two tweened camera rigs to follow a focused unit, turns the first rig the short way round,
 * and shakes a separate transform around the position captured in OnEnable.
 */
using UnityEngine;
using System.Collections;

public class CameraMgr : SingleTon<CameraMgr> 
{
	public TweenRotation[]		_Camera;

	private Unit				_Focus;
		
	public Transform			_ShakeCamera; 
	private float 				_Shake = 0f, 
			_ShakeAmount = 0.05f, 
			_DecreaseFactor = 1.0f; 
	private Vector3 			_OriginalPosistion;
		
	private void Start()
	{
		_Camera[0].gameObject.SetActive(true);
		_Camera[1].gameObject.SetActive(false);
	}
		
	private void Update()
	{
		if(_Focus != null){
			_Camera[0].transform.localPosition = _Focus.transform.localPosition;
			_Camera[1].transform.localPosition = _Focus.transform.localPosition;
		}
	}
	
	public void SetRotate(Vector3 _Rotate)
	{
		_Camera[0].from = _Camera[0].transform.localRotation.eulerAngles;
		_Camera[0].to = _Rotate;

		// Keeps the yaw change within ±180 degrees: from 350 to 10 the raw difference is -340, so
		// to.y becomes 370 and the camera turns 20 degrees instead of 340.
		if(_Camera[0].to.y - _Camera[0].from.y > 180f)
			_Camera[0].to.y -= 360f;
		else if(_Camera[0].to.y - _Camera[0].from.y < -180f)
			_Camera[0].to.y += 360f;

		_Camera[0].ResetToBeginning();
		_Camera[0].PlayForward();	
	}
		
	public void SetFocus(Unit _Unit)
	{
		_Focus = _Unit;	
	}
		
	public Unit GetFocus()
	{
		return _Focus;	
	}
		
	void OnEnable()
	{		 
		_OriginalPosistion	= _ShakeCamera.localPosition;
		
	}
		
	public void SetShake(float _Value)
	{
		_Shake = _Value;
		// Stopping by name first keeps only one shake chain running when calls overlap.
		StopCoroutine("Shake");		
		StartCoroutine("Shake");
	}
		
	IEnumerator Shake()
	{ 
		yield return new WaitForFixedUpdate();
		if (_Shake > 0) {
			_Shake -= Time.deltaTime * _DecreaseFactor;
			_ShakeCamera.localPosition = _OriginalPosistion + Random.insideUnitSphere * _ShakeAmount; 
			StartCoroutine ("Shake");
		} else {
			_Shake = 0f;
			_ShakeCamera.localPosition = _OriginalPosistion;
		} 	
	} 
}
