/*
 * Scroll row for one dungeon content type, where _Num is the row index. SetScreen looks up that
 * content's first dungeon, fills its title, description and reward icon, and picks one of three
 * button states from the entrance, purchase and extra-entrance counts. Click_Enter acts on the
 * chosen state: it either opens the difficulty list or asks to confirm buying an extra entrance.
 */
using UnityEngine;

public class DungeonContentItem : DynamicScrollItem 
{
	public int _DungeonIDX;
	public UILabel _Title;
	public UILabel _Description;
	public UISprite _RewardIcon;
	public UISprite _PriceIcon;
	public UILabel _Enter;
	public UILabel _AddEnter;
	public UILabel _PriceValue;
	public UIButton _Button;

	int _ButtonType; //0:입장, 1:추가입장, 2:입장불가
	bool _IsEnableEntrance;

	public override void SetScreen()
	{
		// The second argument is the difficulty row, as in DungeonDifficultyItem; 0 selects the
		// first difficulty, which is used here only for the name, the reward icon and the entrance
		// check.
		_DungeonIDX = SingleTon<TableMgr>.Instance.GetDungeonIDX(_Num, 0);
		_IsEnableEntrance = SingleTon<PlayerMgr>.Instance.GetDungeonEnableEntrance(_DungeonIDX);
        _Title.text = SingleTon<TableMgr>.Instance.GetDungeonName(_Title, _DungeonIDX);
		// Only rows 0 to 2 have a description; any other row keeps whatever text the label already
		// held.
		switch(_Num)
		{
		case 0:
			_Description.text = SingleTon<TableMgr>.Instance.GetLanguage(_Description, 893);
			break;
		case 1:
			_Description.text = SingleTon<TableMgr>.Instance.GetLanguage(_Description, 894);
			break;
		case 2:
			_Description.text = SingleTon<TableMgr>.Instance.GetLanguage(_Description, 895);
			break;
		}
		_RewardIcon.spriteName = string.Format("Item{0}", SingleTon<TableMgr>.Instance.GetDungeonRewardIDX(_DungeonIDX));
		//주 입장
		int availableEntrances = (_IsEnableEntrance ? SingleTon<PlayerMgr>.Instance.GetDungeon() : 0);
		//추가 입장
		int availableAdds = SingleTon<PlayerMgr>.Instance.GetDungeonEEntranceCount(_Num);
		//구입 횟수
		int cBuy = SingleTon<PlayerMgr>.Instance.GetDungeonEBuyCount(_Num);

        //입장버튼
        if (availableEntrances > 0)
        {
            // Order matters. Shared entrances are used first, the buy option appears only while
            // this content has no purchase, and extra entrances are checked after that. With 0
            // entrances, 1 purchase and 0 extras, the row is disabled.
            ShowEnterButton();
        }
        //구입버튼
        else if (cBuy == 0)
        {
            ShowBuyEntranceButton();
        }
        //입장버튼
        else if (availableAdds > 0)
        {
            ShowEnterButton();
        }
        //입장불가버튼
        else
        {
            ShowDisableButton();
        }
	}

	void ShowEnterButton()
	{
		_ButtonType = 0;
		_Enter.gameObject.SetActive(true);
		_AddEnter.gameObject.SetActive(false);
		_PriceIcon.gameObject.SetActive(false);
		_PriceValue.gameObject.SetActive(false);
		_AddEnter.color = Color.white;
		_PriceValue.color = Color.white;
		_Enter.text = SingleTon<TableMgr>.Instance.GetLanguage(_Enter, 891);
		_Button.isEnabled = true;
	}

	void ShowBuyEntranceButton()
	{
		_ButtonType = 1;
		_Enter.gameObject.SetActive(false);
		_AddEnter.gameObject.SetActive(true);
		_PriceIcon.gameObject.SetActive(true);
		_PriceValue.gameObject.SetActive(true);
		_AddEnter.color = Color.white;
		_PriceValue.color = Color.white;
		_AddEnter.text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_AddEnter, 896), 1, 1);
		_PriceValue.text = SingleTon<PlayerMgr>.Instance.GetDungeonEPrice().ToString();
		_Button.isEnabled = true;
	}

	void ShowDisableButton()
	{
		_ButtonType = 2;
		_Enter.gameObject.SetActive(false);
		_AddEnter.gameObject.SetActive(true);
		_PriceIcon.gameObject.SetActive(true);
		_PriceValue.gameObject.SetActive(true);
		_AddEnter.color = Color.gray;
		_PriceValue.color = Color.gray;
		_AddEnter.text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_AddEnter, 896), 0, 1);
		_PriceValue.text = SingleTon<PlayerMgr>.Instance.GetDungeonEPrice().ToString();
		_Button.isEnabled = false;
	}

	public void Click_Enter()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		switch(_ButtonType)
		{
		case 0:
			SingleTon<DungeonContentMgr>.Instance.Close();
			SingleTon<DungeonDifficultyMgr>.Instance.Show(_Num);
			break;
		case 1:
			// Buying goes through a confirm dialog, and OnAddEntranceOK runs only when the player
			// confirms.
			SingleTon<TwoButtonMgr>.Instance.Show(OnAddEntranceOK, null, 2 , 3, 772, 932);
			break;
		case 2:
			break;
		}
	}

	void OnAddEntranceOK()
	{
		// The charge is a fixed 500 diamonds; if UseResource returns false, nothing changes and
		// the row stays as it is.
		if (SingleTon<PlayerMgr>.Instance.UseResource((int)ResourceID.Diamond, 500d))
		{
			SingleTon<PlayerMgr>.Instance.AddDungeonE(_Num);
			SingleTon<DungeonContentMgr>.Instance.Close();
            SingleTon<DungeonDifficultyMgr>.Instance.Show(_Num);
		}
	}
}
