using UnityEngine;

/// <summary>
/// One achievement of AchieveMgr's list: its goal, the player's count, its reward, and the claim
/// once the count reaches the goal. Each claim raises the goal by the table's value.
/// </summary>
public class AchieveItem : DynamicScrollItem
{
	public UILabel[] _Labels;
	public UISprite _ItemIcon;
	public UIButton _RewardButton;

	int _Category;
	int _Number;
	int _Type;
	int _Goal;

	public override void SetScreen()
	{
		SingleTon<AchieveMgr>.Instance.GetAchievement(_Num, out _Category, out _Number);

		_Type = SingleTon<TableMgr>.Instance.GetAchievementType(_Category, _Number);
		_Goal = SingleTon<TableMgr>.Instance.GetAchievementValue(_Category, _Number) * (SingleTon<PlayerMgr>.Instance.GetAchievementChecker(_Category, _Number) + 1);
		int _Cur = SingleTon<PlayerMgr>.Instance.GetAchievementValue(_Category, _Type);

		_Labels[0].text = string.Format(SingleTon<TableMgr>.Instance.GetAchievementDescription(_Labels[0], _Category, _Number), _Goal);
		_Labels[1].text = string.Format("{0} / {1}", Mathf.Min(_Cur, _Goal), _Goal);
		_Labels[2].text = string.Format("x {0}", SingleTon<TableMgr>.Instance.GetAchievementRewardCount(_Category, _Number));
		_Labels[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[3], 234);
		_ItemIcon.spriteName = string.Format("Item{0}", SingleTon<TableMgr>.Instance.GetAchievementRewardIDX(_Category, _Number));
		_RewardButton.isEnabled = _Cur >= _Goal;
	}

	/// <summary>
	/// Pays the reward and counts the claim; the server keeps the claim and the count it was
	/// reached with, and the HUD's badge goes off once nothing else can be claimed.
	/// </summary>
	public void Click_Reward()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();

		if (SingleTon<PlayerMgr>.Instance.GetAchievementValue(_Category, _Type) < _Goal)
			return;

		int _ID = SingleTon<TableMgr>.Instance.GetAchievementRewardIDX(_Category, _Number);
		int _Count = SingleTon<TableMgr>.Instance.GetAchievementRewardCount(_Category, _Number);

		SingleTon<PlayerMgr>.Instance.SetAchievementChecker(_Category, _Number, SingleTon<PlayerMgr>.Instance.GetAchievementChecker(_Category, _Number) + 1);
		SingleTon<NetworkMgr>.Instance.UpdateAchievementChecker(_Category, _Number);
		SingleTon<NetworkMgr>.Instance.UpdateAchievementValue(_Category, _Type);
		SingleTon<PlayerMgr>.Instance.AddResource(_ID, _Count, true);
		SingleTon<PlayerMgr>.Instance.UpdateAchiveCheck();

		SetScreen();
		SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 1642, 0, _ID, _Count);
	}
}
