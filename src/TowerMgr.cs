using UnityEngine;

/// <summary>
/// The tower battle, one floor after another with the tower party: each floor cleared is kept
/// (PlayerMgr.AddFloor), and the climb ends at a loss or at the top floor.
/// </summary>
public class TowerMgr : ContentBattleMgr<TowerMgr>
{
	// The top floor, as TowerInfoMgr.Click_Enter lets the party in below it.
	private const int			_MaxFloor = 50;

	protected override int[] GetEnemy()
	{
		return SingleTon<TableMgr>.Instance.GetTowerEnemy(SingleTon<PlayerMgr>.Instance.GetFloor());
	}

	/// <summary>
	/// Called by name when a floor is won or lost. A won floor counts, and the party walks on to
	/// the next one; at a loss or the top a popup shows the floor reached over the stage screen.
	/// </summary>
	public void NextStage()
	{
		if(_Result == BattleResult.Success)
		{
			SingleTon<PlayerMgr>.Instance.AddFloor();

			if(SingleTon<PlayerMgr>.Instance.GetFloor() < _MaxFloor)
			{
				// The next floor's battle is one walk further on, and the phases start again there.
				_ZonePosition[0, 1] += new Vector3(0, 0, -_ZoneGap);
				_Phase = 1;
				CheckPhase();
				return;
			}
		}

		SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 521, string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, 9032), SingleTon<PlayerMgr>.Instance.GetFloor()));
		Next();
	}
}
