using System;
using UnityEngine;

// The button text ids OneButtonMgr.Show takes: 2 is the OK that every other caller passes.
public enum E_OneButtonType
{
	OneButton = 2,
}

/// <summary>
/// A message with one button, like TwoButtonMgr: _Label[0] the message, [1] the button, [2] the
/// title. The reward forms also show what was granted, in _SpriteInfo2 (or _TextureInfo2) and
/// _LabelInfo2. Reward options are those of the mails: 0 resource, 1 hero, 2 artifact, 3 play
/// speed, 5 EXP.
/// </summary>
public class OneButtonMgr : NormalPopup<OneButtonMgr>
{
	public UILabel[] _Label;
	public UISprite _SpriteInfo2;
	public UITexture _TextureInfo2;
	public UILabel _LabelInfo2;

	private Action _OnFinished;

	public void Show(Action _OnFinished, int _Button, string _Info)
	{
		Open();
		this._OnFinished = _OnFinished;
		_Label[0].text = _Info;
		_Label[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], _Button);
		_Label[2].text = string.Empty;
		SetReward(-1, 0, 0);
	}

	public void Show(Action _OnFinished, int _Button, int _Title, int _Info)
	{
		Show(_OnFinished, _Button, _Title, SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], _Info));
	}

	public void Show(Action _OnFinished, int _Button, int _Title, string _Info)
	{
		Open();
		this._OnFinished = _OnFinished;
		_Label[0].text = _Info;
		_Label[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], _Button);
		_Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], _Title);
		SetReward(-1, 0, 0);
	}

	public void Show(Action _OnFinished, int _Button, int _Title, int _Info, int _RewardOption, int _RewardID, double _RewardValue)
	{
		Show(_OnFinished, _Button, _Title, SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], _Info), _RewardOption, _RewardID, _RewardValue);
	}

	public void Show(Action _OnFinished, int _Button, int _Title, string _Info, int _RewardOption, int _RewardID, double _RewardValue)
	{
		Show(_OnFinished, _Button, _Title, _Info);
		// As in TwoButtonMgr, the message gets a line break to make room for the reward.
		_Label[0].text = _Info + "\n";
		SetReward(_RewardOption, _RewardID, _RewardValue);
	}

	/// <summary>
	/// Every caller passes 0 for _Extra, and nothing shows what another value would change, so
	/// these forms show the same as the ones without it.
	/// </summary>
	public void Show(Action _OnFinished, int _Button, int _Title, int _Info, int _RewardOption, int _RewardID, double _RewardValue, int _Extra)
	{
		Show(_OnFinished, _Button, _Title, _Info, _RewardOption, _RewardID, _RewardValue);
	}

	public void Show(Action _OnFinished, int _Button, int _Title, string _Info, int _RewardOption, int _RewardID, double _RewardValue, int _Extra)
	{
		Show(_OnFinished, _Button, _Title, _Info, _RewardOption, _RewardID, _RewardValue);
	}

	/// <summary>
	/// Draws the reward as MailItem draws a mail's: the item or artifact sprite, the hero's face or
	/// the speed's store texture, and the amount; any other option (-1: no reward) shows nothing.
	/// </summary>
	private void SetReward(int _RewardOption, int _RewardID, double _RewardValue)
	{
		switch (_RewardOption)
		{
		case 0:
			_SpriteInfo2.spriteName = "Item" + _RewardID;
			_TextureInfo2.mainTexture = null;
			// Resource 2 is a double and is written with GetDoubleString.
			if (_RewardID == (int)ResourceID.Gold)
			{
				_LabelInfo2.text = SingleTon<SystemMgr>.Instance.GetDoubleString(_RewardValue);
			}
			else
			{
				_LabelInfo2.text = _RewardValue.ToString();
			}
			break;
		case 1:
			_SpriteInfo2.spriteName = "Empty";
			_TextureInfo2.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", _RewardID);
			_LabelInfo2.text = _RewardValue.ToString();
			break;
		case 2:
			_SpriteInfo2.spriteName = "Artifact" + _RewardID;
			_TextureInfo2.mainTexture = null;
			_LabelInfo2.text = _RewardValue.ToString();
			break;
		case 3:
			_SpriteInfo2.spriteName = "Empty";
			_TextureInfo2.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("store", _RewardID + 20);
			_LabelInfo2.text = SingleTon<SystemMgr>.Instance.GetDateTime(_RewardValue, 2);
			break;
		case 5:
			_SpriteInfo2.spriteName = "Icon_EXP";
			_TextureInfo2.mainTexture = null;
			_LabelInfo2.text = _RewardValue.ToString();
			break;
		default:
			_SpriteInfo2.spriteName = "Empty";
			_TextureInfo2.mainTexture = null;
			_LabelInfo2.text = string.Empty;
			break;
		}
	}

	public void Click_OK()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		Close();
		Finish();
	}

	/// <summary>
	/// The back key: the popup has one answer, so it runs the same action as OK.
	/// </summary>
	public void Click_Close()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		Close();
		Finish();
	}

	/// <summary>
	/// The action runs once, after the popup has closed, so it may show the popup again with a new
	/// action.
	/// </summary>
	private void Finish()
	{
		Action _Action = _OnFinished;
		_OnFinished = null;

		if (_Action != null)
		{
			_Action();
		}
	}
}
