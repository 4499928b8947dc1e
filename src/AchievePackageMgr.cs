/*
 * Popup that lists the achievement rows of one store package and gives that package's id to its
 * scroll items.
 */
using UnityEngine;

public class AchievePackageMgr : ScrollPopup<AchievePackageMgr>
{
	public UILabel[] _Label;

    private int _Num            = 0;
    private int _A_PackageID    = 0;


	public void Show(int _Num)
	{
		this._Num = _Num;

		Open();
		// SetScreen runs after Open and sets the package id before SetList builds the rows, which
		// read it through GetPackageID.
		SetScreen();
	}

	private void SetScreen()
	{
        // Looked up from the store's current tab and the entry index passed to Show.
        _A_PackageID                    = SingleTon<TableMgr>.Instance.GetStore_AchieveAPackageID(SingleTon<StoreMgr>.Instance._Tab, _Num);

        _Label[0].text                  = SingleTon<TableMgr>.Instance.GetStore_AchieveName(_Label[0], SingleTon<StoreMgr>.Instance._Tab, _Num);

        _DynamicScroll[0].SetCnt(SingleTon<TableMgr>.Instance.GetAchievement_PackageCnt(_A_PackageID));
        _DynamicScroll[0].SetList();
        _DynamicScroll[0].PositionReset();
	}

    public void Click_Close()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        Close();
    }

    public int GetPackageID()
    {
        return _A_PackageID;
    }
}
