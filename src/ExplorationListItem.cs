/*
 * One hero slot in the exploration list. It shows the face, the grade sprite and the awaken level
 * plus one for the hero id at this index of ExplorationListMgr._HeroList. Clicking it plays the
 * click sound and passes the index to AddHero.
 */
using UnityEngine;

public class ExplorationListItem : DynamicScrollItem
{
    public UITexture _Textures;
    public UISprite _Grade;
    public UILabel _LabelAwaken;

    private int _HeroNum;

    public override void SetScreen()
    {
        _HeroNum = SingleTon<ExplorationListMgr>.Instance._HeroList[_Num];
        _Textures.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", _HeroNum);
        _Grade.spriteName = string.Format("Grade_S_0{0}", SingleTon<PlayerMgr>.Instance.GetHeroGrade(_HeroNum));
        _LabelAwaken.text = string.Format("{0}", SingleTon<PlayerMgr>.Instance.GetHeroAwaken(_HeroNum) + 1);
    }

    public override void OnClick()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        SingleTon<ExplorationListMgr>.Instance.AddHero(_Num);
    }
}
