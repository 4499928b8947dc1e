/*
 * Drives the detail popup for one exploration site: it lists eligible heroes, lets the player seat
 * a party of up to four, and starts, speeds up, cancels or collects the run. Each site's state
 * lives in PlayerMgr as an end timestamp, read as idle when zero or below, finished when before
 * the current timestamp, and running otherwise. Update repaints buttons and labels every frame
 * from that state, and the click handlers read a button's sprite name back as its enabled flag,
 * with Button_005 meaning active. Each party change made here calls GetList then SetScreen to
 * rebuild the list and the slots.
 */
using UnityEngine;
using System.Collections;

public class ExplorationListMgr : ScrollPopup<ExplorationListMgr> {
	public UILabel[] _Label;

	public UITexture[] _Texture;
	public UIButton[] _Button;
	public UILabel[] _LabelAwaken;
	public UISprite[] _Sprite;

	/// <summary>
	/// Site index passed to Show; every table and player lookup in this popup is keyed by it.
	/// </summary>
	private int _Selected;

	/// <summary>
	/// Hero indices that may join the current site, sorted by HeroCompare; AddHero and Click_Auto
	/// address heroes by position in this list, not by hero index.
	/// </summary>
	public System.Collections.Generic.List<int> _HeroList = new System.Collections.Generic.List<int>();

	/// <summary>
	/// Animation frame counters: _RunStep cycles 0 to 2 and _YipeeStep cycles 0 to 1.
	/// </summary>
	private int _RunStep;
	private int _YipeeStep;

	public void Show(int _Num) {
		// _Selected must be set first because GetList and SetScreen both read it.
		_Selected = _Num;
		
		Open();
		GetList();
		SetScreen();
	}

	private void GetList() {
		_HeroList.Clear();

		// PlayerMgr값으로 리스트 갱신. 순서도 맞게
		for(int i = 0;i < SingleTon<TableMgr>.Instance.GetHeroCnt();i++) {
			// A level of zero or more marks an owned hero; a negative race requirement accepts any
			// race, and an awaken requirement of 0 accepts any awaken level.
			if(SingleTon<PlayerMgr>.Instance.GetHeroLv(i) >= 0) {
				if(SingleTon<TableMgr>.Instance.GetExplorationRace(_Selected) < 0 || SingleTon<TableMgr>.Instance.GetExplorationRace(_Selected) == SingleTon<TableMgr>.Instance.GetRace(i)) {
					if(SingleTon<TableMgr>.Instance.GetExplorationAwaken(_Selected) == 0 || SingleTon<TableMgr>.Instance.GetExplorationAwaken(_Selected) <= SingleTon<TableMgr>.Instance.GetAwaken(i)) {
						if(SingleTon<PlayerMgr>.Instance.CheckExplorationHero(i)) {
							_HeroList.Add(i);
						}
					}
				}
			}
		}

		// Higher awaken comes first, then higher grade, then lower index, so Click_Auto taking
		// from the front seats the strongest candidates.
		_HeroList.Sort(new HeroCompare());

		// The scroll is resized and moved back to the top on every rebuild, since seating or
		// removing a hero changes the candidate count.
		_DynamicScroll[0].SetCnt(_HeroList.Count);
		_DynamicScroll[0].SetList();

		_DynamicScroll[0].PositionReset();
	}

	private void SetScreen() {
		_Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], new int[] {2009});
		_Label[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], new int[] {2010});

		_Label[2].text = SingleTon<TableMgr>.Instance.GetExplorationName(_Label[2], _Selected);
		_Label[3].text = SingleTon<TableMgr>.Instance.GetExplorationDescription(_Label[3], _Selected);
		_Label[4].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Label[4], new int[] {2011}), SingleTon<SystemMgr>.Instance.GetDateTime(SingleTon<TableMgr>.Instance.GetExplorationTime(_Selected), 1));
		_Label[5].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Label[5], new int[] {2012}), SingleTon<TableMgr>.Instance.GetExplorationExp(_Selected));

		_Label[6].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[6], new int[] {824});
		// Table percent values are in tenths of a percent, so a stored 625 shows as 62.5%.
		_Label[7].text = string.Format("{0}%", SingleTon<TableMgr>.Instance.GetExplorationPercent(_Selected, 0) / 10d);
		_Label[8].text = string.Format("{0}%", SingleTon<TableMgr>.Instance.GetExplorationPercent(_Selected, 1) / 10d);
		_Label[9].text = string.Format("{0}%", SingleTon<TableMgr>.Instance.GetExplorationPercent(_Selected, 2) / 10d);

		_Label[10].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[10], new int[] {2013});

		_Label[13].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[13], new int[] {538});

		_Label[15].text = string.Format("{0}%", CalBonusPercent());

		// Slots past the party size get the empty CharacterSlot_02 frame, which RemoveHero checks
		// to ignore clicks on empty slots; filled slots show the face, a grade frame and the
		// awaken level plus one.
		for(int i = 0;i < _Texture.Length;i++) {
			if(i < SingleTon<PlayerMgr>.Instance.GetExplorationHeroCnt(_Selected)) {
				_Texture[i].gameObject.SetActive(true);

				int _Hero = SingleTon<PlayerMgr>.Instance.GetExplorationHero(_Selected, i);
				
				_Texture[i].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", _Hero);
				_Button[i].normalSprite = string.Format("Grade_S_0{0}", SingleTon<PlayerMgr>.Instance.GetHeroGrade(_Hero));
				_LabelAwaken[i].text = string.Format("{0}", SingleTon<PlayerMgr>.Instance.GetHeroAwaken(_Hero) + 1);
			}
			else {
				_Texture[i].gameObject.SetActive(false);
				_Button[i].normalSprite = "CharacterSlot_02";
			}
		}

		// Stopping before starting keeps a single animation chain alive when SetScreen runs again
		// from AddHero, RemoveHero or Click_Auto.
		StopCoroutine("Animation");
		StartCoroutine("Animation");
	}

	void Update() {
		// Runs every frame while the popup shows, so countdowns and button states follow the clock
		// without any event.
		if(_Visible[0].activeSelf) {
			if(SingleTon<PlayerMgr>.Instance.GetExplorationTime(_Selected) <= 0) {	// 탐험 가능 상태
				// While idle, Start turns active only once four heroes are seated.
				if(SingleTon<PlayerMgr>.Instance.GetExplorationHeroCnt(_Selected) < 4) {
					_Button[4].normalSprite = "Button_006";
				}
				else {
					_Button[4].normalSprite = "Button_005";
				}

				// Auto, Reward
				_Button[5].normalSprite = "Button_005";
				_Button[6].normalSprite = "Button_006";

				_Sprite[2].gameObject.SetActive(false);

				_Label[11].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[11], new int[] {2015});
				_Label[12].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[12], new int[] {2014});

				_Label[16].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[16], new int[] {234});

				_Sprite[0].gameObject.SetActive(false);
			}
			else if(SingleTon<PlayerMgr>.Instance.GetExplorationTime(_Selected) < SingleTon<SystemMgr>.Instance.GetTimestamp()) {	// 탐험 완료 상태
				// Once finished, only Reward stays active; Start and Auto go inactive.
				_Button[4].normalSprite = "Button_006";

				_Button[5].normalSprite = "Button_006";
				_Button[6].normalSprite = "Button_005";

				_Sprite[2].gameObject.SetActive(true);

				_Label[11].text = string.Format("{0}\n      {1}", SingleTon<TableMgr>.Instance.GetLanguage(_Label[11], new int[] {2018}), 0);
				_Label[12].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[12], new int[] {2017});

				_Label[16].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[16], new int[] {234});

				_Sprite[0].gameObject.SetActive(true);
			}
			else {	// 탐험 진행중
				// Start stays active during a run, where Click_Start offers to cancel it.
				_Button[4].normalSprite = "Button_005";

				// During a run Auto means a paid instant finish and Reward means an ad that
				// shortens the run; both need charged item 5, and without it the labels count down
				// to its recharge, taken as its table time plus the player's charge time minus
				// now.
				if(SingleTon<PlayerMgr>.Instance.GetChargedItem(5) > 0) {
					_Button[5].normalSprite = "Button_005";
					_Button[6].normalSprite = "Button_005";

					_Sprite[2].gameObject.SetActive(true);

					_Label[11].text = string.Format("{0}\n      {1}", SingleTon<TableMgr>.Instance.GetLanguage(_Label[11], new int[] {2018}), CalFinishDiamond());
					_Label[16].text = string.Format("{0}\n{1}", SingleTon<TableMgr>.Instance.GetLanguage(_Label[16], new int[] {573}), SingleTon<TableMgr>.Instance.GetLanguage(_Label[11], new int[] {2019}));
				}
				else {
					_Button[5].normalSprite = "Button_006";
					_Button[6].normalSprite = "Button_006";

					_Sprite[2].gameObject.SetActive(false);

					_Label[11].text = string.Format("{0}\n({1})", SingleTon<TableMgr>.Instance.GetLanguage(_Label[11], new int[] {2018}), SingleTon<SystemMgr>.Instance.GetDateTime(SingleTon<TableMgr>.Instance.GetChargedItemTime(5) + SingleTon<PlayerMgr>.Instance.GetChargedTime(5) - SingleTon<SystemMgr>.Instance.GetTimestamp(), DateTimeType.CHARGE));
					_Label[16].text = string.Format("{0}\n({1})", SingleTon<TableMgr>.Instance.GetLanguage(_Label[16], new int[] {573}), SingleTon<SystemMgr>.Instance.GetDateTime(SingleTon<TableMgr>.Instance.GetChargedItemTime(5) + SingleTon<PlayerMgr>.Instance.GetChargedTime(5) - SingleTon<SystemMgr>.Instance.GetTimestamp(), DateTimeType.CHARGE));
				}

				_Label[12].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[12], new int[] {2017});

				_Sprite[0].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Repaints the runner sprite and status text every 0.8 seconds and restarts itself while
	/// _Visible[1] is active; a finished run shows the Yipee frames, a running one shows 0 to 2
	/// trailing dots and the remaining time.
	/// </summary>
	IEnumerator Animation() {
		if(SingleTon<PlayerMgr>.Instance.GetExplorationTime(_Selected) < SingleTon<SystemMgr>.Instance.GetTimestamp()) {
			_Sprite[1].spriteName = string.Format("{0}{1}", "Yipee_animation", _YipeeStep);
			_Label[14].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[14], new int[] {2022});
		}
		else {
			_Sprite[1].spriteName = string.Format("{0}{1}", "Run_animation", _RunStep);

			string _Dot = SingleTon<TableMgr>.Instance.GetLanguage(null, new int[] {2016});
			for(int i = 0;i < _RunStep % 4;i++) {
				_Dot += ".";
			}

			_Label[14].text = string.Format("{0}\n{1}", _Dot, SingleTon<SystemMgr>.Instance.GetDateTime(SingleTon<PlayerMgr>.Instance.GetExplorationTime(_Selected) - SingleTon<SystemMgr>.Instance.GetTimestamp(), 3));
		}

		// The counters wrap at different lengths: run goes 0, 1, 2, 0 while yipee goes 0, 1, 0, 1.
		if(++_RunStep > 2) {
			_RunStep = 0;
		}

		if(++_YipeeStep > 1) {
			_YipeeStep = 0;
		}

		yield return new WaitForSeconds(0.8f);

		if(_Visible[1].activeSelf) {
			StartCoroutine("Animation");
		}
	}

	/// <summary>
	/// _Num is a position in _HeroList; nothing happens once four heroes are seated.
	/// </summary>
	public void AddHero(int _Num) {		
		if(SingleTon<PlayerMgr>.Instance.GetExplorationHeroCnt(_Selected) < 4) {
			SingleTon<PlayerMgr>.Instance.AddExplorationHero(_Selected, _HeroList[_Num], true);

			_Label[15].text = string.Format("{0}%", CalBonusPercent());

			GetList();
			SetScreen();
		}
	}

	public void RemoveHero(int _Num) {
		// Removal is refused for empty slots and for any run started or finished, because only an
		// end time of zero or below allows it.
		if(_Button[_Num].normalSprite != "CharacterSlot_02" && SingleTon<PlayerMgr>.Instance.GetExplorationTime(_Selected) <= 0) {
			SingleTon<PlayerMgr>.Instance.RemoveExplorationHero(_Selected, _Num);

			_Label[15].text = string.Format("{0}%", CalBonusPercent());

			GetList();
			SetScreen();
		}
	}

	public void Click_Close() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		Close();
	}

	public void Click_HeroSlot0() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		RemoveHero(0);
	}

	public void Click_HeroSlot1() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		RemoveHero(1);
	}

	public void Click_HeroSlot2() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		RemoveHero(2);
	}

	public void Click_HeroSlot3() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		RemoveHero(3);
	}

	public void Click_Auto() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();

		// The sprite check mirrors Update, so the click does nothing while Auto is shown inactive.
		if(_Button[5].normalSprite == "Button_005") {
			if(SingleTon<PlayerMgr>.Instance.GetExplorationTime(_Selected) <= 0) {
				// Fills the free seats from the front of the sorted list, e.g. two seated heroes
				// leave 2 to add; if fewer candidates than free seats exist, nothing is added.
				int _Auto = 4 - SingleTon<PlayerMgr>.Instance.GetExplorationHeroCnt(_Selected);

				if(_Auto > 0 && _Auto <= _HeroList.Count) {
					for(int i = 0;i < _Auto;i++) {
						SingleTon<PlayerMgr>.Instance.AddExplorationHero(_Selected, _HeroList[i], true);
					}

					_Label[15].text = string.Format("{0}%", CalBonusPercent());

					GetList();
					SetScreen();
				}
			}
			else {
				// During a run Auto instead asks to pay the diamonds quoted by CalFinishDiamond,
				// and ExplorationFinish runs on confirm.
				SingleTon<TwoButtonMgr>.Instance.Show(ExplorationFinish, null, 2, 3, 772, string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, new int[] {2021}), CalFinishDiamond()));
			}
		}
	}

	public void Click_Start() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();

		if(_Button[4].normalSprite == "Button_005") {
			if(SingleTon<PlayerMgr>.Instance.GetExplorationTime(_Selected) <= 0) {
				// The end time is now plus the site's table duration.
				SingleTon<PlayerMgr>.Instance.SetExplorationTime(_Selected, SingleTon<SystemMgr>.Instance.GetTimestamp() + SingleTon<TableMgr>.Instance.GetExplorationTime(_Selected), true);
			}
			else {
				// On confirm, ExplorationCancel resets the site to idle at -1.
				SingleTon<TwoButtonMgr>.Instance.Show(ExplorationCancel, null, 2, 3, 772, 2020);
			}
		}
	}

	public void Click_Reward() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();

		if(_Button[6].normalSprite == "Button_005") {
			if(SingleTon<PlayerMgr>.Instance.GetExplorationTime(_Selected) < SingleTon<SystemMgr>.Instance.GetTimestamp()) {
				// The site goes back to idle at -1 before the result popup opens.
				SingleTon<PlayerMgr>.Instance.SetExplorationTime(_Selected, -1, true);

				int _Rate = Random.Range(0, 100);

				// One roll from 0 to 99 picks the group: the top slice as wide as percent 2 gives
				// group 2, lower rolls at or above percent 0 give group 1, the rest group 0; with
				// 600 and 100 stored, 0-59 give group 0, 60-89 group 1, 90-99 group 2.
				if(_Rate >= 100 - SingleTon<TableMgr>.Instance.GetExplorationPercent(_Selected, 2) / 10d) {
					SingleTon<ExplorationResultMgr>.Instance.Show(SingleTon<TableMgr>.Instance.GetExplorationGroup(_Selected, 2));
				}
				else if(_Rate >= SingleTon<TableMgr>.Instance.GetExplorationPercent(_Selected, 0) / 10d) {
					SingleTon<ExplorationResultMgr>.Instance.Show(SingleTon<TableMgr>.Instance.GetExplorationGroup(_Selected, 1));
				}
				else {
					SingleTon<ExplorationResultMgr>.Instance.Show(SingleTon<TableMgr>.Instance.GetExplorationGroup(_Selected, 0));
				}

				SingleTon<PlayerMgr>.Instance.AddEXP(SingleTon<TableMgr>.Instance.GetExplorationExp(_Selected));
			}
			else {
				// Before the end time, Reward spends charged item 5 and the ad callback ShowAD
				// moves the end time 1800 earlier.
				SingleTon<PlayerMgr>.Instance.UseChargedItem(5);
				SingleTon<ADColonyMgr>.Instance.ShowAD(ShowAD, 0);
			}
		}
	}

	/// <summary>
	/// Called by ExplorationResultMgr when a normal result closes; a roll at or above 100 minus
	/// CalBonusPercent shows the bonus group, so a bonus of 8 hits on 92 to 99.
	/// </summary>
	public void CheckBonus() {
		int _Rate = Random.Range(0, 100);

		if(_Rate >= 100 - CalBonusPercent()) {
			SingleTon<ExplorationResultMgr>.Instance.Show(SingleTon<TableMgr>.Instance.GetExplorationBonusGroup(_Selected), true);
		}
	}

	/// <summary>
	/// Sums three points per awaken level and one per grade over the seated heroes; awaken 1 grade
	/// 3 plus awaken 0 grade 2 gives 1*3 + 5 = 8, and an empty party gives 0.
	/// </summary>
	private int CalBonusPercent() {
		int _TotalMasterty = 0;
		int _TotalGrade = 0;

		for(int i = 0;i < SingleTon<PlayerMgr>.Instance.GetExplorationHeroCnt(_Selected);i++) {
			int _Hero = SingleTon<PlayerMgr>.Instance.GetExplorationHero(_Selected, i);

			_TotalMasterty += SingleTon<PlayerMgr>.Instance.GetHeroAwaken(_Hero);
			_TotalGrade += SingleTon<PlayerMgr>.Instance.GetHeroGrade(_Hero);
		}

		return (_TotalMasterty * 3 + _TotalGrade) * 10 / 10;
	}

	private int CalFinishDiamond() {
		// Charges 15 diamonds per whole 300 of remaining time plus one block, e.g. 700 left gives
		// (2 + 1) * 15 = 45; a negative remainder under 300 truncates to 0 and still costs 15.
		return ((int)(SingleTon<PlayerMgr>.Instance.GetExplorationTime(_Selected) - SingleTon<SystemMgr>.Instance.GetTimestamp()) / 300 + 1) * 15;
	}

	private void ExplorationFinish() {
		// Nothing changes if the diamonds can't be paid; on success charged item 5 is spent and
		// the end time becomes now, which Update shows as finished once the timestamp moves past
		// it.
		if(SingleTon<PlayerMgr>.Instance.UseResource((int)ResourceID.Diamond, CalFinishDiamond())) {
			SingleTon<PlayerMgr>.Instance.UseChargedItem(5);
			SingleTon<PlayerMgr>.Instance.SetExplorationTime(_Selected, SingleTon<SystemMgr>.Instance.GetTimestamp(), true);
		}
	}

	private void ExplorationCancel() {
		SingleTon<PlayerMgr>.Instance.SetExplorationTime(_Selected, -1, true);
	}

	private void ShowAD() {
		SingleTon<PlayerMgr>.Instance.SetExplorationTime(_Selected, SingleTon<PlayerMgr>.Instance.GetExplorationTime(_Selected) - 1800, true);
	}

	/// <summary>
	/// Orders hero indices by awaken descending, then grade descending, then index ascending;
	/// comparing y against x in the first two steps gives the descending order.
	/// </summary>
	public class HeroCompare : System.Collections.Generic.IComparer<int> {
		public int _Sorting = 0;
		private int _Result;

		public int Compare(int x, int y) {
			_Result = SingleTon<PlayerMgr>.Instance.GetHeroAwaken(y).CompareTo(SingleTon<PlayerMgr>.Instance.GetHeroAwaken(x));
			if(_Result == 0) {
				_Result = SingleTon<PlayerMgr>.Instance.GetHeroGrade(y).CompareTo(SingleTon<PlayerMgr>.Instance.GetHeroGrade(x));
			}
			if(_Result == 0) {
				_Result = x.CompareTo(y);
			}
			
			return _Result;
		}
	}
}
