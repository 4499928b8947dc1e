/*
 * Shows and grants one reward picked at random from a reward group. Show stores the group and the
 * bonus flag, and SetScreen grants the reward at once, before the player closes the popup. Type 2
 * adds an artifact, 1 a hero and 0 a resource, with gold kept as a double and other amounts cast
 * to int. Closing a normal result asks ExplorationListMgr for one bonus roll; closing a bonus
 * result does not, so bonuses never chain.
 */
using UnityEngine;

public class ExplorationResultMgr : NormalPopup<ExplorationResultMgr> {
	public UILabel[] _Label;

	public UISprite[] _Item;
	public UITexture _Textures;

	private bool _Bonus;
		
	private int _RewardIDX;

	private System.Collections.Generic.List<TableMgr.RewardGroup> _Reward = new System.Collections.Generic.List<TableMgr.RewardGroup>();

	public void Show(int _RewardIDX, bool _Bonus = false) {
		this._RewardIDX = _RewardIDX;
		this._Bonus = _Bonus;

		Open();
		SetScreen();
	}

	public void SetScreen() {
		_Reward.Clear();
		_Reward = SingleTon<TableMgr>.Instance.GetRewardGroup(_RewardIDX);

		// Random.Range with ints excludes the upper bound, so each entry from 0 to Count - 1 is
		// equally likely.
		int _Index = Random.Range(0, _Reward.Count);

		// type 0:Resource / 1:Hero / 2:Artifact
		int _RewardType = _Reward[_Index]._RewardType;
		int _RewardID = _Reward[_Index]._RewardID;
		double _RewardCount = _Reward[_Index]._RewardCount;

		// The bonus flag only switches the title and description texts; granting works the same.
		if(_Bonus) {
			_Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], new int[] {2013});
			_Label[1].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], new int[] {2024}), SingleTon<TableMgr>.Instance.GetRewardBoxName(_Label[1], _RewardIDX));
		}
		else {
			_Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], new int[] {2022});
			_Label[1].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], new int[] {2023}), SingleTon<TableMgr>.Instance.GetRewardBoxName(_Label[1], _RewardIDX));
		}

		switch(_RewardType) {
			case 2:		// Artifact
				_Label[2].text = _RewardCount.ToString();
				_Item[0].spriteName = "Artifact" + _RewardID;

				_Item[0].gameObject.SetActive(true);
				_Item[1].gameObject.SetActive(false);

				_Textures.gameObject.SetActive(false);

				SingleTon<PlayerMgr>.Instance.AddArtifact(_RewardID, (int)_RewardCount, 0);
				break;
			case 1:		// Hero
				_Label[2].text = _RewardCount.ToString();
				_Textures.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("Face", _RewardID);

				_Item[0].gameObject.SetActive(false);
				_Item[1].gameObject.SetActive(false);

				_Textures.gameObject.SetActive(true);

				SingleTon<PlayerMgr>.Instance.AddHero(_RewardID, 0, true);
				break;
			case 0:		// Item
				// Gold keeps its double amount and a formatted string; other resources are shown
				// as is and truncated to int when granted.
				if(_RewardID == (int)ResourceID.Gold) {
					_Label[2].text = SingleTon<SystemMgr>.Instance.GetDoubleString(_RewardCount);
				}
				else {
					_Label[2].text = _RewardCount.ToString();
				}

				_Item[1].spriteName = "Item" + _RewardID;

				_Item[0].gameObject.SetActive(false);
				_Item[1].gameObject.SetActive(true);
		
				_Textures.gameObject.SetActive(false);

				if(_RewardID != (int)ResourceID.Gold) {
					SingleTon<PlayerMgr>.Instance.AddResource(_RewardID, (int)_RewardCount, true);
				}
				else {
					SingleTon<PlayerMgr>.Instance.AddResource((int)ResourceID.Gold, _RewardCount, true);
				}
				break;
		}
	}

	public void Click_Close() {
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		Close();

		if(!_Bonus) {
			SingleTon<ExplorationListMgr>.Instance.CheckBonus();
		}
	}
}
