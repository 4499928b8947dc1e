/*
 * Keeps object pools for skill, hit, damage and die effects. Every kind but die has an array of
 * idle and active lists indexed by effect number; Start sizes these arrays from the skill table
 * count, 200 and 7. A Create call reuses the first idle object, or fetches one from ResourceMgr
 * when that list is empty, then places and activates it, calls its Set and moves it to the active
 * list. The effect later calls the matching Remove, which deactivates it and makes it idle again.
 * Start must run before any Create call.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectMgr : SingleTon<EffectMgr> 
{
	private List<SkillEffect>[]		_EnabledSkillEffect;
	private List<SkillEffect>[]		_DisabledSkillEffect;
	
	private List<HitEffect>[]		_EnabledHitEffect;
	private List<HitEffect>[]		_DisabledHitEffect;
	
	private List<DamageEffect>[]	_EnabledDamageEffect;
	private List<DamageEffect>[]	_DisabledDamageEffect;

	private List<DieEffect>			_EnabledDieEffect			= new List<DieEffect>();
	private List<DieEffect>			_DisabledDieEffect			= new List<DieEffect>();

	private void Start()
	{
		_EnabledSkillEffect			= new List<SkillEffect>[SingleTon<TableMgr>.Instance.GetSkillCount()];
		_DisabledSkillEffect		= new List<SkillEffect>[SingleTon<TableMgr>.Instance.GetSkillCount()];
		for(int ii = 0 ; ii < _EnabledSkillEffect.Length; ii++)
		{
			_EnabledSkillEffect[ii]		= new List<SkillEffect>();
			_DisabledSkillEffect[ii]	= new List<SkillEffect>();
		}

		_EnabledHitEffect			= new List<HitEffect>[200];
		_DisabledHitEffect			= new List<HitEffect>[200];
		for(int ii = 0 ; ii < _EnabledHitEffect.Length; ii++)
		{
			_EnabledHitEffect[ii]		= new List<HitEffect>();
			_DisabledHitEffect[ii]		= new List<HitEffect>();
		}
		
		_EnabledDamageEffect		= new List<DamageEffect>[7];
		_DisabledDamageEffect		= new List<DamageEffect>[7];
		for(int ii = 0 ; ii < _EnabledDamageEffect.Length; ii++)
		{
			_EnabledDamageEffect[ii]	= new List<DamageEffect>();
			_DisabledDamageEffect[ii]	= new List<DamageEffect>();
		}
	}
	
	public void CreateSkillEffect(Transform _Target, int _Num)
	{
		// The number must be below the skill table count; a negative number means no effect.
		if(_Num < 0)
			return;
		
		if(SingleTon<PrefsMgr>.Instance.GetEffectOnOff() != 0)
			return;	//이펙트 꺼짐

		if(_DisabledSkillEffect[_Num].Count == 0)
		{
			GameObject prefab			= SingleTon<ResourceMgr>.Instance.GetPrefab("effect", "skill", _Num);
			if(prefab == null)
				return;	//이펙트 없음

			// Parenting to this manager and resetting the scale keeps pooled objects under one
			// node at unit scale.
			prefab.transform.parent		= transform;
			prefab.transform.localScale	= Vector3.one;

			_DisabledSkillEffect[_Num].Add(prefab.GetComponent<SkillEffect>());
		}		
		_DisabledSkillEffect[_Num][0].transform.position = _Target.position;
		_DisabledSkillEffect[_Num][0].gameObject.SetActive(true);
		_DisabledSkillEffect[_Num][0].Set();

		// Index 0 is always the object just set up, whether it was reused or newly fetched.
		_EnabledSkillEffect[_Num].Add(_DisabledSkillEffect[_Num][0]);
		_DisabledSkillEffect[_Num].RemoveAt(0);	
	}
	
	/// <summary>
	/// The effect must come back with the same number it was created under, or it joins another
	/// number's idle list.
	/// </summary>
	public void RemoveSkillEffect(SkillEffect _Effect, int _Num)
	{
		_EnabledSkillEffect[_Num].Remove(_Effect);

		_Effect.gameObject.SetActive(false);
		_DisabledSkillEffect[_Num].Add(_Effect);	
	}
	
	public void CreateHitEffect(Transform _Target, int _Num)
	{
		if(_Num < 0)
			return;

		if(SingleTon<PrefsMgr>.Instance.GetEffectOnOff() != 0)
			return;	//이펙트 꺼짐

		if(_DisabledHitEffect[_Num].Count == 0)
		{
			GameObject prefab			= SingleTon<ResourceMgr>.Instance.GetPrefab("effect", "hit", _Num);
			if(prefab == null)
				return;	//이펙트 없음

			prefab.transform.parent		= transform;
			prefab.transform.localScale	= Vector3.one;

			_DisabledHitEffect[_Num].Add(prefab.GetComponent<HitEffect>());
		}

		if(_DisabledHitEffect[_Num].Count <= 0)
			return;

		// Each hit is moved by up to 0.15 on every axis, so repeated hits don't stack on one
		// point.
		_DisabledHitEffect[_Num][0].transform.position = _Target.position + new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
		_DisabledHitEffect[_Num][0].gameObject.SetActive(true);
		_DisabledHitEffect[_Num][0].Set();

		_EnabledHitEffect[_Num].Add(_DisabledHitEffect[_Num][0]);
		_DisabledHitEffect[_Num].RemoveAt(0);	
	}

	public void RemoveHitEffect(HitEffect _Effect, int _Num)
	{
		_EnabledHitEffect[_Num].Remove(_Effect);

		_Effect.gameObject.SetActive(false);
		_DisabledHitEffect[_Num].Add(_Effect);	
	}

	public void CreateDamageEffect(Transform _Target, int _Num, double _Damage)
	{
		CreateDamageEffect (_Target, _Num, SingleTon<SystemMgr>.Instance.GetDoubleString(_Damage));
	}

	public void CreateDamageEffect(Transform _Target, int _Num, string _Text)
	{
		// Damage numbers show even when the effect preference turns other effects off; _Num must
		// be below 7.
		if(_Num < 0)	
			return;
		
		if(_DisabledDamageEffect[_Num].Count == 0)
		{
			GameObject prefab			= SingleTon<ResourceMgr>.Instance.GetPrefab("effect", "damage", _Num);
			prefab.transform.parent		= transform;
			prefab.transform.localScale	= Vector3.one;

			_DisabledDamageEffect[_Num].Add(prefab.GetComponent<DamageEffect>());
		}		
		// Raised 0.35 above the target so the number appears over it.
		_DisabledDamageEffect[_Num][0].transform.position = _Target.position + new Vector3(0f, 0.35f, 0f);
		_DisabledDamageEffect[_Num][0].gameObject.SetActive(true);
		_DisabledDamageEffect[_Num][0].Set(_Text);

		_EnabledDamageEffect[_Num].Add(_DisabledDamageEffect[_Num][0]);
		_DisabledDamageEffect[_Num].RemoveAt(0);	
	}
	
	public void RemoveDamageEffect(DamageEffect _Effect, int _Num)
	{
		_EnabledDamageEffect[_Num].Remove(_Effect);

		_Effect.gameObject.SetActive(false);
		_DisabledDamageEffect[_Num].Add(_Effect);	
	}

	public void CreateDieEffect(Transform _Target)
	{
		if(SingleTon<PrefsMgr>.Instance.GetEffectOnOff() != 0)
			return;	//이펙트 꺼짐
		
		// Die effects share one pool that always uses prefab 0.
		if(_DisabledDieEffect.Count == 0)
		{
			GameObject prefab			= SingleTon<ResourceMgr>.Instance.GetPrefab("effect", "die", 0);
			if(prefab != null)
			{
				prefab.transform.parent		= transform;
				prefab.transform.localScale	= Vector3.one;
				
				_DisabledDieEffect.Add(prefab.GetComponent<DieEffect>());
			}
		}

		if(_DisabledDieEffect.Count <= 0)
			return;

		_DisabledDieEffect[0].transform.position = _Target.position;
		_DisabledDieEffect[0].gameObject.SetActive(true);
		_DisabledDieEffect[0].Set();
		
		_EnabledDieEffect.Add(_DisabledDieEffect[0]);
		_DisabledDieEffect.RemoveAt(0);	
	}
	
	/// <summary>
	/// _Num is not used here, because die effects have a single pool.
	/// </summary>
	public void RemoveDieEffect(DieEffect _Effect, int _Num)
	{
		_EnabledDieEffect.Remove(_Effect);
		
		_Effect.gameObject.SetActive(false);
		_DisabledDieEffect.Add(_Effect);	
	}
}
