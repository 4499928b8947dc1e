/*
 * Shows a mailbox popup whose mails sit in seven parallel lists that share one index per mail. A
 * tab click clears the lists, shows the loading object and asks NetworkMgr for that tab's mails.
 * SetMail appends the mails and SetScroll sizes the inherited scroll to them. Claiming a mail
 * deletes it on the server and from every list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MailMgr : ScrollPopup<MailMgr>
{
	/// <summary>
	/// Server index of each mail. Its Count is the mail count, and every list below must keep the
	/// same length and order.
	/// </summary>
	List<int> _MailIDX = new List<int>();

	List<int> _MailName = new List<int>();
	List<int> _MailInfo = new List<int>();
	List<double> _MailTime = new List<double>();

	List<int> _MailItemType = new List<int>();
	List<int> _MailItemIDX = new List<int>();
	List<double> _MailItemValue = new List<double>();

	public UISprite[] _Tab;

	public int _Selected = 0;

	public GameObject _Loading;

	public bool _New = false;

	public UILabel[] _Labels;
	
	public void Show() 
	{
		Open ();
		// SetScreen fills the fixed labels and reloads the first tab.
		_New = false;
		SetScreen ();
	}

	public void SetScreen()
	{
		_Labels[0].text = SingleTon<TableMgr>.Instance.GetLanguage( _Labels[0], new int[]{222});
		_Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage( _Labels[1], new int[]{223});
		_Labels[2].text = SingleTon<TableMgr>.Instance.GetLanguage( _Labels[2], new int[]{224});
		_Labels[3].text = string.Empty;
		Tab_Mail0 ();
	}

	public void Click_Close()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		// Clearing before Close means the next open starts empty, with the loading object shown.
		ResetScroll ();
		
		Close ();
	}

	public void Tab_Mail0()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		
		// Restores the old tab's sprite first, so only the selected tab shows Tab001.
		_Tab[_Selected].spriteName = "Tab002";
		_Selected = 0;
		_Tab[_Selected].spriteName = "Tab001";

		ResetScroll();
		SingleTon<NetworkMgr>.Instance.SelectMail (_Selected);
	}

	public void Tab_Mail1()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		
		_Tab[_Selected].spriteName = "Tab002";
		_Selected = 1;
		_Tab[_Selected].spriteName = "Tab001";
		
		ResetScroll();
		SingleTon<NetworkMgr>.Instance.SelectMail (_Selected);
	}

	public void Tab_Mail2()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		
		_Tab[_Selected].spriteName = "Tab002";
		_Selected = 2;
		_Tab[_Selected].spriteName = "Tab001";
		
		ResetScroll();
		SingleTon<NetworkMgr>.Instance.SelectMail (_Selected);
	}

	public string GetMailName(int _Num)
	{
		// Name and info are stored as language ids and turned into text on each call.
		return SingleTon<TableMgr>.Instance.GetLanguage( null, new int[]{_MailName[_Num]});
	}

	public string GetMailInfo(int _Num)
	{
		return SingleTon<TableMgr>.Instance.GetLanguage( null, new int[]{_MailInfo[_Num]});
	}

	public double GetMailTime(int _Num)
	{
		return _MailTime [_Num];
	}

	public int GetMailItemType(int _Num)
	{
		return _MailItemType [_Num];
	}

	public int GetMailItemIDX(int _Num)
	{
		return _MailItemIDX [_Num];
	}

	public double GetMailItemValue(int _Num)
	{
		return _MailItemValue [_Num];
	}

	/// <summary>
	/// Appends to every list at one shared index; _ItemValue is stored as a double.
	/// </summary>
	public void SetMail(int _IDX, int _Name, int _Info, double _Time, int _ItemType, int _ItemIDX, int _ItemValue)
	{
		_MailIDX.Add (_IDX);
		_MailName.Add (_Name);
		_MailInfo.Add (_Info);
		_MailTime.Add (_Time);
		_MailItemType.Add (_ItemType);
		_MailItemIDX.Add (_ItemIDX);
		_MailItemValue.Add (_ItemValue);

		if( _MailIDX.Count <= 0)
		{
			_Labels[3].text = SingleTon<TableMgr>.Instance.GetLanguage( _Labels[3], new int[]{227});
		}
		else
		{
			_Labels[3].text = string.Empty;
		}
	}

	public void ResetMail(int _Num, bool _Set)
	{
		
		// The server index is read before RemoveAt shifts it away. Passing false skips the scroll
		// rebuild so a batch can rebuild once.
		SingleTon<NetworkMgr>.Instance.DeleteMail (_MailIDX [_Num]);
		
		_MailIDX.RemoveAt (_Num);
		_MailName.RemoveAt (_Num);
		_MailInfo.RemoveAt (_Num);
		_MailTime.RemoveAt (_Num);
		_MailItemType.RemoveAt (_Num);
		_MailItemIDX.RemoveAt (_Num);
		_MailItemValue.RemoveAt (_Num);

		if (_Set)
		{
			SetScroll ();
		}
	}

	public void UpdateMail(int _Num)
	{
		// Spends one unit, for example 3 becomes 2, and sends the new count for this mail.
		_MailItemValue [_Num]--;
		SingleTon<NetworkMgr>.Instance.UpdateMail (_MailIDX[_Num], _MailItemValue [_Num]);
	}

	public void SetScroll()
	{
		_Loading.SetActive (false);
		_DynamicScroll [0].SetCnt (_MailIDX.Count);
		_DynamicScroll [0].SetList ();
		_DynamicScroll [0].PositionReset ();
		
		// _Labels[3] shows the empty-mailbox text (227) only while no mail remains.
		if (_MailIDX.Count <= 0)
		{
			_Labels[3].text = SingleTon<TableMgr>.Instance.GetLanguage( _Labels[3], new int[]{227});
		}
		else
		{
			_Labels[3].text = string.Empty;
		}
	}
	
	public void ResetScroll()
	{
		_MailIDX.Clear ();
		
		_MailName.Clear ();
		_MailInfo.Clear ();
		_MailTime.Clear ();
		
		_MailItemType.Clear ();
		_MailItemIDX.Clear ();
		_MailItemValue.Clear ();
		
		_Labels[3].text = string.Empty;
		
		_DynamicScroll [0].SetCnt (0);
		_DynamicScroll [0].SetList ();
		_Loading.SetActive (true);
	}

	public void Click_ReceiveAll()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();

		// Walks backward so that RemoveAt only shifts entries already handled.
		for( int i = _MailIDX.Count - 1; i >= 0; i--)
		{
			switch(_MailItemType[i])
			{
			// Gold keeps its double amount; other resources are cast to int.
			case 0:
				if( _MailItemIDX[i] == (int)ResourceID.Gold)
				{
					SingleTon<PlayerMgr>.Instance.AddResource( (int)ResourceID.Gold, _MailItemValue[i], true);
				}
				else
				{
					SingleTon<PlayerMgr>.Instance.AddResource( _MailItemIDX[i], (int)_MailItemValue[i], true);
				}
				break;
			case 1:
				SingleTon<PlayerMgr>.Instance.AddHero(_MailItemIDX[i], 2, true);
				break;
			case 2:
				SingleTon<PlayerMgr>.Instance.AddArtifact(_MailItemIDX[i], (int)_MailItemValue[i], 0);
				break;
			case 3:
				// A speed is applied only when its index is at least the bought speed, and the
				// last argument is true only when the two are equal. A lower index grants nothing.
				if(_MailItemIDX[i] > SingleTon<PlayerMgr>.Instance.GetBoughtPlaySpeed())
				{
					SingleTon<PlayerMgr>.Instance.ChangeSpeed (_MailItemIDX [i], _MailItemValue [i], false);
				}
				else if(_MailItemIDX[i] == SingleTon<PlayerMgr>.Instance.GetBoughtPlaySpeed())
				{
					SingleTon<PlayerMgr>.Instance.ChangeSpeed (_MailItemIDX [i], _MailItemValue [i], true);
				}
				break;
			case 4:
				// Makes _MailItemValue draws, each taking a uniformly random entry from the reward
				// group. With a value of 3 and a group of 4 entries, that means three picks from
				// indices 0 to 3.
				for(int j = 0; j < _MailItemValue[i]; j++)
				{
					List<TableMgr.RewardGroup> _RewardGroup = SingleTon<TableMgr>.Instance.GetRewardGroup(_MailItemIDX[i]);
					
					int _Rand = Random.Range(0, _RewardGroup.Count);
					int _ItemType = _RewardGroup[_Rand]._RewardType;
					int _ItemIDX = _RewardGroup[_Rand]._RewardID;
					double _ItemValue = _RewardGroup[_Rand]._RewardCount;
					
					switch(_ItemType)
					{
					case 2:
						SingleTon<PlayerMgr>.Instance.AddArtifact(_ItemIDX, (int)_ItemValue, 0);
						break;
					case 1:
						SingleTon<PlayerMgr>.Instance.AddHero(_ItemIDX, 3, true);
						break;
					case 0:
						if( _ItemIDX == (int)ResourceID.Gold)
						{
							SingleTon<PlayerMgr>.Instance.AddResource( (int)ResourceID.Gold, _ItemValue, true);
						}
						else
						{
							SingleTon<PlayerMgr>.Instance.AddResource( _ItemIDX, (int)_ItemValue, true);
						}
						break;
						
					}
				}
				break;
				
			case 5:
				SingleTon<PlayerMgr>.Instance.AddEXP((int)_MailItemValue[i]);
				break;
			}

			// Every mail is removed, including types that matched no case.
			ResetMail (i, false);
		}

		
		SetScroll ();
	}
}
