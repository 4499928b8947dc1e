/*
 * Fills one list row for index _Num with a star sprite numbered _Num + 1 and a label of
 * PlayerMgr.HeroCnt over HeroViewMgr.GetListCnt, both filtered by HeroViewMgr's current race and
 * type.
 */
using UnityEngine;

public class ScrollObj0 : MonoBehaviour
{
	public UISprite _Sprite;
	public UILabel _Label;

    private int _Num;
   
	public void SetObj(int _Num)
	{
		this._Num = _Num;
		this.name = _Num.ToString();

		_Sprite.spriteName = string.Format("{0}star", _Num + 1);
		_Label.text = string.Format("{0}/{1}", SingleTon<PlayerMgr>.Instance.HeroCnt(_Num, SingleTon<HeroViewMgr>.Instance._Race, SingleTon<HeroViewMgr>.Instance._Type), SingleTon<HeroViewMgr>.Instance.GetListCnt(_Num));
	}
}
