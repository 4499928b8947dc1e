/*
 * Draws one party slot from PartyMgr._HeroSlot and handles that slot's buttons. SetItem records
 * the slot index, looks up the hero number stored there and redraws. A hero number of 0 or more
 * fills the portrait, grade, level, awaken count, name and total attack, defense and HP. A
 * negative number draws an empty slot.
 */
using UnityEngine;

public class PartyItem : MonoBehaviour 
{
	public UITexture _Portrait;
	public UISprite _Grade;

	public UILabel[] _Info;
	public UILabel[] _Status;
	public UILabel _ButtonLabel;
	public UIButton _ChangeButton;

	/// <summary>
	/// _Num is the slot index into PartyMgr._HeroSlot, and _HeroNum is the hero stored in that
	/// slot.
	/// </summary>
	int _Num;
	int _HeroNum;

	public void SetItem(int _Num)
	{
		this._Num = _Num;
		_HeroNum = SingleTon<PartyMgr>.Instance._HeroSlot[_Num];
		SetScreen();		
	}

	void SetScreen()
	{
		if (_HeroNum >= 0)
		{
			_Portrait.gameObject.SetActive(true);
			_Portrait.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", _HeroNum);
			// The grade is written after a fixed "0", so grade 3 gives "Grade_03".
			_Grade.spriteName = string.Format("Grade_0{0}", SingleTon<PlayerMgr>.Instance.GetHeroGrade(_HeroNum));
			// Level and awaken are shown one higher than stored, so a stored level 0 appears as
			// "LV1".
			_Info[0].text = string.Format("LV{0}", SingleTon<PlayerMgr>.Instance.GetHeroLv(_HeroNum)+1);
            _Info[1].text = string.Format("{0}", SingleTon<PlayerMgr>.Instance.GetHeroAwaken(_HeroNum) + 1);
			_Info[2].text = SingleTon<TableMgr>.Instance.GetHeroName(_Status[0], _HeroNum);

			// The stat totals use the raw stored level, not the shown value that has 1 added.
			int _Lv = SingleTon<PlayerMgr>.Instance.GetHeroLv(_HeroNum);

			double atk = SingleTon<TableMgr>.Instance.GetTotalATK(_HeroNum, _Lv);
			double def = SingleTon<TableMgr>.Instance.GetTotalDEF(_HeroNum, _Lv);
			double hp = SingleTon<TableMgr>.Instance.GetTotalHP(_HeroNum, _Lv);


			_Status[0].text = string.Format(SingleTon<SystemMgr>.Instance.GetDoubleString(atk));
			_Status[1].text = string.Format(SingleTon<SystemMgr>.Instance.GetDoubleString(def));
			_Status[2].text = string.Format(SingleTon<SystemMgr>.Instance.GetDoubleString(hp));


			_ButtonLabel.text = SingleTon<TableMgr>.Instance.GetLanguage(_ButtonLabel, 531);				
		}
		else
		{
			_Portrait.gameObject.SetActive(false);
			_Grade.spriteName = "UI_GlobalSlot02";
			_Info[2].text = string.Empty;
			_Status[0].text = string.Empty;
			_Status[1].text = string.Empty;
			_Status[2].text = string.Empty;


			_ButtonLabel.text = SingleTon<TableMgr>.Instance.GetLanguage(_ButtonLabel, 532);				
		}
	}

	/// <summary>
	/// Stores this slot as PartyMgr._Selected, then opens the hero list. While tutorial element 0
	/// is active, it also advances the tutorial by calling PartyB and then Party.
	/// </summary>
	public void Click_Change()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<PartyMgr>.Instance._Selected = _Num;
		SingleTon<HeroListMgr>.Instance.Show();		
		
		if (SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf)
		{
			SingleTon<TutorialMgr>.Instance.PartyB();
			SingleTon<TutorialMgr>.Instance.Party();				
		}
	}

	public void Click_Portrait()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<HeroInfoMgr>.Instance.Show(_HeroNum);
	}

}
