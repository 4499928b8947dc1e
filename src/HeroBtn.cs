/*
 * Battle HUD button for one hero slot. SetHeroBtn binds it to that slot's HeroMgr and sets the
 * portrait, skill icon and HP bar. CheckHP and SkillOnOff refresh the HP bar and the skill's ready
 * look. The click handlers focus the camera on the hero or fire its active skill through UnitMgr.
 */
using UnityEngine;

public class HeroBtn : MonoBehaviour
{
    public UITexture _Portrait;
    public UITexture _SkillIcon;
    public UIProgressBar _HP;
    public UISprite _SkillBack;
    public UISprite _SkillFront;
    public UISprite _SkillProgress;
    public TweenPosition _SkillPosition;
    public TweenRotation _SkillRotation;

    int _Num;
    HeroMgr _HeroMgr;

     /// <summary>
     /// Starts in the not-ready skill look until SkillOnOff runs.
     /// </summary>
     void Start()
    {
        _SkillBack.spriteName = "UI_Skil04";
        _SkillFront.spriteName = "UI_Skil_03";
        _SkillProgress.fillAmount = 0;

        _SkillPosition.PlayReverse();
        _SkillRotation.PlayReverse();
    }
    
    public void SetHeroBtn(int _Num)
    {
        this._Num = _Num;
        _HeroMgr = SingleTon<UnitMgr>.Instance.GetHeroMgr(_Num);

        // A negative table number means the slot has no hero; the button is then cleared and the
        // HP bar hidden.
        if(_HeroMgr._TableNum >= 0)
        {
            _Portrait.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", _HeroMgr._TableNum); 
            _SkillIcon.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("skill", _HeroMgr._SkillID); 

            // A prefs value of 0 turns the HP bar on; any other value hides it.
            if(SingleTon<PrefsMgr>.Instance.GetHeroHPOnOff() == 0)
                _HP.gameObject.SetActive(true);
            
            else _HP.gameObject.SetActive(false);
        }

        else
        {
            _Portrait.mainTexture = null; 
            _SkillIcon.mainTexture = null; 
            _HP.gameObject.SetActive(false);
        }
    }

    public void CheckHP()
    {
        // Hidden bars are skipped; the value is remaining HP over max HP, so 300 of 1200 shows
        // 0.25.
        if(_HP.gameObject.activeSelf)
            _HP.value = (float)(_HeroMgr.GetRemainHP() / _HeroMgr.GetMaxHP());
    }

    public void SkillOnOff()
    {
        // Before SetHeroBtn has run there is no HeroMgr, so the skill shows as not ready.
        if(_HeroMgr == null)
        {
            _SkillBack.spriteName = "UI_Skil04";
            _SkillFront.spriteName = "UI_Skil_03";
            _SkillProgress.fillAmount = 0;

            _SkillPosition.PlayReverse();
            _SkillRotation.PlayReverse();

            return;
        }

        bool check = false;

        // Skills unlock after any resurrection, from stage 10 on, or while a BossMgr instance
        // exists.
        if(SingleTon<PlayerMgr>.Instance.GetResurrection() > 0) check = true;
        else if(SingleTon<PlayerMgr>.Instance.GetStageFull() >= 10) check = true;
        else if(SingleTon<BossMgr>.Instance != null) check = true;

        // When ready, the fill is full and the tweens play forward; otherwise the fill shows the
        // cooldown share and the tweens play backward.
        if(check && _HeroMgr.ActiveSkillCheck())
        {
            _SkillBack.spriteName = "UI_Skil_01";
            _SkillFront.spriteName = "UI_Skil_02";
            _SkillProgress.fillAmount = 1; 
            
            _SkillPosition.PlayForward();
            _SkillRotation.PlayForward();
        }

        else
        {
            _SkillBack.spriteName = "UI_Skil04";
            _SkillFront.spriteName = "UI_Skil_03";
            _SkillProgress.fillAmount = _HeroMgr.GetSkillCoolPercent();

            _SkillPosition.PlayReverse();
            _SkillRotation.PlayReverse();
        }
    }

    public void Click_Face()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        // Focus is ignored while an active skill is playing or when the hero's HP is 0 or less.
        if(SingleTon<UnitMgr>.Instance.GetActiveSkill() == null && 
        SingleTon<UnitMgr>.Instance.GetHeroMgr(_Num).GetRemainHP() > 0)
            SingleTon<CameraMgr>.Instance.SetFocus(SingleTon<UnitMgr>.Instance.GetHeroMgr(_Num));
    }

    public void Click_Skill()
    {
        // The same unlock as SkillOnOff: any resurrection, stage 10 on, or a boss fight.
        if((SingleTon<PlayerMgr>.Instance.GetResurrection() > 0 || SingleTon<PlayerMgr>.Instance.GetStageFull() >= 10 || SingleTon<BossMgr>.Instance != null) &&
            SingleTon<UnitMgr>.Instance.GetHeroMgr(_Num).ActiveSkillCheck())
        {
            // UnitMgr records the hero as the active skill before it starts, which also blocks
            // Click_Face focusing until that is cleared.
            SingleTon<UnitMgr>.Instance.SetActiveSkill(SingleTon<UnitMgr>.Instance.GetHeroMgr(_Num));
            SingleTon<UnitMgr>.Instance.GetHeroMgr(_Num).ActiveSkillStart();
        }   
    }
}
