/*
 * Drives the in-game top bar and boss panel by polling the game's singletons rather than reacting
 * to events. Start calls SetScreen once to fill the localized labels, the episode and stage text,
 * the player's level and name, and the event button state. Update then runs every frame: it
 * refreshes the currency and play-speed labels, sets the notification badges in _NewPoint, and
 * mirrors the first enemy in UnitMgr's list into the boss portrait, name and HP bar. Each Click_
 * handler plays _FX[0], closes the bottom panel, then opens its own window, so the handlers share
 * no state of their own.
 */
using UnityEngine;
using System;

public class BossUIMgr : InGameUIMgr
{
	public UILabel[] _Label;
	public UITexture _Boss;
	public UILabel _BossName;
	public UISlider _BossHP;
	public UILabel[] _LabelResource;
	/// <summary>
	/// Update sets badge indices 1 to 7; index 0 is not touched in this class.
	/// </summary>
	public GameObject[] _NewPoint;
	public UIButton _EventButton;

	/// <summary>
	/// Last dimension-coin balance written to _LabelResource[0]. It starts at 0, so while the
	/// balance is 0 the label keeps whatever text it already had.
	/// </summary>
	double _Resource;
	
	/// <summary>
	/// The as cast yields null when the shared InGameUIMgr singleton is some other subclass, so
	/// callers must handle null.
	/// </summary>
	public static BossUIMgr Instance { get { return MonoSingleton<InGameUIMgr>.Instance as BossUIMgr; } }

	#region Unity Func
	void Start()
	{
		SetScreen();
	}

	void Update()
	{
		// The coin label is rebuilt only when the balance changes; the gold and speed labels below
		// are rebuilt every frame regardless.
		if(_Resource != SingleTon<PlayerMgr>.Instance.GetResource(POINT_ITEM_ID.DIMENSION_COIN))
		{
			_Resource = SingleTon<PlayerMgr>.Instance.GetResource(POINT_ITEM_ID.DIMENSION_COIN);
			_LabelResource[0].text =  SingleTon<SystemMgr>.Instance.GetDoubleString(_Resource);
		}

		_LabelResource[1].text = string.Format("{0:n0}",  SingleTon<PlayerMgr>.Instance.GetResource(POINT_ITEM_ID.GOLD));
		// The second line is the time left on the play-speed boost: the stored end timestamp minus
		// now, passed to GetDateTime with mode 1.
		_Label[2].text = string.Format("x{0}\n{1}",  SingleTon<PlayerMgr>.Instance.GetPlaySpeed(), SingleTon<SystemMgr>.Instance.GetDateTime((SingleTon<PlayerMgr>.Instance.GetPlaySpeedTime() - SingleTon<SystemMgr>.Instance.GetTimestamp()), 1));

		if(SingleTon<PlayerMgr>.Instance != null)
		{
			bool _Checked;
			
			_Checked = false;
			// Badge 1 lights if any achievement flag is set; the loop stops at the first true
			// entry.
			for(int n=0;n<SingleTon<PlayerMgr>.Instance._AchieveChecks.Length;n++)
			{
				if(SingleTon<PlayerMgr>.Instance._AchieveChecks[n]) {_Checked = true;break;}
			}
			
			_NewPoint[1].SetActive(_Checked);
			
			_Checked = false;
			// Badge 3 lights if any of the daily event types reports something checkable.
			for(int n=0;n<SingleTon<TableMgr>.Instance.GetEventDailyTypeCount();n++)
			{
				if(SingleTon<PlayerMgr>.Instance.GetEventCheckable(n)) {_Checked = true;break;}
			}

			_NewPoint[2].SetActive(SingleTon<MailMgr>.Instance._New);
			_NewPoint[3].SetActive(_Checked);
			_NewPoint[4].SetActive(SingleTon<InventoryMgr>.Instance._New);
			// Badge 5 shows while the player holds at least one MONTHLY_CARD_2 package.
			_NewPoint[5].SetActive(SingleTon<PlayerMgr>.Instance.GetChargedItem(PACKAGE_ID.MONTHLY_CARD_2) >= 1);
			_NewPoint[6].SetActive(SingleTon<PlayerMgr>.Instance._ConnectionCheck);
			_NewPoint[7].SetActive(SingleTon<PlayerMgr>.Instance._ExplorationCheck);
		}

		// Only the first enemy in the list drives the boss panel.
		if(SingleTon<UnitMgr>.Instance.GetEnemyListCnt() > 0)
		{
			// The panel's active state doubles as an initialised flag: once it is shown, only the
			// HP bar is updated each frame.
			if(_Boss.gameObject.activeSelf)
			{
				// Remaining over max HP gives the slider fraction, e.g. 2500 of 10000 gives 0.25.
				_BossHP.value = (float)(SingleTon<UnitMgr>.Instance.GetEnemyList(0).GetRemainHP() / SingleTon<UnitMgr>.Instance.GetEnemyList(0).GetMaxHP());
			}
			else
			{
				// On the first frame with an enemy, load its face texture and name and fill the
				// bar, then show the panel so that later frames take the branch above.
				_Boss.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", SingleTon<UnitMgr>.Instance.GetEnemyList(0)._TableNum);
				_BossName.text = string.Format("LV{0} {1}",  SingleTon<UnitMgr>.Instance.GetEnemyList(0).GetLV(), SingleTon<TableMgr>.Instance.GetHeroName(_BossName, SingleTon<UnitMgr>.Instance.GetEnemyList(0)._TableNum));
				_BossHP.value = 1;
				_Boss.gameObject.SetActive(true);
			}
		}
		else
		{
			// Hiding the panel when no enemy is listed makes the next enemy set up the portrait
			// and name again.
			_Boss.gameObject.SetActive(false);
		}
	}
	#endregion
	#region Setup
	/// <summary>
	/// Writes text that does not change from frame to frame. Each label gets the language string
	/// for the given table id; label 2 is left to Update.
	/// </summary>
	public override void SetScreen()
	{
		_Label[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], 14);
		_Label[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[3], 553);
		_Label[4].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[4], 114);
		_Label[5].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[5], 222);
		_Label[6].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[6], 211);
		_Label[7].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[7], 115);
		_Label[8].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[8], 804);
		_Label[9].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[9], 215);
		_Label[10].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[10], 228);
		_Label[11].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[11], 538);
		_Label[13].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[13], 1749);
		_Label[15].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[15], 1684);
		_Label[16].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[16], 69);
		_Label[17].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[17], 1950);
		_Label[18].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[18], 2009);

		_LabelEpisode[0].text = SingleTon<TableMgr>.Instance.GetEpisodeName(_LabelEpisode[0]);
		// The stage number and the player level are shown plus one, so a stored 0 displays as 1.
		_LabelEpisode[1].text = string.Format("{0}\n{1}",SingleTon<TableMgr>.Instance.GetLanguage(_LabelEpisode[1], 16), SingleTon<PlayerMgr>.Instance.GetStageFull() + 1);

		_LabelPlayer[0].text = string.Format("LV\n{0}",  SingleTon<PlayerMgr>.Instance.GetLv()+1);
		_LabelPlayer[1].text =  SingleTon<PlayerMgr>.Instance.GetName();

		// The event button is clickable only while more than zero event days remain.
		_EventButton.isEnabled = SingleTon<PlayerMgr>.Instance.GetEventDays() > 0;
	}
	#endregion
	#region Btn Func
	public void Click_Double()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<BottomUIMgr>.Instance.Click_Close();
		SingleTon<StoreMgr>.Instance.Show(0, 4);
	}
		
	public void Click_Option()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<BottomUIMgr>.Instance.Click_Close();
		SingleTon<OptionMgr>.Instance.Show();
	}
	
	public void Click_Inventory()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<BottomUIMgr>.Instance.Click_Close();
		SingleTon<InventoryMgr>.Instance.Show();
	}
	
	public void Click_Achieve()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<BottomUIMgr>.Instance.Click_Close();		
		SingleTon<AchieveMgr>.Instance.Show();
	}
	
	public void Click_Mail()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<BottomUIMgr>.Instance.Click_Close();
		SingleTon<MailMgr>.Instance.Show();
	}

	public void Click_Gold()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<BottomUIMgr>.Instance.Click_Close();
		SingleTon<StoreMgr>.Instance.Show(0, 1);
	}

	public void Click_Diamond()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<BottomUIMgr>.Instance.Click_Close();
		SingleTon<StoreMgr>.Instance.Show(0, 2);
	}

	public void Click_Store()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<BottomUIMgr>.Instance.Click_Close();
		// While the first tutorial marker is visible, the store opens with arguments 0, 3 and the
		// tutorial moves on through GachaA and then GachaC. Otherwise the store opens with
		// arguments -1, 0.
		if(SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf)
		{
			SingleTon<StoreMgr>.Instance.Show(0, 3);
			SingleTon<TutorialMgr>.Instance.GachaA();
			SingleTon<TutorialMgr>.Instance.GachaC();
		}
		else
		{		
			SingleTon<StoreMgr>.Instance.Show(-1, 0);
		}
	}

	public void Click_Rank()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<BottomUIMgr>.Instance.Click_Close();
		SingleTon<RankingMgr>.Instance.Show(0);
	}

	public void Click_Attendance()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<BottomUIMgr>.Instance.Click_Close();
		SingleTon<AttendanceMgr>.Instance.Show();
	}

	public void Click_Help()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<BottomUIMgr>.Instance.Click_Close();
		SingleTon<HeroInfoHelpMgr>.Instance.Show();
	}

	public void Click_Event()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<BottomUIMgr>.Instance.Click_Close();
		SingleTon<EventMgr>.Instance.Show();
	}	

	public void Click_HeroList()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<BottomUIMgr>.Instance.Click_Close();
		SingleTon<HeroListMgr>.Instance.Show();
	}

	public void Click_HeroView()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<BottomUIMgr>.Instance.Click_Close();
		SingleTon<HeroViewMgr>.Instance.Show();
	}

	public void Click_SecretStore()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<BottomUIMgr>.Instance.Click_Close();
		SingleTon<SecretStoreMgr>.Instance.Show(0);
	}
	
	public void Click_Artifact()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<BottomUIMgr>.Instance.Click_Close();
		SingleTon<ArtifactMgr>.Instance.Show();
	}
	
	public void Click_Connection()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<BottomUIMgr>.Instance.Click_Close();
		SingleTon<TeamColorMgr>.Instance.Show(2);
	}

	public void Click_Exploration()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		SingleTon<BottomUIMgr>.Instance.Click_Close();
		SingleTon<ExplorationMgr>.Instance.Show();
	}
	#endregion
}
