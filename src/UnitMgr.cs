using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scene's hero and enemy slots (_HeroMgr, _EnemyMgr) and the units in the battle now (the
/// hero and enemy lists: a unit joins when it is set up and leaves when it dies). Also holds the
/// one unit whose active skill is playing.
/// </summary>
public class UnitMgr : SingleTon<UnitMgr>
{
	public HeroMgr[]			_HeroMgr;
	public EnemyMgr[]			_EnemyMgr;

	private List<HeroMgr>		_HeroList				= new List<HeroMgr>();
	private List<EnemyMgr>		_EnemyList				= new List<EnemyMgr>();

	private Unit				_ActiveSkill;

	// Offsets of the party around a zone position, side by side, handed out in slot order.
	private Vector3[]			_HeroPosition			= new Vector3[]{
											new Vector3(0f, 0f, 0f),
											new Vector3(-1.5f, 0f, 0f),
											new Vector3(1.5f, 0f, 0f),
											new Vector3(-3f, 0f, 0f),
											new Vector3(3f, 0f, 0f),
	};
	private int					_HeroPositionNum;

	#region Hero
	public HeroMgr GetHeroMgr(int _Num)
	{
		return _HeroMgr[_Num];
	}

	public int GetHeroMgrCnt()
	{
		return _HeroMgr.Length;
	}

	public void AddHeroList(HeroMgr _Hero)
	{
		if(!_HeroList.Contains(_Hero))
			_HeroList.Add(_Hero);
	}

	public void RemoveHeroList(HeroMgr _Hero)
	{
		_HeroList.Remove(_Hero);
	}

	public HeroMgr GetHeroList(int _Num)
	{
		return _HeroList[_Num];
	}

	public int GetHeroListCnt()
	{
		return _HeroList.Count;
	}

	/// <summary>
	/// The live heroes of the battle, in a list of their own, as a skill on every hero takes them.
	/// </summary>
	public List<Unit> GetLiveHeroes()
	{
		List<Unit> _Units = new List<Unit>();
		for(int ii = 0; ii < _HeroList.Count; ii++)
		{
			if(IsAlive(_HeroList[ii]))
				_Units.Add(_HeroList[ii]);
		}
		return _Units;
	}

	/// <summary>
	/// Starts handing out the party offsets again from the first slot.
	/// </summary>
	public void SetHeroPosition()
	{
		_HeroPositionNum = 0;
	}

	/// <summary>
	/// The next hero's offset from the zone position.
	/// </summary>
	public Vector3 GetHeroPosition()
	{
		Vector3 _Position = _HeroPosition[_HeroPositionNum % _HeroPosition.Length];
		_HeroPositionNum++;
		return _Position;
	}

	/// <summary>
	/// Refreshes the stats of the party heroes of that hero number, after it changed on a screen.
	/// </summary>
	public void SetStatus(int _HeroNum)
	{
		for(int ii = 0; ii < GetHeroMgrCnt(); ii++)
		{
			if(_HeroMgr[ii] != null && _HeroMgr[ii]._TableNum >= 0 && _HeroMgr[ii]._TableNum == _HeroNum)
				_HeroMgr[ii].SetStatus();
		}
	}

	/// <summary>
	/// The nearest live hero to the enemy, or null when none is left.
	/// </summary>
	public HeroMgr FindHero(EnemyMgr _Enemy)
	{
		HeroMgr _Nearest = null;
		float _Distance = float.MaxValue;
		for(int ii = 0; ii < _HeroList.Count; ii++)
		{
			if(!IsAlive(_HeroList[ii]))
				continue;

			float _Temp = Vector3.Distance(_Enemy.transform.position, _HeroList[ii].transform.position);
			if(_Temp < _Distance)
			{
				_Distance = _Temp;
				_Nearest = _HeroList[ii];
			}
		}
		return _Nearest;
	}
	#endregion
	#region Enemy
	public EnemyMgr GetEnemyMgr(int _Num)
	{
		return _EnemyMgr[_Num];
	}

	public void AddEnemyList(EnemyMgr _Enemy)
	{
		if(!_EnemyList.Contains(_Enemy))
			_EnemyList.Add(_Enemy);
	}

	public void RemoveEnemyList(EnemyMgr _Enemy)
	{
		_EnemyList.Remove(_Enemy);
	}

	public EnemyMgr GetEnemyList(int _Num)
	{
		return _EnemyList[_Num];
	}

	public int GetEnemyListCnt()
	{
		return _EnemyList.Count;
	}

	/// <summary>
	/// The live enemies of the battle, in a list of their own, as a skill on every enemy takes them.
	/// </summary>
	public List<Unit> GetLiveEnemies()
	{
		List<Unit> _Units = new List<Unit>();
		for(int ii = 0; ii < _EnemyList.Count; ii++)
		{
			if(IsAlive(_EnemyList[ii]))
				_Units.Add(_EnemyList[ii]);
		}
		return _Units;
	}

	/// <summary>
	/// The nearest live enemy to the hero, or null when none is left.
	/// </summary>
	public EnemyMgr FindEnemy(HeroMgr _Hero)
	{
		EnemyMgr _Nearest = null;
		float _Distance = float.MaxValue;
		for(int ii = 0; ii < _EnemyList.Count; ii++)
		{
			if(!IsAlive(_EnemyList[ii]))
				continue;

			float _Temp = Vector3.Distance(_Hero.transform.position, _EnemyList[ii].transform.position);
			if(_Temp < _Distance)
			{
				_Distance = _Temp;
				_Nearest = _EnemyList[ii];
			}
		}
		return _Nearest;
	}
	#endregion
	#region Skill
	/// <summary>
	/// The unit whose active skill plays; null when none does. Set back to null when it ends.
	/// </summary>
	public void SetActiveSkill(Unit _Unit)
	{
		_ActiveSkill = _Unit;
	}

	public Unit GetActiveSkill()
	{
		return _ActiveSkill;
	}
	#endregion

	private bool IsAlive(Unit _Unit)
	{
		return Unit.IsAlive(_Unit);
	}
}
