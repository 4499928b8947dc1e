using UnityEngine;

/// <summary>
/// An enemy in one enemy slot: the stage enemy, and the base of the boss, tower and colosseum
/// enemies. SetStatus puts it in the battle's enemy list.
/// </summary>
public class EnemyMgr : Unit
{
	[HideInInspector]
	public HeroMgr				_Hero;

	#region Setup
	/// <summary>
	/// Makes the slot the enemy of that table number: its stats and its model.
	/// </summary>
	public void SetEnemy(int _TableNum)
	{
		throw new System.NotImplementedException("issue 4");
	}

	protected virtual void SetStatus()
	{
		throw new System.NotImplementedException("issue 4");
	}
	#endregion
	#region Get
	public int GetLV()
	{
		return _LV;
	}
	#endregion
}
