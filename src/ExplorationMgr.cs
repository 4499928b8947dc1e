/*
 * Drives the exploration map popup with ten town buttons. Update shows each town's marker only
 * when the player's stage achievement reaches the town's required stage and the town is idle at
 * -1. A self-restarting 0.8 second coroutine switches each town's sprite between empty, running
 * and finished frames. A town click checks the same stage requirement and either opens
 * ExplorationListMgr for that town or explains the required stage.
 */
using UnityEngine;
using System.Collections;

public class ExplorationMgr : NormalPopup<ExplorationMgr> {
	public UILabel _TitleLabel;

	public GameObject[] _ObjLocation;
	public UISprite[] _SpriteAnimation;

	private int _RunStep;
	private int _YipeeStep;
	private bool _Checker;

	public void Show() {
		Open();

		SetScreen();
	}

	private void SetScreen() {
		_TitleLabel.text = SingleTon<TableMgr>.Instance.GetLanguage(_TitleLabel, new int[] {2009});

		StopCoroutine("Animation");
		StartCoroutine("Animation");
	}

	void Update() {
		if(_Visible[0].activeSelf) {
			for(int i = 0;i < _ObjLocation.Length;i++) {
				// Markers hide for any started or finished run; only -1, the value Click_Reward
				// and ExplorationCancel store, counts as idle here.
				_ObjLocation[i].SetActive(SingleTon<PlayerMgr>.Instance.GetAchievementValue((int)E_Achievement.Stage, 7) >= SingleTon<TableMgr>.Instance.GetExplorationStage(i) && SingleTon<PlayerMgr>.Instance.GetExplorationTime(i) == -1);
			}
		}
	}

	IEnumerator Animation() {
		for(int i = 0;i < _SpriteAnimation.Length;i++) {
			// The frame counters are shared by all towns, so every running town shows the same
			// frame.
			if(SingleTon<PlayerMgr>.Instance.GetExplorationTime(i) <= 0) {
				_SpriteAnimation[i].spriteName = "Empty";
			}
			else if(SingleTon<PlayerMgr>.Instance.GetExplorationTime(i) < SingleTon<SystemMgr>.Instance.GetTimestamp()) {
				_SpriteAnimation[i].spriteName = string.Format("{0}{1}", "Yipee_animation", _YipeeStep);
			}
			else {
				_SpriteAnimation[i].spriteName = string.Format("{0}{1}", "Run_animation", _RunStep);
			}
		}

		if(++_RunStep > 2) {
			_RunStep = 0;
		}

		if(++_YipeeStep > 1) {
			_YipeeStep = 0;
		}

		yield return new WaitForSeconds(0.8f);

		// The chain ends by itself once the popup hides; SetScreen starts it again on the next
		// Show.
		if(_Visible[0].activeSelf) {
			StartCoroutine("Animation");
		}
	}

	public void Click_Close() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		Close();
	}

	public void Click_Town0() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		ExplorationSubOpen(0);
	}

	public void Click_Town1() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		ExplorationSubOpen(1);
	}

	public void Click_Town2() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		ExplorationSubOpen(2);
	}

	public void Click_Town3() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		ExplorationSubOpen(3);
	}

	public void Click_Town4() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		ExplorationSubOpen(4);
	}

	public void Click_Town5() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		ExplorationSubOpen(5);
	}

	public void Click_Town6() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		ExplorationSubOpen(6);
	}

	public void Click_Town7() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		ExplorationSubOpen(7);
	}

	public void Click_Town8() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		ExplorationSubOpen(8);
	}

	public void Click_Town9() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		ExplorationSubOpen(9);
	}

	private void ExplorationSubOpen(int _Num) {
		if(SingleTon<PlayerMgr>.Instance.GetAchievementValue((int)E_Achievement.Stage, 7) >= SingleTon<TableMgr>.Instance.GetExplorationStage(_Num)) {
			SingleTon<ExplorationListMgr>.Instance.Show(_Num);
		}
		else {
			// Locked towns get a one-button notice with the required stage formatted into text
			// 1633.
			SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, new int[] {1633}), SingleTon<TableMgr>.Instance.GetExplorationStage(_Num)));
		}
	}
}
