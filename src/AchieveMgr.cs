/// <summary>
/// The achievements list, opened from the HUD: every row of the achievement table, category by
/// category.
/// </summary>
public class AchieveMgr : ScrollPopup<AchieveMgr>
{
	public UILabel[] _Labels;

	public void Show()
	{
		Open();
		SetScreen();
	}

	public void SetScreen()
	{
		int _Cnt = 0;

		for (int c = 0; c < SingleTon<TableMgr>.Instance.GetAchievementCategoryCnt(); c++)
			_Cnt += SingleTon<TableMgr>.Instance.GetAchievementCnt(c);

		_Labels[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[0], 14);
		_DynamicScroll[0].SetCnt(_Cnt);
		_DynamicScroll[0].SetList();
		_DynamicScroll[0].PositionReset();
	}

	/// <summary>
	/// Row _Num of the list as its category and its number there.
	/// </summary>
	public void GetAchievement(int _Num, out int _Category, out int _Number)
	{
		_Category = 0;
		_Number = _Num;

		while (_Category < SingleTon<TableMgr>.Instance.GetAchievementCategoryCnt() && _Number >= SingleTon<TableMgr>.Instance.GetAchievementCnt(_Category))
		{
			_Number -= SingleTon<TableMgr>.Instance.GetAchievementCnt(_Category);
			_Category++;
		}
	}

	public void Click_Close()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		Close();
	}
}
