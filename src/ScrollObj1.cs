/*
 * Fills one row of up to five hero portraits from HeroViewMgr's list _Num, row _SubNum, and opens
 * hero info when a portrait is clicked. SetObj and every Click_Face handler compute the list index
 * as _SubNum * 5 plus the slot. That stride of five has to stay in step with the number of
 * portrait slots and handlers.
 */
using UnityEngine;

public class ScrollObj1 : MonoBehaviour
{
	public UITexture[] _Face;
	public UITexture[] _Race;
	public UITexture[] _Class;
    
	private int _Num;
	private int _SubNum;

    public void SetObj(int _Num, int _SubNum)
    {
        this._Num = _Num;
        this._SubNum = _SubNum;
        this.name = string.Format("{0}-{1}", _Num, _SubNum);

        for (int i = 0; i < _Face.Length; i++)
        {
            // Example: row 2, slot 3 reads list index 13. Slots at or past the list's count are
            // hidden.
            int _Index = _SubNum * 5 + i;

            if (_Index < SingleTon<HeroViewMgr>.Instance.GetListCnt(_Num))
            {
                int _ID = SingleTon<HeroViewMgr>.Instance.GetListHero(_Num, _Index);


                _Face[i].gameObject.SetActive(true);
                _Face[i].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", _ID);

                // A hero with level 0 or higher gets the first shader, and any negative level gets
                // the second.
                if (SingleTon<PlayerMgr>.Instance.GetHeroLv(_ID) >= 0)
                {
                    _Face[i].shader = SingleTon<SystemMgr>.Instance._Shader[0];
                }
                else
                {
                    _Face[i].shader = SingleTon<SystemMgr>.Instance._Shader[1];
                }

                _Race[i].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("race", SingleTon<TableMgr>.Instance.GetRace(_ID));
                _Class[i].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("class", SingleTon<TableMgr>.Instance.GetType(_ID));
            }
            else
            {
                _Face[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Each Click_Face handler looks the hero up again when clicked rather than caching it, so it
    /// uses the list as it stands at that moment.
    /// </summary>
    void Click_Face0()
    {
        int _HeroIndex = SingleTon<HeroViewMgr>.Instance.GetListHero(_Num, _SubNum * 5);

        SingleTon<HeroInfoMgr>.Instance.Show(_HeroIndex);
    }

    void Click_Face1()
    {
        int _HeroIndex = SingleTon<HeroViewMgr>.Instance.GetListHero(_Num, _SubNum * 5 + 1);

        SingleTon<HeroInfoMgr>.Instance.Show(_HeroIndex);
    }

    void Click_Face2()
    {
        int _HeroIndex = SingleTon<HeroViewMgr>.Instance.GetListHero(_Num, _SubNum * 5 + 2);

        SingleTon<HeroInfoMgr>.Instance.Show(_HeroIndex);
    }

    void Click_Face3()
    {
        int _HeroIndex = SingleTon<HeroViewMgr>.Instance.GetListHero(_Num, _SubNum * 5 + 3);

        SingleTon<HeroInfoMgr>.Instance.Show(_HeroIndex);
    }

    void Click_Face4()
    {
        int _HeroIndex = SingleTon<HeroViewMgr>.Instance.GetListHero(_Num, _SubNum * 5 + 4);

        SingleTon<HeroInfoMgr>.Instance.Show(_HeroIndex);
    }
}
