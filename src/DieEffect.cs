/*
 * A pooled death particle: once Set plays it, it returns itself to EffectMgr on the first frame
 * its particle system is stopped, and _Enable limits that return to one call.
 */
using UnityEngine;

public class DieEffect : MonoBehaviour 
{
	public int					_Num;		
	public ParticleSystem		_ParticleSystem;

	private bool				_Enable;
			
	private void Update()
	{
		if(_Enable && _ParticleSystem.isStopped)
		{
			_Enable = false;
			SingleTon<EffectMgr>.Instance.RemoveDieEffect(this, _Num);				
		}
	}

	public void Set()
	{
		_Enable = true;
		if(_ParticleSystem != null)
			_ParticleSystem.Play();
	}
}
