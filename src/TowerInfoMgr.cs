/*
 * A popup for the tower challenge. It shows the heroes placed in tower slots, their summed stats
 * and the attempt count, and has buttons to close, open a store, edit the party, enter the tower
 * or claim a floor reward. Show opens the popup and then calls SetScreen, which rebuilds every
 * widget from PlayerMgr and TableMgr state. Click_Receive spends an attempt, resets the floor,
 * mails the reward and calls SetScreen again to refresh the view.
 */
using UnityEngine;

public class TowerInfoMgr : NormalPopup<TowerInfoMgr>
{	
	/// <summary>
	/// SetScreen writes _Labels[0] through _Labels[13], so this array needs at least 14 entries.
	/// </summary>
	public UILabel[]			_Labels;	
	/// <summary>
	/// The five hero arrays are indexed in parallel by tower slot, and the length of _HeroEmpty
	/// sets how many slots are read, so the other four must be at least that long.
	/// </summary>
	public GameObject[]			_HeroEmpty;		
	public UITexture[]			_HeroPortraits;
	public UISprite[]			_HeroGrades;
	public UILabel[]			_HeroAwakens;
	public UILabel[]			_HeroLvs;	
	public UIButton				_EnterButton;	

	//-------------------------------------------------------------------------------------------------------------------------------------
	//	处理
	//-------------------------------------------------------------------------------------------------------------------------------------
	//显示
	public void Show()
	{
		Open();

		SetScreen();
	}

	// 画面设置
	public void SetScreen()
	{		
		double fATK = 0;
		double fDEF = 0;
		double fHP = 0;

		for (int i = 0; i < _HeroEmpty.Length; ++i)
		{
			// A negative ID marks an empty slot, and zero or more is a hero.
			int nHeroID = SingleTon<PlayerMgr>.Instance.GetTowerHeroSlot(i);

			// 是否存在英雄
			if (nHeroID >= 0)
			{
				// GetLv takes no hero argument, so every filled slot shows this one level and uses
				// it for its stat lookups.
				int nHeroLv = SingleTon<PlayerMgr>.Instance.GetLv();

				// 设置英雄
				_HeroEmpty[i].SetActive(false);
				_HeroPortraits[i].gameObject.SetActive(true);				
				_HeroPortraits[i].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", nHeroID);
				// The grade number is appended after "0", so grade 3 gives "Grade_S_03". Awaken
				// and level are shown plus one, so a stored 0 displays as 1.
				_HeroGrades[i].spriteName = string.Format("Grade_S_0{0}", SingleTon<PlayerMgr>.Instance.GetHeroGrade(nHeroID));
				_HeroAwakens[i].text = (SingleTon<PlayerMgr>.Instance.GetHeroAwaken(nHeroID) + 1).ToString();
				_HeroLvs[i].text = string.Format("Lv. {0}", nHeroLv + 1);

				// 设置属性
				fATK += SingleTon<TableMgr>.Instance.GetTotalATK(nHeroID, nHeroLv);
				fDEF += SingleTon<TableMgr>.Instance.GetTotalDEF(nHeroID, nHeroLv);
				fHP += SingleTon<TableMgr>.Instance.GetTotalHP(nHeroID, nHeroLv);			
			}
			else
			{
				_HeroEmpty[i].SetActive(true);
				_HeroPortraits[i].gameObject.SetActive(false);
			}
		}		
				
		_Labels[0].text =																		SingleTon<TableMgr>.Instance.GetLanguage(_Labels[0],	521);	//"속성반영"
		_Labels[1].text =																		string.Empty;											//"-"
		// The current and maximum tower counts are passed as the two format arguments of language
		// entry 886.
		_Labels[2].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Labels[2],	886), SingleTon<PlayerMgr>.Instance.GetTower(), SingleTon<PlayerMgr>.Instance.GetMaxTower());		//"도전가능횟수"
         _Labels[3].text =																		SingleTon<TableMgr>.Instance.GetLanguage(_Labels[3],	890);	//"도전횟수 구입"
		// This label shows the player's current Crystal amount.
		_Labels[4].text =																		SingleTon<PlayerMgr>.Instance.GetResource((int)ResourceID.Crystal).ToString();										//"도전횟수 가격"
		_Labels[5].text =																		SingleTon<TableMgr>.Instance.GetLanguage(_Labels[5],	1685);	//"코스트 값 반영"
		_Labels[6].text =																		SingleTon<TableMgr>.Instance.GetLanguage(_Labels[6], 	529);	//"공격력"
		_Labels[7].text =																		SingleTon<TableMgr>.Instance.GetLanguage(_Labels[7],	518);	//"방어력"
		_Labels[8].text =																		SingleTon<TableMgr>.Instance.GetLanguage(_Labels[8],	1684);	//"체력"

		// The summed stats are turned into text by SystemMgr.GetDoubleString.
		_Labels[9].text = string.Format(SingleTon<SystemMgr>.Instance.GetDoubleString(fATK));
		_Labels[10].text = string.Format(SingleTon<SystemMgr>.Instance.GetDoubleString(fDEF));
		_Labels[11].text = string.Format(SingleTon<SystemMgr>.Instance.GetDoubleString(fHP));

		_Labels[12].text = 																		SingleTon<TableMgr>.Instance.GetLanguage(_Labels[12],	891);	//"파티변경"
		_Labels[13].text =																		SingleTon<TableMgr>.Instance.GetLanguage(_Labels[13],	234);	//"입장하기"

		int nHeroCount = 0;

		for (int i = 0; i < _HeroEmpty.Length; ++i)
		{
			int nHeroID = SingleTon<PlayerMgr>.Instance.GetTowerHeroSlot(i);

			// 영웅 존재 체크
			if (nHeroID >= 0)
			{
				nHeroCount++;
			}
		}
	}

	//끄기
	public void Close()
	{
		base.Close();
	}

	//-------------------------------------------------------------------------------------------------------------------------------------
	//	버튼
	//-------------------------------------------------------------------------------------------------------------------------------------
	//닫기
	public void Click_Close()
	{
        // Every button handler plays _FX[0] before doing anything else.
        SingleTon<SystemMgr>.Instance._FX[0].Play();

		Close();

        // Closing this popup brings back the ChallengeMgr screen.
        SingleTon<ChallengeMgr>.Instance.Show();
	}

    //베스트 판매점
    public void Click_Store()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        SingleTon<BottomUIMgr>.Instance.Click_Close();

		SingleTon<SecretStoreMgr>.Instance.Show(0);
    }

	//파티 구성
	public void Click_Party()
	{
        SingleTon<SystemMgr>.Instance._FX[0].Play();

		SingleTon<PartyMgr>.Instance.Show(2);
	}

	//화면 이동
	public void Click_Enter()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();

		// 편성된 영웅 수 체크
		int nHeroCount = 0;		

		for (int i = 0; i < _HeroEmpty.Length; ++i)
		{
			int nHeroID = SingleTon<PlayerMgr>.Instance.GetTowerHeroSlot(i);

			// 영웅 존재 체크
			if (nHeroID >= 0)
			{
				nHeroCount++;
			}
		}

		// Entering needs at least one hero and a floor below 50. For example, at floor 50 with
		// three heroes nothing happens and no message is shown.
		if (nHeroCount > 0 && SingleTon<PlayerMgr>.Instance.GetFloor() < 50)
		{
			SingleTon<BottomUIMgr>.Instance.Click_Close();
            SingleTon<SystemMgr>.Instance.MoveScene("Tower", false);
		}
	}

	//보상받기
	public void Click_Receive()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();

		// 증표 획득 체크
		int nFloor = SingleTon<PlayerMgr>.Instance.GetFloor();

		// Floor 0 means there is nothing to claim, and it shows the same message as a failed
		// UseTower.
		if (nFloor > 0)
		{
			// The floor is reset and the reward granted only when UseTower returns true. On false,
			// nothing changes.
			if (SingleTon<PlayerMgr>.Instance.UseTower())
			{
				// 탑 리셋
				SingleTon<PlayerMgr>.Instance.ResetFloor();

				// 업적 체크 : 탑 도전 횟수 증가
				SingleTon<PlayerMgr>.Instance.AddAchievementValue(22, 1d, false);
				SingleTon<PlayerMgr>.Instance.AddEventValue(22, 1d, false);

				// 보상 획득
				int nType = SingleTon<TableMgr>.Instance.GetTowerRewardType(nFloor);
				int nID = SingleTon<TableMgr>.Instance.GetTowerRewardID(nFloor);
				int nCount = SingleTon<TableMgr>.Instance.GetTowerRewardCount(nFloor);

				// The reward is delivered as mail instead of being added to resources directly.
				SingleTon<NetworkMgr>.Instance.InsertMail(1701, 1702, nType, nID, nCount);
				SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 1088);
				// Refreshing the view makes the attempt-count label show the attempt just spent.
				SetScreen();
			}
			else
			{
				SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 1645);
			}            
		}
		else
		{
			SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 1645);
		}
	}
}
