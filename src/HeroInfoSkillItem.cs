/*
 * Fills one row of the hero info skill list. The row's _Num picks the nth valid skill of the hero
 * that HeroInfoMgr is showing, and the row shows that skill's type frame, icon, name and
 * description. A lock and the required awaken text are shown while the hero's awaken is below the
 * skill's index.
 */
using System.Linq;
using UnityEngine;

public class HeroInfoSkillItem : DynamicScrollItem
{
    public UISprite _SkillLock;
    public UISprite _SkillFront;
    public UITexture _SkillIcon;
    public UILabel _SkillName;
    public UILabel _SkillDescription;
    public UILabel _ReqAwaken;

    public override void SetScreen()
    {
        int _SkillID = SingleTon<TableMgr>.Instance.GetValidSkillID(SingleTon<HeroInfoMgr>.Instance._HeroNum, _Num);

        // Skill type 0 gives ex_skill001 and type 1 gives ex_skill002.
        _SkillFront.spriteName = string.Concat("ex_skill00", SingleTon<TableMgr>.Instance.GetSkillType(_SkillID) + 1);
        _SkillIcon.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("skill", _SkillID);
        _SkillName.text = SingleTon<TableMgr>.Instance.GetSkillName(_SkillName, _SkillID);
        _SkillDescription.text = SingleTon<TableMgr>.Instance.GetSkillDescription(_SkillDescription, _SkillID);

        int _HeroAwaken = SingleTon<PlayerMgr>.Instance.GetHeroAwaken(SingleTon<HeroInfoMgr>.Instance._HeroNum);
        // The skill's index among the hero's skills is its awaken requirement. Index 0 unlocks at
        // awaken 0, and index 3 stays locked until awaken 3.
        int _SkillAwaken = SingleTon<TableMgr>.Instance.IndexOfHeroSkill(SingleTon<HeroInfoMgr>.Instance._HeroNum, _SkillID);

        if (_HeroAwaken < _SkillAwaken)
        {
            _SkillLock.gameObject.SetActive(true);

            // Indices 1 to 5 have a message. Any other locked index leaves the text empty.
            switch (_SkillAwaken)
            {
                case 1: _ReqAwaken.text = SingleTon<TableMgr>.Instance.GetLanguage(_ReqAwaken, 1629); break;
                case 2: _ReqAwaken.text = SingleTon<TableMgr>.Instance.GetLanguage(_ReqAwaken, 1630); break;
                case 3: _ReqAwaken.text = SingleTon<TableMgr>.Instance.GetLanguage(_ReqAwaken, 1631); break;
                case 4: _ReqAwaken.text = SingleTon<TableMgr>.Instance.GetLanguage(_ReqAwaken, 1632); break;
                case 5: _ReqAwaken.text = SingleTon<TableMgr>.Instance.GetLanguage(_ReqAwaken, 1707); break;
                default: _ReqAwaken.text = string.Empty; break;
            }
        }
        else
        {
            _SkillLock.gameObject.SetActive(false);
            _ReqAwaken.text = string.Empty;
        }
    }
}
