/*
 * Runs a set of step-by-step tutorials on the "Stage" scene, one at a time. Each Check method
 * starts its tutorial only when none is playing, the scene is "Stage" and PlayerMgr has not
 * recorded it; some also need an earlier one recorded. It claims _PlayingTuto and calls the
 * tutorial's step method. That method switches on PlayerMgr.GetTuto, shows dialogue, lifts a
 * target button into the popup, points an arrow at it, then calls SetTuto. The default branch
 * finishes through an end method that restores time scale, reports to NetworkMgr, tears down the
 * popup and sometimes chains the next Check.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Collections;
using System.Linq;
using UnityEngine.SceneManagement;

/// <summary>
/// Open, Close and _Visible come from NormalPopup. The fields below are shared by every tutorial,
/// which is why only one may run at once.
/// </summary>
public class TutorialMgr : NormalPopup<TutorialMgr> {
	/// <summary>
	/// Name of the running tutorial, or empty when idle. Check methods start only when it is empty,
	/// and each step method returns at once unless it holds that method's own name. A late callback
	/// aimed at another tutorial therefore does nothing.
	/// </summary>
	public string _PlayingTuto = string.Empty;

	/// <summary>
	/// Made active by the Check methods for Boss, Gacha and GachaB and hidden by the others; the
	/// skip itself goes through Click_Skip.
	/// </summary>
	public GameObject _SkipBtn;

	public Transform _Obj_Dialogue;
	/// <summary>
	/// Speaker portraits. SetText shows only the one at the given index: 0 in most tutorials, 1 in
	/// Resurrection, ResurrectionB and the first GachaC step.
	/// </summary>
	public UITexture[] _NPC;
	public UILabel _Dialogue;

	/// <summary>
	/// functionName is set to the current step method's name so a click on this button re-enters
	/// that method. It is emptied on steps where the player has to use the lifted button or a popup
	/// instead.
	/// </summary>
	public UIButtonMessage _ButtonMessage;
	public TweenPosition _Tutorial_Arrow;
	/// <summary>
	/// Extra targets picked by index in the steps: 0 in LvUp, 1 in Dungeon, 2 in Resurrection, 3 in
	/// Raid.
	/// </summary>
	public List<Transform> _TutoBtn;
	/// <summary>
	/// Target currently lifted into the popup. _TutoBtnParents holds its original parent, saved by
	/// SetTutoBtn so ResetTutoBtn can put it back.
	/// </summary>
	Transform _Btn;
	Transform _TutoBtnParents;

	/// <summary>
	/// Key read by Click_Skip. It is set after the first step runs and cleared by Click_Close.
	/// </summary>
	public string _SkipName;

	/// <summary>
	/// Gacha effect object hidden by EffectCheck, kept so EffectRelease can show it again.
	/// </summary>
	GameObject _Effect;

	/// <summary>
	/// Shows the dialogue box at _NPCPosition with one portrait. _NPCRotate is written straight
	/// into that portrait's x scale, so 1 keeps the authored scale and -1 mirrors it; the steps
	/// that place the box at (-425, -135) pass -1. A negative _TextNum hides the label; otherwise
	/// the text is fetched by id from TableMgr.GetLanguage.
	/// </summary>
	void SetText(int _NPCNum, Vector2 _NPCPosition, int _NPCRotate, int _TextNum) {
		_Obj_Dialogue.gameObject.SetActive(true);
		_Obj_Dialogue.localPosition = _NPCPosition;
		for(int i=0; i<_NPC.Length; i++) {
			if(i == _NPCNum) {
				_NPC[i].gameObject.SetActive(true);
				Vector3 v = _NPC[i].transform.localScale;
				v.x = _NPCRotate;
				_NPC[i].transform.localScale = v;
			} else {
				_NPC[i].gameObject.SetActive(false);
			}
		}
		// No call in this class passes a negative id, so the label is shown for every SetText
		// here.
		if(_TextNum >= 0) {
			_Dialogue.gameObject.SetActive(true);
			_Dialogue.text = SingleTon<TableMgr>.Instance.GetLanguage(null, _TextNum);
		} else {
			_Dialogue.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Only the box is hidden; portraits and label keep their state until the next SetText.
	/// </summary>
	void ResetText() {
		_Obj_Dialogue.gameObject.SetActive(false);
	}
	/// <summary>
	/// Moves _Btn under the popup's _Visible[1], saving the old parent first, so _Btn must be
	/// assigned before the call. Turning the object off and on re-runs OnDisable and OnEnable on
	/// its components after the move.
	/// </summary>
	void SetTutoBtn() {
		_TutoBtnParents = _Btn.parent;
		_Btn.parent = _Visible[1].transform;
		_Btn.gameObject.SetActive(false);
		_Btn.gameObject.SetActive(true);
	}
	/// <summary>
	/// Returns the current _Btn to the saved parent; with nothing saved the parent is left alone,
	/// so a second call changes nothing. Steps that switch targets must call this before assigning
	/// a new _Btn, or the old one stays inside the popup. Passing false skips the off/on toggle, as
	/// Boss step 3 does.
	/// </summary>
	void ResetTutoBtn(bool _Reactive = true) {
		if(_TutoBtnParents != null) {
			_Btn.parent = _TutoBtnParents;
		}
		// Checks _Btn for null because the Check methods call this while idle, when Click_Close
		// has already cleared _Btn.
		if(_Reactive && _Btn != null) {
			_Btn.gameObject.SetActive(false);
			_Btn.gameObject.SetActive(true);
		}
		_TutoBtnParents = null;
	}
	/// <summary>
	/// Bounces the arrow between _Position and 10 units above it. Callers pass _Btn.localPosition
	/// read after SetTutoBtn, so it is already relative to the new parent, because assigning
	/// Transform.parent keeps the world position. Example: a button at (100, -300) plus (55, 120)
	/// tweens from (155, -180) to (155, -170).
	/// </summary>
	void SetArrow(Vector2 _Position, float _Angle) {
		_Tutorial_Arrow.from = _Position;
		_Tutorial_Arrow.to = _Position + new Vector2(0, 10);
		// An angle of 180 turns the arrow round; the top-button steps pair it with a -70 offset to
		// point from below.
		_Tutorial_Arrow.transform.eulerAngles = new Vector3(0, 0, _Angle);
		_Tutorial_Arrow.gameObject.SetActive(true);
	}
	void ResetArrow() {
		_Tutorial_Arrow.gameObject.SetActive(false);
	}

	/// <summary>
	/// Asks for confirmation before skipping by showing the two-button popup with the matching end
	/// method as its callback. Only these four names do anything; any other value, such as
	/// "FairySkip", falls through with no effect.
	/// </summary>
	public void Click_Skip() {
		switch(_SkipName) {
			case "BossSkip":
				SingleTon<TwoButtonMgr>.Instance.Show(
					BossSkip,
					null,
					2,
					3,
					777,
					823
				);
				break;
			case "GachaSkip":
				SingleTon<TwoButtonMgr>.Instance.Show(
					GachaASkip,
					null,
					2,
					3,
					777,
					823
				);
				break;
			case "GachaBSkip":
				SingleTon<TwoButtonMgr>.Instance.Show(
					GachaBSkip,
					null,
					2,
					3,
					777,
					823
				);
				break;
			case "PartyBSkip":
				SingleTon<TwoButtonMgr>.Instance.Show(
					PartyBSkip,
					null,
					2,
					3,
					777,
					823
				);
				break;
		}
	}

	/// <summary>
	/// If GachaEffectMgr's first _Visible object is active, it is remembered; whatever is
	/// remembered is then hidden. If it is inactive, _Effect keeps its earlier value, which
	/// EffectRelease leaves null. Called right after each tutorial's first step.
	/// </summary>
	public void EffectCheck() {
		if(SingleTon<GachaEffectMgr>.Instance._Visible[0].activeSelf) {
			_Effect = SingleTon<GachaEffectMgr>.Instance._Visible[0];
		}
		if(_Effect != null) {
			_Effect.SetActive(false);
		}
	}
	/// <summary>
	/// Shows the remembered effect and forgets it, so a second call does nothing.
	/// </summary>
	public void EffectRelease() {
		if(_Effect != null) {
			_Effect.SetActive(true);
		}
		_Effect = null;
	}

	/// <summary>
	/// Shared teardown for every end path: closes the popup, returns the lifted button, hides the
	/// arrow and clears the skip key. _Btn is cleared last because ResetTutoBtn still needs it.
	/// </summary>
	public void Click_Close() {
		Close();
		ResetTutoBtn();
		ResetArrow();
		_SkipName = string.Empty;
		_Btn = null;
	}

	/// <summary>
	/// Starts Fairy directly, with no coroutine. _PlayingTuto is set before Fairy() because Fairy
	/// returns early unless it matches. AddTuto is called before the first step reads GetTuto.
	/// </summary>
	public void CheckFairy() {
		if(string.IsNullOrEmpty(_PlayingTuto)) {
			if(SceneManager.GetActiveScene().name == "Stage" && !SingleTon<PlayerMgr>.Instance.CheckTuto("Fairy")) {
				_PlayingTuto = "Fairy";
				ResetTutoBtn();
				ResetArrow();
				SingleTon<PlayerMgr>.Instance.AddTuto("Fairy");
				Fairy();
				_SkipName = "FairySkip";
				_SkipBtn.SetActive(false);
				EffectCheck();
			}
		}
	}
	/// <summary>
	/// The current step comes from GetTuto("Fairy"). Steps 2 and 4 lift a button and disable the
	/// dialogue click, and steps 3 and 5 put it back. Step 6 hides the dialogue and shows a reward
	/// popup whose callback is this method. The default branch ends the tutorial and grants the
	/// gold.
	/// </summary>
	public void Fairy() {
		if(_PlayingTuto != "Fairy")
			return;

		switch(SingleTon<PlayerMgr>.Instance.GetTuto("Fairy")) {
			case 0:
				// Pauses the game while the tutorial runs; every end method restores the speed
				// from PlayerMgr.GetPlaySpeed.
				Time.timeScale = 0;
				Open();
				SingleTon<PopupMgr>.Instance.ClearPopup();
				SetText(0, Vector2.zero, 1, 780);
				_ButtonMessage.functionName = "Fairy";
				break;
			case 1:
				SetText(0, Vector2.zero, 1, 781);
				_ButtonMessage.functionName = "Fairy";
				break;
			case 2:
				SetText(0, Vector2.zero, 1, 782);
				_ButtonMessage.functionName = string.Empty;
				_Btn = SingleTon<BottomUIMgr>.Instance._BottomButton[0].transform;
				SetTutoBtn();
				// Example: bottom button 0 at (0, -300) puts the arrow at (55, -180).
				SetArrow(_Btn.localPosition + new Vector3(55, 120, 0), 0);
				break;
			case 3:
				SetText(0, Vector2.zero, 1, 783);
				_ButtonMessage.functionName = "Fairy";
				ResetTutoBtn();
				ResetArrow();
				break;
			case 4:
				SetText(0, Vector2.zero, 1, 784);
				_ButtonMessage.functionName = string.Empty;
				_Btn = SingleTon<HeroAndFairyMgr>.Instance._FairyLvUpButton.transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(0, 80, 0), 0);
				break;
			case 5:
				SetText(0, Vector2.zero, 1, 785);
				_ButtonMessage.functionName = "Fairy";
				ResetTutoBtn();
				ResetArrow();
				break;
			case 6:
				ResetText();
				_ButtonMessage.functionName = string.Empty;
				// The gold type and 200000 passed here match the AddResource call in the default
				// branch.
				SingleTon<OneButtonMgr>.Instance.Show(
					Fairy,
					(int)E_OneButtonType.OneButton,
					778,
					string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, 1769), "200A"),
					0,
					(int)ResourceID.Gold,
					200000
				);
				break;
			default:
				// FairySkip runs before the reward is added. It clears _PlayingTuto and calls
				// CheckParty, which may already start the Party coroutine.
				FairySkip();
				SingleTon<PlayerMgr>.Instance.AddResource((int)ResourceID.Gold, 200000);
				break;
		}
		// Also runs after the default branch, by which point _PlayingTuto has been cleared.
		SingleTon<PlayerMgr>.Instance.SetTuto("Fairy");
	}
	/// <summary>
	/// Ends Fairy: restores time scale, reports through NetworkMgr.UpdateTuto, clears popups and
	/// tears down, restores the effect, then tries Party.
	/// </summary>
	public void FairySkip() {
		_PlayingTuto = string.Empty;
		Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
		SingleTon<NetworkMgr>.Instance.UpdateTuto("Fairy");
		SingleTon<PopupMgr>.Instance.ClearPopup();
		Click_Close();
		EffectRelease();
		CheckParty();
	}

	/// <summary>
	/// Needs Fairy recorded and Party not recorded. The first step is deferred through a coroutine.
	/// </summary>
	public void CheckParty() {
		if(string.IsNullOrEmpty(_PlayingTuto)) {
			if(SceneManager.GetActiveScene().name == "Stage" && !SingleTon<PlayerMgr>.Instance.CheckTuto("Party") && SingleTon<PlayerMgr>.Instance.CheckTuto("Fairy")) {
				SingleTon<PopupMgr>.Instance.ClearPopup();
				StartCoroutine(WaitParty());
			}
		}
	}
	/// <summary>
	/// _PlayingTuto is claimed before the wait, so no other Check method can start meanwhile. Step
	/// 0 runs only once BottomUIMgr reports ShowState.Down. yield return null resumes on the next
	/// frame, which Unity still does while Time.timeScale is 0.
	/// </summary>
	IEnumerator WaitParty() {
		_PlayingTuto = "Party";
		ResetTutoBtn();
		ResetArrow();
		SingleTon<PlayerMgr>.Instance.AddTuto("Party");
		while(SingleTon<BottomUIMgr>.Instance.GetShowState() != BottomUIMgr.ShowState.Down) {
			yield return null;
		}
		Party();
		_SkipName = "PartySkip";
		_SkipBtn.SetActive(false);
		EffectCheck();
	}
	/// <summary>
	/// Steps 3 to 7 alternate between party slot and hero list change buttons: slot 1, hero item 1,
	/// slot 2, hero item 2, then apply. Each calls ResetTutoBtn first so the previous target goes
	/// home. The mirrored dialogue sits at (-425, -135) during these steps.
	/// </summary>
	public void Party() {
		if(_PlayingTuto != "Party")
			return;
		
		switch(SingleTon<PlayerMgr>.Instance.GetTuto("Party")) {
			case 0:
				Time.timeScale = 0;
				Open();
				SingleTon<PopupMgr>.Instance.ClearPopup();
				SetText(0, Vector2.zero, 1, 786);
				_ButtonMessage.functionName = string.Empty;
				_Btn = SingleTon<BottomUIMgr>.Instance._BottomButton[0].transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(55, 120, 0), 0);
				break;
			case 1:
				SetText(0, Vector2.zero, 1, 787);
				_ButtonMessage.functionName = "Party";
				ResetTutoBtn();
				ResetArrow();
				break;
			case 2:
				SetText(0, Vector2.zero, 1, 788);
				_ButtonMessage.functionName = string.Empty;
				_Btn = SingleTon<HeroAndFairyMgr>.Instance._PartyButton.transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(0, 80, 0), 0);
				break;
			case 3:
				SetText(0, new Vector2(-425, -135), -1, 789);
				_ButtonMessage.functionName = string.Empty;
				ResetTutoBtn();
				_Btn = SingleTon<PartyMgr>.Instance._PartyItem[1]._ChangeButton.transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(0, 70, 0), 0);
				break;
			case 4:
				SetText(0, new Vector2(-425, -135), -1, 790);
				_ButtonMessage.functionName = string.Empty;
				ResetTutoBtn();
				_Btn = SingleTon<HeroListMgr>.Instance.GetHeroListItem(1)._BtnChange.transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(0, 80, 0), 0);
				break;
			case 5:
				SetText(0, new Vector2(-425, -135), -1, 791);
				_ButtonMessage.functionName = string.Empty;
				ResetTutoBtn();
				_Btn = SingleTon<PartyMgr>.Instance._PartyItem[2]._ChangeButton.transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(0, 70, 0), 0);
				break;
			case 6:
				// Reuses text 791 from step 5.
				SetText(0, new Vector2(-425, -135), -1, 791);
				_ButtonMessage.functionName = string.Empty;
				ResetTutoBtn();
				_Btn = SingleTon<HeroListMgr>.Instance.GetHeroListItem(2)._BtnChange.transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(0, 80, 0), 0);
				break;
			case 7:
				SetText(0, new Vector2(-425, -135), -1, 792);
				_ButtonMessage.functionName = string.Empty;
				ResetTutoBtn();
				_Btn = SingleTon<PartyMgr>.Instance._ApplyButton.transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(0, 80, 0), 0);
				break;
			case 8:
				SetText(0, new Vector2(0, 0), 1, 794);
				_ButtonMessage.functionName = "Party";
				ResetTutoBtn();
				ResetArrow();
				SingleTon<PopupMgr>.Instance.ClearPopup();
				break;
			case 9:
				ResetText();
				_ButtonMessage.functionName = string.Empty;
				// The callback is Party itself; the 1 and 100 here match AddResource(1, 100) in
				// the default branch.
				SingleTon<OneButtonMgr>.Instance.Show(
					Party,
					(int)E_OneButtonType.OneButton,
					778,
					string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, 1770), 100),
					0,
					1,
					100
				);
				break;
			default:
				PartySkip();
				SingleTon<PlayerMgr>.Instance.AddResource(1, 100);
				break;
		}
		SingleTon<PlayerMgr>.Instance.SetTuto("Party");
	}
	/// <summary>
	/// Unlike FairySkip it does not clear popups. Chains to CheckLvUp, which needs Fairy and Party
	/// recorded.
	/// </summary>
	public void PartySkip() {
		_PlayingTuto = string.Empty;
		Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
		SingleTon<NetworkMgr>.Instance.UpdateTuto("Party");
		Click_Close();
		EffectRelease();
		CheckLvUp();
	}

	/// <summary>
	/// Needs Fairy and Party recorded and LvUp not recorded.
	/// </summary>
	public void CheckLvUp() {
		if(string.IsNullOrEmpty(_PlayingTuto)) {
			if(SceneManager.GetActiveScene().name == "Stage" && !SingleTon<PlayerMgr>.Instance.CheckTuto("LvUp") && SingleTon<PlayerMgr>.Instance.CheckTuto("Fairy") && SingleTon<PlayerMgr>.Instance.CheckTuto("Party")) {
				SingleTon<PopupMgr>.Instance.ClearPopup();
				StartCoroutine(WaitLvUp());
			}
		}
	}
	/// <summary>
	/// Same wait-then-first-step pattern as WaitParty.
	/// </summary>
	IEnumerator WaitLvUp() {
		_PlayingTuto = "LvUp";
		ResetTutoBtn();
		ResetArrow();
		SingleTon<PlayerMgr>.Instance.AddTuto("LvUp");
		while(SingleTon<BottomUIMgr>.Instance.GetShowState() != BottomUIMgr.ShowState.Down) {
			yield return null;
		}
		LvUp();
		_SkipName = "LvUpSkip";
		_SkipBtn.SetActive(false);
		EffectCheck();
	}
	/// <summary>
	/// Steps 5 to 7 point at the level-up buttons of the first three hero items in turn, 120 units
	/// above each. Step 9 shows a reward popup. The default branch calls ChangeSpeed(3, 3600) after
	/// LvUpSkip, and the same 3600 feeds the popup text through SystemMgr.GetDateTime.
	/// </summary>
	public void LvUp() {
		if(_PlayingTuto != "LvUp")
			return;
		
		switch(SingleTon<PlayerMgr>.Instance.GetTuto("LvUp")) {
			case 0:
				Time.timeScale = 0;
				Open();
				SingleTon<PopupMgr>.Instance.ClearPopup();
				SetText(0, Vector2.zero, 1, 795);
				_ButtonMessage.functionName = string.Empty;
				_Btn = SingleTon<BottomUIMgr>.Instance._BottomButton[0].transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(55, 120, 0), 0);
				break;
			case 1:
				SetText(0, new Vector2(0, 75), 1, 796);
				_ButtonMessage.functionName = "LvUp";
				ResetTutoBtn();
				ResetArrow();
				break;
			case 2:
				// Leaves target and arrow untouched; step 1 has already reset them.
				SetText(0, new Vector2(0, 75), 1, 1750);
				_ButtonMessage.functionName = "LvUp";
				break;
			case 3:
				SetText(0, new Vector2(0, 75), 1, 1751);
				_ButtonMessage.functionName = string.Empty;
				ResetTutoBtn();
				_Btn = _TutoBtn[0];
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(0, 50, 0), 0);
				break;
			case 4:
				SetText(0, new Vector2(0, 75), 1, 1752);
				_ButtonMessage.functionName = "LvUp";
				ResetTutoBtn();
				ResetArrow();
				break;
			case 5:
				SetText(0, new Vector2(0, 75), 1, 797);
				_ButtonMessage.functionName = string.Empty;
				ResetTutoBtn();
				_Btn = SingleTon<HeroAndFairyMgr>.Instance._HeroLvUpItems[0]._LvUpButton.transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(0, 120, 0), 0);
				break;
			case 6:
				SetText(0, new Vector2(0, 75), 1, 797);
				_ButtonMessage.functionName = string.Empty;
				ResetTutoBtn();
				_Btn = SingleTon<HeroAndFairyMgr>.Instance._HeroLvUpItems[1]._LvUpButton.transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(0, 120, 0), 0);
				break;
			case 7:
				SetText(0, new Vector2(0, 75), 1, 797);
				_ButtonMessage.functionName = string.Empty;
				ResetTutoBtn();
				_Btn = SingleTon<HeroAndFairyMgr>.Instance._HeroLvUpItems[2]._LvUpButton.transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(0, 120, 0), 0);
				break;
			case 8:
				SetText(0, new Vector2(0, 75), 1, 798);
				_ButtonMessage.functionName = "LvUp";
				ResetTutoBtn();
				ResetArrow();
				break;
			case 9:
				ResetText();
				_ButtonMessage.functionName = string.Empty;
				SingleTon<OneButtonMgr>.Instance.Show(
					LvUp,
					(int)E_OneButtonType.OneButton,
					778,
					string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, 1771), SingleTon<SystemMgr>.Instance.GetDateTime(3600, 1)),
					3,
					3,
					3600
				);
				break;
			default:
				LvUpSkip();
				SingleTon<PlayerMgr>.Instance.ChangeSpeed(3, 3600);
				break;
		}
		SingleTon<PlayerMgr>.Instance.SetTuto("LvUp");
	}
	/// <summary>
	/// Ends LvUp without chaining another tutorial.
	/// </summary>
	public void LvUpSkip() {
		_PlayingTuto = string.Empty;
		Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
		SingleTon<NetworkMgr>.Instance.UpdateTuto("LvUp");
		Click_Close();
		EffectRelease();
	}

	/// <summary>
	/// Starts Boss directly. Its skip button is shown, and Click_Skip maps "BossSkip" to a
	/// confirmation that calls BossSkip.
	/// </summary>
	public void CheckBoss() {
		if(string.IsNullOrEmpty(_PlayingTuto)) {
			if(SceneManager.GetActiveScene().name == "Stage" && !SingleTon<PlayerMgr>.Instance.CheckTuto("Boss")) {
				_PlayingTuto = "Boss";
				ResetTutoBtn();
				ResetArrow();
				SingleTon<PlayerMgr>.Instance.AddTuto("Boss");
				Boss();
				_SkipName = "BossSkip";
				_SkipBtn.SetActive(true);
				EffectCheck();
			}
		}
	}
	/// <summary>
	/// Step 2 lifts stage top button 1, and step 3 returns it with ResetTutoBtn(false), skipping
	/// the toggle. Step 4 lifts BossUIMgr's _Boss with no arrow while the dialogue click still
	/// advances, and step 5 returns it. The default branch ends with no reward.
	/// </summary>
	public void Boss() {
		if(_PlayingTuto != "Boss")
			return;
		
		switch(SingleTon<PlayerMgr>.Instance.GetTuto("Boss")) {
			case 0:
				Time.timeScale = 0;
				Open();
				SingleTon<PopupMgr>.Instance.ClearPopup();
				SetText(0, Vector2.zero, 1, 806);
				_ButtonMessage.functionName = "Boss";
				break;
			case 1:
				SetText(0, Vector2.zero, 1, 807);
				_ButtonMessage.functionName = "Boss";
				break;
			case 2:
				SetText(0, Vector2.zero, 1, 808);
				_ButtonMessage.functionName = string.Empty;
				_Btn = StageUIMgr.Instance._TopButton[1].transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(0, 70, 0), 0);
				break;
			case 3:
				SetText(0, new Vector2(-425, -135), -1, 809);
				_ButtonMessage.functionName = "Boss";
				ResetTutoBtn(false);
				ResetArrow();
				break;
			case 4:
				SetText(0, new Vector2(-425, -135), -1, 810);
				_ButtonMessage.functionName = "Boss";
				_Btn = BossUIMgr.Instance._Boss.transform;
				SetTutoBtn();
				break;
			case 5:
				SetText(0, new Vector2(-425, -135), -1, 811);
				_ButtonMessage.functionName = "Boss";
				ResetTutoBtn();
				break;
			case 6:
				SetText(0, new Vector2(-425, -135), -1, 812);
				_ButtonMessage.functionName = "Boss";
				break;
			default:
				BossSkip();
				break;
		}
		SingleTon<PlayerMgr>.Instance.SetTuto("Boss");
	}
	public void BossSkip() {
		_PlayingTuto = string.Empty;
		Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
		SingleTon<NetworkMgr>.Instance.UpdateTuto("Boss");
		Click_Close();
		EffectRelease();
	}

	/// <summary>
	/// BossClear has no dialogue steps; it only pauses and offers a reward.
	/// </summary>
	public void CheckBossClear() {
		if(string.IsNullOrEmpty(_PlayingTuto)) {
			if(SceneManager.GetActiveScene().name == "Stage" && !SingleTon<PlayerMgr>.Instance.CheckTuto("BossClear")) {
				_PlayingTuto = "BossClear";
				ResetTutoBtn();
				ResetArrow();
				SingleTon<PlayerMgr>.Instance.AddTuto("BossClear");
				BossClear();
				_SkipName = "BossClearSkip";
				_SkipBtn.SetActive(false);
				EffectCheck();
			}
		}
	}
	/// <summary>
	/// Step 0 pauses and shows the reward popup without calling Open. The default branch ends the
	/// tutorial and then adds 20000000 gold; BossClearSkip chains to CheckGachaA.
	/// </summary>
	public void BossClear() {
		if(_PlayingTuto != "BossClear")
			return;
		
		switch(SingleTon<PlayerMgr>.Instance.GetTuto("BossClear")) {
			case 0:
				Time.timeScale = 0;
				SingleTon<OneButtonMgr>.Instance.Show(
					BossClear,
					(int)E_OneButtonType.OneButton,
					778,
					string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, 1769), "20B"),
					0,
					(int)ResourceID.Gold,
					20000000
				);
				break;
			default:
				BossClearSkip();
				SingleTon<PlayerMgr>.Instance.AddResource((int)ResourceID.Gold, 20000000);
				break;
		}
		SingleTon<PlayerMgr>.Instance.SetTuto("BossClear");
	}
	public void BossClearSkip() {
		_PlayingTuto = string.Empty;
		Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
		SingleTon<NetworkMgr>.Instance.UpdateTuto("BossClear");
		Click_Close();
		EffectRelease();
		CheckGachaA();
	}

	/// <summary>
	/// Needs BossClear recorded and Gacha not recorded.
	/// </summary>
	public void CheckGachaA() {
		if(string.IsNullOrEmpty(_PlayingTuto)) {
			if(SceneManager.GetActiveScene().name == "Stage" && !SingleTon<PlayerMgr>.Instance.CheckTuto("Gacha") && SingleTon<PlayerMgr>.Instance.CheckTuto("BossClear")) {
				_PlayingTuto = "Gacha";
				ResetTutoBtn();
				ResetArrow();
				SingleTon<PlayerMgr>.Instance.AddTuto("Gacha");
				GachaA();
				_SkipName = "GachaSkip";
				_SkipBtn.SetActive(true);
				EffectCheck();
			}
		}
	}
	/// <summary>
	/// Step 0 points at stage top button 0 from below. Step 2 lifts the button of store item 1 in
	/// the first dynamic scroll, found through its StoreNormalItem component. The default branch
	/// ends through GachaAEnd with no reward and no chaining.
	/// </summary>
	public void GachaA() {
		if(_PlayingTuto != "Gacha")
			return;
		
		switch(SingleTon<PlayerMgr>.Instance.GetTuto("Gacha")) {
			case 0:
				Time.timeScale = 0;
				Open();
				SingleTon<PopupMgr>.Instance.ClearPopup();
				SetText(0, Vector2.zero, 1, 799);
				_ButtonMessage.functionName = string.Empty;
				_Btn = StageUIMgr.Instance._TopButton[0].transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(0, -70, 0), 180);
				break;
			case 1:
				SetText(0, new Vector2(-425, -135), -1, 800);
				_ButtonMessage.functionName = "GachaA";
				ResetTutoBtn();
				ResetArrow();
				break;
			case 2:
				SetText(0, new Vector2(-425, -135), -1, 801);
				_ButtonMessage.functionName = string.Empty;
				ResetTutoBtn();
				_Btn = SingleTon<StoreMgr>.Instance._DynamicScroll[0].GetItem(1).GetComponent<StoreNormalItem>()._Button.transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(0, 70, 0), 0);
				break;
			default:
				GachaAEnd();
				break;
		}
		SingleTon<PlayerMgr>.Instance.SetTuto("Gacha");
	}
	/// <summary>
	/// Shared end for the default branch and GachaASkip.
	/// </summary>
	public void GachaAEnd() {
		_PlayingTuto = string.Empty;
		Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
		SingleTon<NetworkMgr>.Instance.UpdateTuto("Gacha");
		Click_Close();
		EffectRelease();
	}
	/// <summary>
	/// Skipping Gacha also records GachaB and PartyB with PlayerMgr and NetworkMgr, so their Check
	/// methods, which need them unrecorded, will not start them.
	/// </summary>
	public void GachaASkip() {
		SingleTon<PlayerMgr>.Instance.AddTuto("GachaB");
		SingleTon<NetworkMgr>.Instance.UpdateTuto("GachaB");
		SingleTon<PlayerMgr>.Instance.AddTuto("PartyB");
		SingleTon<NetworkMgr>.Instance.UpdateTuto("PartyB");
		GachaAEnd();
	}

	/// <summary>
	/// Needs Gacha recorded. It is not chained from GachaAEnd, so it starts only when called from
	/// elsewhere.
	/// </summary>
	public void CheckGachaB() {
		if(string.IsNullOrEmpty(_PlayingTuto)) {
			if(SceneManager.GetActiveScene().name == "Stage" && !SingleTon<PlayerMgr>.Instance.CheckTuto("GachaB") && SingleTon<PlayerMgr>.Instance.CheckTuto("Gacha")) {
				_PlayingTuto = "GachaB";
				ResetTutoBtn();
				ResetArrow();
				SingleTon<PlayerMgr>.Instance.AddTuto("GachaB");
				GachaB();
				_SkipName = "GachaBSkip";
				_SkipBtn.SetActive(true);
				EffectCheck();
			}
		}
	}
	/// <summary>
	/// Step 0 closes GachaEffectMgr and clears any target and arrow. It is followed by one more
	/// dialogue-only step, then the end.
	/// </summary>
	public void GachaB() {
		if(_PlayingTuto != "GachaB")
			return;
		
		switch(SingleTon<PlayerMgr>.Instance.GetTuto("GachaB")) {
			case 0:
				Time.timeScale = 0;
				Open();
				SingleTon<GachaEffectMgr>.Instance.Close();
				SetText(0, new Vector2(-425, -135), -1, 802);
				_ButtonMessage.functionName = "GachaB";
				ResetTutoBtn();
				ResetArrow();
				break;
			case 1:
				SetText(0, new Vector2(-425, -135), -1, 803);
				_ButtonMessage.functionName = "GachaB";
				break;
			default:
				GachaBEnd();
				break;
		}
		SingleTon<PlayerMgr>.Instance.SetTuto("GachaB");
	}
	/// <summary>
	/// Chains CheckPartyB, which needs GachaB recorded and PartyB not recorded.
	/// </summary>
	public void GachaBEnd() {
		_PlayingTuto = string.Empty;
		Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
		SingleTon<NetworkMgr>.Instance.UpdateTuto("GachaB");
		Click_Close();
		EffectRelease();
		CheckPartyB();
	}
	/// <summary>
	/// PartyB is recorded before GachaBEnd, so the CheckPartyB call inside it finds PartyB done and
	/// starts nothing.
	/// </summary>
	public void GachaBSkip() {
		SingleTon<PlayerMgr>.Instance.AddTuto("PartyB");
		SingleTon<NetworkMgr>.Instance.UpdateTuto("PartyB");
		GachaBEnd();
	}

	/// <summary>
	/// Needs GachaB recorded and PartyB not recorded.
	/// </summary>
	public void CheckPartyB() {
		if(string.IsNullOrEmpty(_PlayingTuto)) {
			if(SceneManager.GetActiveScene().name == "Stage" && !SingleTon<PlayerMgr>.Instance.CheckTuto("PartyB") && SingleTon<PlayerMgr>.Instance.CheckTuto("GachaB")) {
				SingleTon<PopupMgr>.Instance.ClearPopup();
				StartCoroutine(WaitPartyB());
			}
		}
	}
	/// <summary>
	/// Same wait-then-first-step pattern as WaitParty.
	/// </summary>
	IEnumerator WaitPartyB() {
		_PlayingTuto = "PartyB";
		ResetTutoBtn();
		ResetArrow();
		SingleTon<PlayerMgr>.Instance.AddTuto("PartyB");
		while(SingleTon<BottomUIMgr>.Instance.GetShowState() != BottomUIMgr.ShowState.Down) {
			yield return null;
		}
		PartyB();
		_SkipName = "OnClickGachaSkip";
		_SkipBtn.SetActive(false);
		EffectCheck();
	}
	/// <summary>
	/// Steps 1 to 4 go through the hero panel's party button, party slot 2, hero list item 3 and
	/// the apply button. Step 6 shows the reward popup; the default branch adds 200000000 gold
	/// after PartyBSkip.
	/// </summary>
	public void PartyB() {
		if(_PlayingTuto != "PartyB")
			return;
		
		switch(SingleTon<PlayerMgr>.Instance.GetTuto("PartyB")) {
			case 0:
				Time.timeScale = 0;
				Open();
				SingleTon<PopupMgr>.Instance.ClearPopup();
				SetText(0, Vector2.zero, 1, 1753);
				_ButtonMessage.functionName = string.Empty;
				_Btn = SingleTon<BottomUIMgr>.Instance._BottomButton[0].transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(55, 120, 0), 0);
				break;
			case 1:
				SetText(0, Vector2.zero, 1, 1754);
				_ButtonMessage.functionName = string.Empty;
				ResetTutoBtn();
				_Btn = SingleTon<HeroAndFairyMgr>.Instance._PartyButton.transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(0, 80, 0), 0);
				break;
			case 2:
				SetText(0, new Vector2(-425, -135), -1, 1755);
				_ButtonMessage.functionName = string.Empty;
				ResetTutoBtn();
				_Btn = SingleTon<PartyMgr>.Instance._PartyItem[2]._ChangeButton.transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(0, 70, 0), 0);
				break;
			case 3:
				SetText(0, new Vector2(-425, -135), -1, 1756);
				_ButtonMessage.functionName = string.Empty;
				ResetTutoBtn();
				_Btn = SingleTon<HeroListMgr>.Instance.GetHeroListItem(3)._BtnChange.transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(0, 80, 0), 0);
				break;
			case 4:
				SetText(0, new Vector2(-425, -135), -1, 1757);
				_ButtonMessage.functionName = string.Empty;
				ResetTutoBtn();
				_Btn = SingleTon<PartyMgr>.Instance._ApplyButton.transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(0, 80, 0), 0);
				break;
			case 5:
				SetText(0, new Vector2(0, 0), 1, 1758);
				_ButtonMessage.functionName = "PartyB";
				ResetTutoBtn();
				ResetArrow();
				SingleTon<PopupMgr>.Instance.ClearPopup();
				break;
			case 6:
				ResetText();
				_ButtonMessage.functionName = string.Empty;
				SingleTon<OneButtonMgr>.Instance.Show(
					PartyB,
					(int)E_OneButtonType.OneButton,
					778,
					string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, 1769), "200B"),
					0,
					(int)ResourceID.Gold,
					200000000
				);
				break;
			default:
				PartyBSkip();
				SingleTon<PlayerMgr>.Instance.AddResource((int)ResourceID.Gold, 200000000);
				break;
		}
		SingleTon<PlayerMgr>.Instance.SetTuto("PartyB");
	}
	/// <summary>
	/// Ends PartyB without chaining.
	/// </summary>
	public void PartyBSkip() {
		_PlayingTuto = string.Empty;
		Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
		SingleTon<NetworkMgr>.Instance.UpdateTuto("PartyB");
		Click_Close();
		EffectRelease();
	}

	/// <summary>
	/// Its only condition besides the scene is that Dungeon is not recorded.
	/// </summary>
	public void CheckDungeon() {
		if(string.IsNullOrEmpty(_PlayingTuto)) {
			if(SceneManager.GetActiveScene().name == "Stage" && !SingleTon<PlayerMgr>.Instance.CheckTuto("Dungeon")) {
				SingleTon<PopupMgr>.Instance.ClearPopup();
				StartCoroutine(WaitDungeon());
			}
		}
	}
	IEnumerator WaitDungeon() {
		_PlayingTuto = "Dungeon";
		ResetTutoBtn();
		ResetArrow();
		SingleTon<PlayerMgr>.Instance.AddTuto("Dungeon");
		while(SingleTon<BottomUIMgr>.Instance.GetShowState() != BottomUIMgr.ShowState.Down) {
			yield return null;
		}
		Dungeon();
		_SkipName = "DungeonSkip";
		_SkipBtn.SetActive(false);
		EffectCheck();
	}
	/// <summary>
	/// Step 1 points at bottom button 1. Step 3 lifts _TutoBtn[1] with no arrow while the dialogue
	/// click advances. Step 5 puts things back before the reward popup. The default branch adds
	/// resource 4 with amount 25 after DungeonSkip.
	/// </summary>
	public void Dungeon() {
		if(_PlayingTuto != "Dungeon")
			return;
		
		switch(SingleTon<PlayerMgr>.Instance.GetTuto("Dungeon")) {
			case 0:
				Time.timeScale = 0;
				Open();
				SingleTon<PopupMgr>.Instance.ClearPopup();
				SetText(0, Vector2.zero, 1, 1296);
				_ButtonMessage.functionName = "Dungeon";
				break;
			case 1:
				SetText(0, Vector2.zero, 1, 1778);
				_ButtonMessage.functionName = string.Empty;
				_Btn = SingleTon<BottomUIMgr>.Instance._BottomButton[1].transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(55, 120, 0), 0);
				break;
			case 2:
				SetText(0, Vector2.zero, 1, 1297);
				_ButtonMessage.functionName = "Dungeon";
				ResetTutoBtn();
				ResetArrow();
				break;
			case 3:
				SetText(0, Vector2.zero, 1, 1298);
				_ButtonMessage.functionName = "Dungeon";
				ResetTutoBtn();
				_Btn = _TutoBtn[1];
				SetTutoBtn();
				ResetArrow();
				break;
			case 4:
				SetText(0, Vector2.zero, 1, 1299);
				_ButtonMessage.functionName = "Dungeon";
				break;
			case 5:
				ResetText();
				_ButtonMessage.functionName = string.Empty;
				ResetTutoBtn();
				ResetArrow();
				SingleTon<OneButtonMgr>.Instance.Show(
					Dungeon,
					(int)E_OneButtonType.OneButton,
					778,
					string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, 1772),25),
					0,
					4,
					25
				);
				break;
			default:
				DungeonSkip();
				SingleTon<PlayerMgr>.Instance.AddResource(4, 25);
				break;
		}
		SingleTon<PlayerMgr>.Instance.SetTuto("Dungeon");
	}
	/// <summary>
	/// Clears popups before the shared teardown, as FairySkip does.
	/// </summary>
	public void DungeonSkip() {
		_PlayingTuto = string.Empty;
		Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
		SingleTon<NetworkMgr>.Instance.UpdateTuto("Dungeon");
		SingleTon<PopupMgr>.Instance.ClearPopup();
		Click_Close();
		EffectRelease();
	}

	/// <summary>
	/// Its only condition besides the scene is that Raid is not recorded.
	/// </summary>
	public void CheckRaid() {
		if(string.IsNullOrEmpty(_PlayingTuto)) {
			if(SceneManager.GetActiveScene().name == "Stage" && !SingleTon<PlayerMgr>.Instance.CheckTuto("Raid")) {
				SingleTon<PopupMgr>.Instance.ClearPopup();
				StartCoroutine(WaitRaid());
			}
		}
	}
	IEnumerator WaitRaid() {
		_PlayingTuto = "Raid";
		ResetTutoBtn();
		ResetArrow();
		SingleTon<PlayerMgr>.Instance.AddTuto("Raid");
		while(SingleTon<BottomUIMgr>.Instance.GetShowState() != BottomUIMgr.ShowState.Down) {
			yield return null;
		}
		Raid();
		_SkipName = "RaidSkip";
		_SkipBtn.SetActive(false);
		EffectCheck();
	}
	/// <summary>
	/// Step 3 lifts _TutoBtn[3] with no arrow. Step 4 swaps it for bottom button 2, calling
	/// ResetTutoBtn first. The default branch calls AddArtifact(0, 1) after RaidSkip, matching the
	/// popup's 0 and 1 arguments.
	/// </summary>
	public void Raid() {
		if(_PlayingTuto != "Raid")
			return;
		
		switch(SingleTon<PlayerMgr>.Instance.GetTuto("Raid")) {
			case 0:
				Time.timeScale = 0;
				Open();
				SingleTon<PopupMgr>.Instance.ClearPopup();
				SetText(0, Vector2.zero, 1, 1300);
				_ButtonMessage.functionName = "Raid";
				break;
			case 1:
				SetText(0, Vector2.zero, 1, 1778);
				_ButtonMessage.functionName = string.Empty;
				_Btn = SingleTon<BottomUIMgr>.Instance._BottomButton[1].transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(55, 120, 0), 0);
				break;
			case 2:
				SetText(0, Vector2.zero, 1, 1301);
				_ButtonMessage.functionName = "Raid";
				ResetTutoBtn();
				ResetArrow();
				break;
			case 3:
				SetText(0, Vector2.zero, 1, 1301);
				_ButtonMessage.functionName = "Raid";
				ResetTutoBtn();
				_Btn = _TutoBtn[3];
				SetTutoBtn();
				ResetArrow();
				break;
			case 4:
				SetText(0, Vector2.zero, 1, 1302);
				_ButtonMessage.functionName = string.Empty;
				ResetTutoBtn();
				_Btn = SingleTon<BottomUIMgr>.Instance._BottomButton[2].transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(55, 120, 0), 0);
				break;
			case 5:
				SetText(0, Vector2.zero, 1, 1303);
				_ButtonMessage.functionName = "Raid";
				ResetTutoBtn();
				ResetArrow();
				break;
			case 6:
				ResetText();
				_ButtonMessage.functionName = string.Empty;
				SingleTon<OneButtonMgr>.Instance.Show(
					Raid,
					(int)E_OneButtonType.OneButton,
					778,
					string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, 1773),1),
					2,
					0,
					1
				);
				break;
			default:
				RaidSkip();
				SingleTon<PlayerMgr>.Instance.AddArtifact(0, 1);
				break;
		}
		SingleTon<PlayerMgr>.Instance.SetTuto("Raid");
	}
	/// <summary>
	/// Clears popups before the shared teardown.
	/// </summary>
	public void RaidSkip() {
		_PlayingTuto = string.Empty;
		Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
		SingleTon<NetworkMgr>.Instance.UpdateTuto("Raid");
		SingleTon<PopupMgr>.Instance.ClearPopup();
		Click_Close();
		EffectRelease();
	}


	/// <summary>
	/// Unlike the other Check methods, it does not reset the target and arrow before the first
	/// step.
	/// </summary>
	public void CheckResurrection() {
		if(string.IsNullOrEmpty(_PlayingTuto)) {
			if(SceneManager.GetActiveScene().name == "Stage" && !SingleTon<PlayerMgr>.Instance.CheckTuto("Resurrection")) {
				_PlayingTuto = "Resurrection";
				SingleTon<PlayerMgr>.Instance.AddTuto("Resurrection");
				Resurrection();
				_SkipName = "ResurrectionSkip";
				_SkipBtn.SetActive(false);
				EffectCheck();
			}
		}
	}
	/// <summary>
	/// Uses portrait 1 throughout. Step 7 lifts ResurrectionMgr's _Visible[0] and places the arrow
	/// 580 units to its left. Step 8 swaps it for _TutoBtn[2], which stays lifted until
	/// Click_Close. The default branch ends with no reward.
	/// </summary>
	public void Resurrection() {
		if(_PlayingTuto != "Resurrection")
			return;
		
		switch(SingleTon<PlayerMgr>.Instance.GetTuto("Resurrection")) {
			case 0:
				Time.timeScale = 0;
				Open();
				SingleTon<PopupMgr>.Instance.ClearPopup();
				SetText(1, new Vector2(0, 0), 1, 813);
				_ButtonMessage.functionName = "Resurrection";
				break;
			case 1:
				SetText(1, new Vector2(0, 0), 1, 814);
				_ButtonMessage.functionName = "Resurrection";
				break;
			case 2:
				SetText(1, new Vector2(0, 0), 1, 815);
				_ButtonMessage.functionName = "Resurrection";
				break;
			case 3:
				SetText(1, new Vector2(0, 0), 1, 816);
				_ButtonMessage.functionName = "Resurrection";
				break;
			case 4:
				SetText(1, new Vector2(0, 0), 1, 817);
				_ButtonMessage.functionName = string.Empty;
				_Btn = SingleTon<BottomUIMgr>.Instance._BottomButton[3].transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(55, 120, 0), 0);
				break;
			case 5:
				SetText(1, new Vector2(0, 75), 1, 818);
				_ButtonMessage.functionName = "Resurrection";
				ResetTutoBtn();
				ResetArrow();
				break;
			case 6:
				SetText(1, new Vector2(0, 75), 1, 819);
				_ButtonMessage.functionName = "Resurrection";
				break;
			case 7:
				SetText(1, new Vector2(0, 75), 1, 820);
				_ButtonMessage.functionName = string.Empty;
				_Btn = SingleTon<ResurrectionMgr>.Instance._Visible[0].transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(-580, 0, 0), 0);
				break;
			case 8:
				SetText(1, new Vector2(-515, -175), 1, 821);
				_ButtonMessage.functionName = string.Empty;
				ResetTutoBtn();
				_Btn = _TutoBtn[2];
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(5, 50, 0), 0);
				break;
			default:
				ResurrectionSkip();
				break;
		}
		SingleTon<PlayerMgr>.Instance.SetTuto("Resurrection");
	}
	/// <summary>
	/// Ends Resurrection without chaining.
	/// </summary>
	public void ResurrectionSkip() {
		_PlayingTuto = string.Empty;
		Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
		SingleTon<NetworkMgr>.Instance.UpdateTuto("Resurrection");
		Click_Close();
		EffectRelease();
	}
	
	/// <summary>
	/// Needs Resurrection recorded and ResurrectionB not recorded.
	/// </summary>
	public void CheckResurrectionB() {
		if(string.IsNullOrEmpty(_PlayingTuto)) {
			if(SceneManager.GetActiveScene().name == "Stage" && !SingleTon<PlayerMgr>.Instance.CheckTuto("ResurrectionB") && SingleTon<PlayerMgr>.Instance.CheckTuto("Resurrection")) {
				_PlayingTuto = "ResurrectionB";
				SingleTon<PlayerMgr>.Instance.AddTuto("ResurrectionB");
				ResurrectionB();
				_SkipName = "ResurrectionBSkip";
				_SkipBtn.SetActive(false);
				EffectCheck();
			}
		}
	}
	/// <summary>
	/// Step 1 points at bottom button 3, and step 3 lifts list item 6 from ResurrectionMgr. Step 5
	/// shows the reward popup and then clears target and arrow. The default branch adds gold after
	/// ResurrectionBSkip, which chains to CheckGachaC.
	/// </summary>
	public void ResurrectionB() {
		if(_PlayingTuto != "ResurrectionB")
			return;
		
		switch(SingleTon<PlayerMgr>.Instance.GetTuto("ResurrectionB")) {
			case 0:
				Time.timeScale = 0;
				Open();
				SingleTon<PopupMgr>.Instance.ClearPopup();
				SetText(1, new Vector2(0, 0), 1, 1759);
				_ButtonMessage.functionName = "ResurrectionB";
				break;
			case 1:
				SetText(1, new Vector2(0, 0), 1, 1760);
				_ButtonMessage.functionName = string.Empty;
				_Btn = SingleTon<BottomUIMgr>.Instance._BottomButton[3].transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(55, 120, 0), 0);
				break;
			case 2:
				SetText(1, new Vector2(0, 0), 1, 1761);
				_ButtonMessage.functionName = "ResurrectionB";
				ResetTutoBtn();
				ResetArrow();
				break;
			case 3:
				SetText(1, new Vector2(0, 0), 1, 1762);
				_ButtonMessage.functionName = string.Empty;
				_Btn = SingleTon<ResurrectionMgr>.Instance.GetResurrectionListItem(6).transform;
				SetTutoBtn();
				// Overrides the item's position after reparenting. The arrow then goes to (-409 +
				// 174, -231) = (-235, -231); z is dropped when the Vector3 is passed as a Vector2.
				_Btn.localPosition = new Vector3(-409, -231, 550);
				SetArrow(_Btn.localPosition + new Vector3(174, 0, 0), 0);
				break;
			case 4:
				SetText(1, new Vector2(0, 0), 1, 1763);
				_ButtonMessage.functionName = "ResurrectionB";
				ResetTutoBtn();
				ResetArrow();
				break;
			case 5:
				ResetText();
				_ButtonMessage.functionName = string.Empty;
				SingleTon<OneButtonMgr>.Instance.Show(
					ResurrectionB,
					(int)E_OneButtonType.OneButton,
					778,
					string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, 1769), "10C"),
					0,
					(int)ResourceID.Gold,
					10000000000
				);
				ResetTutoBtn();
				ResetArrow();
				break;
			default:
				ResurrectionBSkip();
				// This literal is beyond int range, so AddResource's amount parameter must be a
				// wider type.
				SingleTon<PlayerMgr>.Instance.AddResource((int)ResourceID.Gold, 10000000000);
				break;
		}
		SingleTon<PlayerMgr>.Instance.SetTuto("ResurrectionB");
	}
	public void ResurrectionBSkip() {
		_PlayingTuto = string.Empty;
		Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
		SingleTon<NetworkMgr>.Instance.UpdateTuto("ResurrectionB");
		Click_Close();
		EffectRelease();
		CheckGachaC();
	}

	/// <summary>
	/// Needs ResurrectionB recorded and GachaC not recorded.
	/// </summary>
	public void CheckGachaC() {
		if(string.IsNullOrEmpty(_PlayingTuto)) {
			if(SceneManager.GetActiveScene().name == "Stage" && !SingleTon<PlayerMgr>.Instance.CheckTuto("GachaC") && SingleTon<PlayerMgr>.Instance.CheckTuto("ResurrectionB")) {
				_PlayingTuto = "GachaC";
				ResetTutoBtn();
				ResetArrow();
				SingleTon<PlayerMgr>.Instance.AddTuto("GachaC");
				GachaC();
				_SkipName = "GachaCSkip";
				_SkipBtn.SetActive(false);
				EffectCheck();
			}
		}
	}
	/// <summary>
	/// Step 0 uses portrait 1 and points at stage top button 0 from below. Step 1 switches to
	/// portrait 0 and lifts the button of store item 2. The default branch ends with no reward.
	/// </summary>
	public void GachaC() {
		if(_PlayingTuto != "GachaC")
			return;
		
		switch(SingleTon<PlayerMgr>.Instance.GetTuto("GachaC")) {
			case 0:
				Time.timeScale = 0;
				Open();
				SingleTon<PopupMgr>.Instance.ClearPopup();
				SetText(1, Vector2.zero, 1, 1775);
				_ButtonMessage.functionName = string.Empty;
				_Btn = StageUIMgr.Instance._TopButton[0].transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(0, -70, 0), 180);
				break;
			case 1:
				SetText(0, new Vector2(-425, -135), -1, 801);
				_ButtonMessage.functionName = string.Empty;
				ResetTutoBtn();
				_Btn = SingleTon<StoreMgr>.Instance._DynamicScroll[0].GetItem(2).GetComponent<StoreNormalItem>()._Button.transform;
				SetTutoBtn();
				SetArrow(_Btn.localPosition + new Vector3(0, 70, 0), 0);
				break;
			default:
				GachaCSkip();
				break;
		}
		SingleTon<PlayerMgr>.Instance.SetTuto("GachaC");
	}
	/// <summary>
	/// Ends GachaC without chaining.
	/// </summary>
	public void GachaCSkip() {
		_PlayingTuto = string.Empty;
		Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
		SingleTon<NetworkMgr>.Instance.UpdateTuto("GachaC");
		Click_Close();
		EffectRelease();
	}
}
