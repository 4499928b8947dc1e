/*
 * Fills one opponent row from OpponentMgr data at this row's _Num. It hides the row for a negative
 * player index and shows a placeholder for each empty hero slot. Challenging records the row as
 * the selected opponent and hands off to NetworkMgr.
 */
using UnityEngine;

public class OpponentListItem : DynamicScrollItem 
{
	public GameObject _Visible;

	public UILabel[] _Labels;
	public UITexture[] _Portraits;
	public UISprite[] _Grades;
	public UILabel[] _Awakens;

	public GameObject[] _Empty;

	int _PlayerIDX;

	//레벨 이름 칭호 전투력 순위 영웅 영웅 영웅
	public override void SetScreen()
	{
		_PlayerIDX = SingleTon<OpponentMgr>.Instance.GetPlayerIDX (_Num);

		// A negative player index marks the row as empty.
		if(_PlayerIDX < 0)
		{
			_Visible.SetActive(false);
		}
		else
		{
			_Visible.SetActive(true);

			// The stored level is shown plus one, so 4 is shown as "Lv 5.".
			_Labels[0].text = string.Format("Lv {0}. {1}", SingleTon<OpponentMgr>.Instance.GetPlayerLv(_Num) + 1, SingleTon<OpponentMgr>.Instance.GetPlayerName(_Num));
			_Labels[1].text = string.Format( SingleTon<TableMgr>.Instance.GetLanguage( _Labels[1], new int[]{520}), SingleTon<OpponentMgr>.Instance.GetPlayerScore(_Num), SingleTon<OpponentMgr>.Instance.GetPlayerRank(_Num));
			
			// Only the first three rows get a text (515 to 517); other rows show an empty title.
			switch(_Num)
			{
			case 0:
				_Labels[2].text = SingleTon<TableMgr>.Instance.GetLanguage( _Labels[2], new int[]{515});
				break;
			case 1:
				_Labels[2].text = SingleTon<TableMgr>.Instance.GetLanguage( _Labels[2], new int[]{516});
				break;
			case 2:
				_Labels[2].text = SingleTon<TableMgr>.Instance.GetLanguage( _Labels[2], new int[]{517});
				break;
			default:
				_Labels[2].text = string.Empty;
				break;
			}
			
			// Hero slots are counted by _Empty, so _Portraits, _Grades and _Awakens need at least
			// as many entries.
			for(int i = 0; i < _Empty.Length; i++)
			{
				int _HeroIDX = SingleTon<OpponentMgr>.Instance.GetHeroIDX (_Num,i);
				
				if(_HeroIDX >= 0)
				{
					_Empty[i].SetActive(false);
					_Portraits[i].gameObject.SetActive(true);
					
					_Portraits[i].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", _HeroIDX);
					// A grade of 3 gives the sprite "Grade_S_03"; the awaken value is shown plus
					// one.
					_Grades[i].spriteName = string.Format("Grade_S_0{0}", SingleTon<OpponentMgr>.Instance.GetHeroGrade(_Num, i));
					_Awakens[i].text = (SingleTon<OpponentMgr>.Instance.GetHeroAwaken(_Num, i) + 1).ToString();
				}
				else
				{	
					_Empty[i].SetActive(true);
					_Portraits[i].gameObject.SetActive(false);
				}
			}
		}
	}

	public void Click_Challenge()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		
		SingleTon<BottomUIMgr>.Instance.Click_Close();
		
		// The row position is stored as the selected opponent before CheckColosseum runs.
		SingleTon<OpponentMgr>.Instance._Selected = _Num;

		SingleTon<NetworkMgr>.Instance.CheckColosseum();
	}
}
