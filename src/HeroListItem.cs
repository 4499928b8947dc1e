/*
 * Draws one hero-list row for the hero at _HeroList[_Num], with grade, portrait, awaken, level or
 * summon progress, and an alarm when an awaken or upgrade is affordable. Heroes at level 0 or more
 * use player values, the first shader and a full awaken badge. Others use table values, the second
 * shader and a half-faded badge. Clicking the row opens HeroInfoMgr, and Click_Change gives the
 * hero to PartyMgr and closes the list.
 */
using UnityEngine;

public class HeroListItem : DynamicScrollItem
{
    public UITexture _Textures;
    public UISprite _Grade;
    public UISprite _SpriteAwaken;
    public UISprite _SpriteAlarm;
    public UILabel _LabelAwaken;
    public UISprite _Lv;
    public UILabel _Label;
    public GameObject _BtnChange;

    private int _HeroNum;

    public override void SetScreen()
    {
        _HeroNum = SingleTon<HeroListMgr>.Instance._HeroList[_Num];

        _Textures.gameObject.SetActive(true);

        // Set here for every hero, then overwritten in each branch below.
        _Grade.spriteName = string.Format("Grade_0{0}", SingleTon<PlayerMgr>.Instance.GetHeroGrade(_HeroNum));
        _Textures.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", _HeroNum);

        // The alarm is shown when awaken items reach the next cost below the max awaken, or when a
        // hero at level 0 or more can afford an upgrade below the table cap. If the player's
        // awaken is below 0, the first test compares against the summon cost, because
        // GetHeroAwakenItem falls back to it.
        _SpriteAlarm.gameObject.SetActive((
            (SingleTon<PlayerMgr>.Instance.GetHeroAwakenItem(_HeroNum) >= SingleTon<HeroInfoMgr>.Instance.GetHeroAwakenItem(_HeroNum)
            && SingleTon<PlayerMgr>.Instance.GetHeroAwaken(_HeroNum) < SingleTon<TableMgr>.Instance.GetHeroMaxAwaken(_HeroNum))
            || (SingleTon<PlayerMgr>.Instance.GetHeroLv(_HeroNum) >= 0
                && SingleTon<PlayerMgr>.Instance.GetHeroUpgradeItem(_HeroNum) >= SingleTon<HeroInfoMgr>.Instance.GetHeroUpgradeItem(_HeroNum)
                && SingleTon<PlayerMgr>.Instance.GetHeroGrade(_HeroNum) < SingleTon<TableMgr>.Instance.GetHeroMaxGrade(_HeroNum))));

        if (SingleTon<PlayerMgr>.Instance.GetHeroLv(_HeroNum) >= 0)
        {
            _Grade.spriteName = string.Format("Grade_0{0}", SingleTon<PlayerMgr>.Instance.GetHeroGrade(_HeroNum));

            _SpriteAwaken.alpha = 1f;
            _LabelAwaken.text = string.Format("{0}", SingleTon<PlayerMgr>.Instance.GetHeroAwaken(_HeroNum) + 1);
            _Textures.shader = SingleTon<SystemMgr>.Instance._Shader[0];

            _Lv.spriteName = "UI_NameSlot05";
            _Label.text = string.Format("LV{0}", SingleTon<PlayerMgr>.Instance.GetHeroLv(_HeroNum) + 1);

            // The change button appears only while a party slot is selected, as set by
            // HeroLVUPItem.Click_Change.
            if (SingleTon<PartyMgr>.Instance._Selected >= 0)
            {
                _BtnChange.SetActive(true);
            }
            else
            {
                _BtnChange.SetActive(false);
            }
        }
        else
        {
            _Grade.spriteName = string.Format("Grade_0{0}", SingleTon<TableMgr>.Instance.GetGrade(_HeroNum));

            _SpriteAwaken.alpha = 0.5f;
            _LabelAwaken.text = string.Format("{0}", SingleTon<TableMgr>.Instance.GetAwaken(_HeroNum) + 1);
            _Textures.shader = SingleTon<SystemMgr>.Instance._Shader[1];

            _Lv.spriteName = "UI_NameSlot06";
            // Heroes below level 0 show held items against the summon cost instead of a level.
            _Label.text = string.Format("{0} / {1}", SingleTon<PlayerMgr>.Instance.GetHeroAwakenItem(_HeroNum), SingleTon<HeroInfoMgr>.Instance.GetHeroSummonItem(_HeroNum));

            _BtnChange.SetActive(false);
        }
    }

    public override void OnClick()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        SingleTon<HeroInfoMgr>.Instance.Show(_HeroNum);
    }

    public void Click_Change()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        SingleTon<PartyMgr>.Instance.ChangeHero(_HeroNum);

        // Closing the list after ChangeHero completes the slot swap.
        SingleTon<HeroListMgr>.Instance.Click_Close();

        if (SingleTon<TutorialMgr>.Instance._Visible[0].activeSelf == true)
        {
            // Moves the tutorial on through PartyB, then Party, in that order.
            SingleTon<TutorialMgr>.Instance.PartyB();
            SingleTon<TutorialMgr>.Instance.Party();
        }
    }
}
