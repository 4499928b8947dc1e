/*
 * Fills one row of the team-color list from the party-effect table: SetScreen resolves the row's
 * effect index through TeamColorMgr by _Num, shows its name, description and target icons, and
 * marks whether the player's current team colors contain it. For hero-face effects while
 * TeamColorMgr._Selected is 2 a reward panel appears; CheckReward sets its status text and button
 * sprite, and Click_Reward grants the reward, records it with AddConnection and refreshes the
 * panel.
 */
using UnityEngine;

public class TeamColorItem : DynamicScrollItem
{
    public UITexture[] _Textures;
    public UISprite _Sprite;
    public UILabel[] _Info;

    public GameObject _Reward;
    public UILabel[] _LabelReward;
    public UISprite _SpriteReward;
    public UIButton _ButtonReward;

    private int _PE_IDX;

    public override void SetScreen()
    {
        _PE_IDX = SingleTon<TeamColorMgr>.Instance.GetTeamColorIDX(_Num);
        _Info[0].text = SingleTon<TableMgr>.Instance.GetPartyEffectName(_Info[0], _PE_IDX);
        _Info[1].text = SingleTon<TableMgr>.Instance.GetPartyEffectDescription(_Info[1], _PE_IDX);

        // One texture per effect target up to the table's target count, extra textures hidden;
        // effect type 0 draws race icons, 1 class icons, 2 hero faces.
        for (int i = 0; i < _Textures.Length; i++)
        {
            if (i < SingleTon<TableMgr>.Instance.GetPartyEffectTargetCnt(_PE_IDX))
            {
                _Textures[i].gameObject.SetActive(true);

                switch (SingleTon<TableMgr>.Instance.GetPartyEffectType(_PE_IDX))
                {
                    case 0:
                        _Textures[i].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("race", SingleTon<TableMgr>.Instance.GetPartyEffectTarget(_PE_IDX, i));
                        _Textures[i].material = SingleTon<SystemMgr>.Instance._Material[0];
                        _Reward.SetActive(false);
                        break;
                    case 1:
                        _Textures[i].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("class", SingleTon<TableMgr>.Instance.GetPartyEffectTarget(_PE_IDX, i));
                        _Textures[i].material = SingleTon<SystemMgr>.Instance._Material[0];
                        _Reward.SetActive(false);
                        break;
                    case 2:
                        _Textures[i].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", SingleTon<TableMgr>.Instance.GetPartyEffectTarget(_PE_IDX, i));

                        // Heroes with a negative player level get the second shared material, the
                        // rest the first.
                        if (SingleTon<PlayerMgr>.Instance.GetHeroLv(SingleTon<TableMgr>.Instance.GetPartyEffectTarget(_PE_IDX, i)) >= 0)
                        {
                            _Textures[i].material = SingleTon<SystemMgr>.Instance._Material[0];
                        }
                        else
                        {
                            _Textures[i].material = SingleTon<SystemMgr>.Instance._Material[1];
                        }

                        // The panel is shown only for hero-face effects while
                        // TeamColorMgr._Selected is 2; types 0 and 1 always hide it.
                        if (SingleTon<TeamColorMgr>.Instance._Selected == 2)
                        {
                            _Reward.SetActive(true);

                            _LabelReward[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelReward[0], 1951);
                            _SpriteReward.spriteName = string.Format("Item{0}", SingleTon<TableMgr>.Instance.GetPartyEffectRewardIDX(_PE_IDX));
                            _LabelReward[1].text = SingleTon<TableMgr>.Instance.GetPartyEffectRewardCount(_PE_IDX).ToString();

                            CheckReward();
                        }
                        else
                        {
                            _Reward.SetActive(false);
                        }

                        break;
                }
            }
            else
            {
                _Textures[i].gameObject.SetActive(false);
            }
        }

        if (SingleTon<PlayerMgr>.Instance.GetTeamColor().Contains(_PE_IDX))
        {
            _Info[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Info[2], 535);
            _Sprite.spriteName = "Team_Apply";
        }
        else
        {
            _Info[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Info[2], 536);
            _Sprite.spriteName = "Team_Unapplied";
        }
    }

    /// <summary>
    /// The label follows CheckConnection alone, while the button gets "Button_005", the only sprite
    /// Click_Reward acts on, only when CheckConnection returns true and every target hero's player
    /// level is 0 or more.
    /// </summary>
    private void CheckReward()
    {
        var _Check = SingleTon<PlayerMgr>.Instance.CheckConnection(_PE_IDX);

        if (_Check == true)
        {
            _LabelReward[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelReward[2], 234);
        }
        else
        {
            _LabelReward[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelReward[2], 1526);
        }

        for (int i = 0; i < SingleTon<TableMgr>.Instance.GetPartyEffectTargetCnt(_PE_IDX); i++)
        {
            if (SingleTon<PlayerMgr>.Instance.GetHeroLv(SingleTon<TableMgr>.Instance.GetPartyEffectTarget(_PE_IDX, i)) < 0)
            {
                _Check = false;
            }
        }

        if (_Check == true)
        {
            _ButtonReward.normalSprite = "Button_005";
        }
        else
        {
            _ButtonReward.normalSprite = "Button_006";
        }
    }

    public void Click_Reward()
    {
        if (_ButtonReward.normalSprite == "Button_005")
        {
            var _ID = SingleTon<TableMgr>.Instance.GetPartyEffectRewardIDX(_PE_IDX);
            var _Value = SingleTon<TableMgr>.Instance.GetPartyEffectRewardCount(_PE_IDX);

            // IDs 0, 1 and anything above 2 are added under their own resource ID, and ID 2 is
            // added as gold.
            switch (_ID)
            {
                case 0:
                case 1:
                    SingleTon<PlayerMgr>.Instance.AddResource(_ID, _Value, true);
                    break;
                case 2:
                    SingleTon<PlayerMgr>.Instance.AddResource((int)ResourceID.Gold, _Value, true);
                    break;
                default:
                    SingleTon<PlayerMgr>.Instance.AddResource(_ID, _Value, true);
                    break;
            }

            // Re-running CheckReward after recording the connection updates the label and button
            // from the new state.
            SingleTon<PlayerMgr>.Instance.AddConnection(_PE_IDX, true);
            CheckReward();

            SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 1642, 0, _ID, _Value);
        }
    }
}
