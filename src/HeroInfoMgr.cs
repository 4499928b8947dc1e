/*
 * Shows a detail popup for one hero number. Show stores the number, opens the popup and calls
 * SetScreen, which rebuilds the 3D model under _HeroBG, sets the race and class icons and the tab
 * labels, then falls into the info tab. ShowInfo reads PlayerMgr and TableMgr to fill the name,
 * awaken stars, stats, cost labels and button states, and it branches on whether the hero's level
 * is 0 or more. The skill tab gives a count to the first dynamic scroll, and its HeroInfoSkillItem
 * rows read _HeroNum back from this instance. The summon, awaken and upgrade clicks spend items
 * through PlayerMgr, then redraw the info tab and refresh the hero list.
 */
using UnityEngine;

public class HeroInfoMgr : ScrollPopup<HeroInfoMgr>
{
    /// <summary>
    /// Public so that HeroInfoSkillItem can read which hero is shown. Show sets it before
    /// SetScreen, which reads it throughout.
    /// </summary>
    public int _HeroNum;

    public Transform _HeroBG;

    public UILabel _TitleLabel;

    public UISprite[] _Tab;
    public UILabel[] _TabLabel;
    public GameObject[] _TabObj;

    public UITexture[] _Texture;

    public UILabel[] _ButtonLabels;
    public UIButton[] _Buttons;

    public UILabel _HeroName;
    public UILabel _HeroAwaken;
    public UISprite[] _Star;
    public UILabel[] _Status;
    public UILabel _Description;

    public GameObject _UpgradeIconObject;
    public UISprite _UpgradeIcon;
    public UILabel _UpgradeLabel;

    public GameObject _HeroPreview;

    /// <summary>
    /// SetScreen creates this model instance and the next SetScreen destroys it. _Animation is
    /// taken from its children and is used by Update, ShowInfo and Click_Hero.
    /// </summary>
    private GameObject _Hero;
    private Animation _Animation;

    void Update()
    {
        // Puts the model back on the Idle clip whenever nothing is playing, so the Attack clip
        // from Click_Hero plays once and then falls back to Idle.
        if (_Hero != null)
        {
            if (_Animation.isPlaying == false)
            {
                _Animation.Play("Idle");
            }
        }
    }

    public void Show(int _HeroNum)
    {
        // The parameter shadows the field, so this. is needed. The field must be set before
        // SetScreen reads it.
        this._HeroNum = _HeroNum;

        Open();
        SetScreen();
    }

    private void SetScreen()
    {
        // Removes the previous hero's model, so opening the popup for another hero leaves one
        // model under _HeroBG.
        if (_Hero != null)
        {
            Destroy(_Hero);
        }

        _TitleLabel.text = SingleTon<TableMgr>.Instance.GetLanguage(_TitleLabel, 522);

        // The model is parented to _HeroBG and its local transform is reset, so it sits on the
        // pivot that Drag_Hero rotates.
        _Hero = SingleTon<ResourceMgr>.Instance.GetPrefab("hero", _HeroNum);
        SingleTon<SystemMgr>.Instance.SetLayer(_Hero, "InGame", true);
        _Hero.transform.parent = _HeroBG;
        _Hero.transform.localPosition = Vector3.zero;
        _Hero.transform.localScale = Vector3.one;
        _Hero.transform.localRotation = Quaternion.Euler(Vector3.zero);
        // Takes the first Animation found in the model hierarchy. ShowInfo reads its Attack clip
        // length.
        _Animation = _Hero.GetComponentInChildren<Animation>();

        // Index 0 shows the race icon and index 1 the class icon, both keyed by this hero's table
        // values.
        _Texture[0].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("race", SingleTon<TableMgr>.Instance.GetRace(_HeroNum));
        _Texture[1].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("class", SingleTon<TableMgr>.Instance.GetType(_HeroNum));

        _TabLabel[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_TabLabel[0], 542);
        _TabLabel[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_TabLabel[1], 543);

        // The popup always opens on the info tab, and Tab_Info also plays the click sound.
        Tab_Info();
    }

    public void SetHeroModelActive(bool _Active)
    {
        if (_HeroBG != null)
        {
            _HeroBG.gameObject.SetActive(_Active);
        }
    }

    /// <summary>
    /// Items needed for the next awakening. An awaken value below 0 falls back to the summon cost.
    /// Otherwise the cost is 5(a+2)(a+3), so awaken 0 needs 30, awaken 1 needs 60 and awaken 2
    /// needs 100. HeroListItem also uses this for its alarm.
    /// </summary>
    public int GetHeroAwakenItem(int _HeroNum)
    {
        int _Awaken = SingleTon<PlayerMgr>.Instance.GetHeroAwaken(_HeroNum);

        if (_Awaken < 0)
        {
            return GetHeroSummonItem(_HeroNum);
        }
        else
        {
            return (_Awaken + 2) * (_Awaken + 3) * 5;
        }
    }

    public int GetHeroSummonItem(int _HeroNum)
    {
        // Cost is 20 per base awaken level from the table, plus 10, so base 0 costs 10 and base 2
        // costs 50.
        return SingleTon<TableMgr>.Instance.GetAwaken(_HeroNum) * 20 + 10;
    }

    public int GetHeroUpgradeItem(int _HeroNum)
    {
        // Cost doubles with each grade: 25 * 2^grade, so grade 0 needs 25 and grade 3 needs 200.
        // The int cast truncates the float that Mathf.Pow returns.
        return 25 * (int)Mathf.Pow(2f, SingleTon<PlayerMgr>.Instance.GetHeroGrade(_HeroNum));
    }

    /// <summary>
    /// A constant grade cap; Click_Upgrade, ShowInfo and HeroListItem compare against
    /// TableMgr.GetHeroMaxGrade.
    /// </summary>
    public int GetHeroMaxGrade()
    {
        return 4;
    }

    public void Tab_Info()
    {
        // _FX[0] is the button sound that each click handler here plays first.
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        ShowInfo();
    }

    private void ShowInfo()
    {
        // Setting the count to 0 empties the skill list while the info tab is shown.
        _DynamicScroll[0].SetCnt(0);
        _DynamicScroll[0].SetList();

        // Tab001 marks the active tab and Tab002 the inactive one. Tab_Skill swaps them.
        _Tab[0].spriteName = "Tab001";
        _Tab[1].spriteName = "Tab002";

        _ButtonLabels[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_ButtonLabels[0], 541);
        _ButtonLabels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_ButtonLabels[1], 539);
        _ButtonLabels[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_ButtonLabels[2], 540);

        double _ATK = 0;
        double _DEF = 0;
        double _HP = 0;

        // A level of 0 or more shows levelled totals, awaken progress and the upgrade and awaken
        // buttons. A lower level shows base table stats and only the summon button.
        if (SingleTon<PlayerMgr>.Instance.GetHeroLv(_HeroNum) >= 0)
        {
            // Levels are stored from 0, so the label shows the stored level plus 1.
            _HeroName.text = string.Format("LV{0} {1}", SingleTon<PlayerMgr>.Instance.GetHeroLv(_HeroNum) + 1, SingleTon<TableMgr>.Instance.GetHeroName(_HeroName, _HeroNum));

            double _HaveItem = SingleTon<PlayerMgr>.Instance.GetHeroAwakenItem(_HeroNum);
            double _ReqItem = GetHeroAwakenItem(_HeroNum);

            int _Star = SingleTon<PlayerMgr>.Instance.GetHeroAwaken(_HeroNum);
            int _MaxStar = SingleTon<TableMgr>.Instance.GetHeroMaxAwaken(_HeroNum);
            // At the max awaken the requirement reads MAX instead of a number.
            if (_Star < _MaxStar)
            {
                _HeroAwaken.text = string.Format("{0}/{1}", _HaveItem, _ReqItem);
            }
            else
            {
                _HeroAwaken.text = string.Format("{0}/{1}", _HaveItem, "MAX");
            }

            SetHeroAwakenStar(_Star, _MaxStar, true);

            int _HeroLV = SingleTon<PlayerMgr>.Instance.GetHeroLv(_HeroNum);

            _ATK = SingleTon<TableMgr>.Instance.GetTotalATK(_HeroNum, _HeroLV);
            _DEF = SingleTon<TableMgr>.Instance.GetTotalDEF(_HeroNum, _HeroLV);
            _HP = SingleTon<TableMgr>.Instance.GetTotalHP(_HeroNum, _HeroLV);

            _Buttons[0].gameObject.SetActive(false);
            _Buttons[1].gameObject.SetActive(true);
            _Buttons[2].gameObject.SetActive(true);

            // Awakening needs enough items and an awaken below the max. Click_Awaken checks both
            // again before it spends anything.
            _Buttons[2].isEnabled = (_HaveItem >= _ReqItem) && (_Star < _MaxStar);

            _UpgradeIconObject.SetActive(true);
        }
        else
        {
            _HeroName.text = SingleTon<TableMgr>.Instance.GetHeroName(_HeroName, _HeroNum);

            double _HaveItem = SingleTon<PlayerMgr>.Instance.GetHeroAwakenItem(_HeroNum);
            double _ReqItem = GetHeroSummonItem(_HeroNum);

            _HeroAwaken.text = string.Format("{0}/{1}", _HaveItem, _ReqItem);

            // The table's base awaken is drawn as faded stars because the last argument is false.
            SetHeroAwakenStar(SingleTon<TableMgr>.Instance.GetAwaken(_HeroNum), SingleTon<TableMgr>.Instance.GetHeroMaxAwaken(_HeroNum), false);

            _ATK = SingleTon<TableMgr>.Instance.GetATK(_HeroNum);
            _DEF = SingleTon<TableMgr>.Instance.GetDEF(_HeroNum);
            _HP = SingleTon<TableMgr>.Instance.GetHP(_HeroNum);

            _Buttons[0].gameObject.SetActive(true);
            _Buttons[1].gameObject.SetActive(false);
            _Buttons[2].gameObject.SetActive(false);

            // Summon is enabled only when held items reach GetHeroSummonItem.
            _Buttons[0].isEnabled = (_HaveItem >= _ReqItem);

            _UpgradeIconObject.SetActive(false);
        }

        // Attack clip length rounded to three decimals and shown as the attack delay. The {1:0.##}
        // format then shows at most two, so 0.8333 becomes 0.833 and is shown as 0.83.
        float _Delay = Mathf.Round(_Animation["Attack"].length * 1000f) / 1000f;
        // Table values are divided by 10 to give the percentage shown, so a stored 155 is
        // displayed as 15.5%.
        float _Crit = SingleTon<TableMgr>.Instance.GetCritical(_HeroNum) / 10f;
        float _CritDMG = SingleTon<TableMgr>.Instance.GetCriticalATK(_HeroNum) / 10f;
        float _Pene = SingleTon<TableMgr>.Instance.GetPenetration(_HeroNum) / 10f;
        float _AD = SingleTon<TableMgr>.Instance.GetHitRate(_HeroNum) / 10f;
        float _DD = SingleTon<TableMgr>.Instance.GetAvoid(_HeroNum) / 10f;

        // The first three rows show the total value, with the table's added value in brackets.
        _Status[0].text = string.Format("{0}: {1} (+{2})", SingleTon<TableMgr>.Instance.GetLanguage(_Status[0], 544), SingleTon<SystemMgr>.Instance.GetDoubleString(_ATK), SingleTon<TableMgr>.Instance.GetAddATK(_HeroNum));
        _Status[1].text = string.Format("{0}: {1} (+{2})", SingleTon<TableMgr>.Instance.GetLanguage(_Status[1], 545), SingleTon<SystemMgr>.Instance.GetDoubleString(_DEF), SingleTon<TableMgr>.Instance.GetAddDEF(_HeroNum));
        _Status[2].text = string.Format("{0}: {1} (+{2})", SingleTon<TableMgr>.Instance.GetLanguage(_Status[2], 546), SingleTon<SystemMgr>.Instance.GetDoubleString(_HP), SingleTon<TableMgr>.Instance.GetAddHP(_HeroNum));
        _Status[3].text = string.Format("{0}: {1}", SingleTon<TableMgr>.Instance.GetLanguage(_Status[3], 473), GetHeroRaceName(_Status[3]));
        _Status[4].text = string.Format("{0}: {1}", SingleTon<TableMgr>.Instance.GetLanguage(_Status[4], 482), GetHeroTypeName(_Status[4]));
        _Status[5].text = string.Format("{0}: {1:0.##}{2}", SingleTon<TableMgr>.Instance.GetLanguage(_Status[5], 547), _Delay, SingleTon<TableMgr>.Instance.GetLanguage(_Status[5], 575));
        _Status[6].text = string.Format("{0}: {1}%", SingleTon<TableMgr>.Instance.GetLanguage(_Status[6], 548), _Crit);
        _Status[7].text = string.Format("{0}: {1}%", SingleTon<TableMgr>.Instance.GetLanguage(_Status[7], 549), _CritDMG);
        _Status[8].text = string.Format("{0}: {1}%", SingleTon<TableMgr>.Instance.GetLanguage(_Status[8], 550), _Pene);
        _Status[9].text = string.Format("{0}: {1}%", SingleTon<TableMgr>.Instance.GetLanguage(_Status[9], 551), _AD);
        _Status[10].text = string.Format("{0}: {1}%", SingleTon<TableMgr>.Instance.GetLanguage(_Status[10], 552), _DD);

        _Description.text = SingleTon<TableMgr>.Instance.GetHeroDescription(_Description, _HeroNum);

        // The upgrade row is filled in both branches, but its icon object is active only in the
        // level 0 or more branch.
        int _Grade = SingleTon<PlayerMgr>.Instance.GetHeroGrade(_HeroNum);
        int _MaxGrade = SingleTon<TableMgr>.Instance.GetHeroMaxGrade(_HeroNum);

        int _Type = SingleTon<TableMgr>.Instance.GetUpgradeItem(_HeroNum);
        double _Have = SingleTon<PlayerMgr>.Instance.GetHeroUpgradeItem(_HeroNum);
        int _Req = GetHeroUpgradeItem(_HeroNum);

        // The upgrade item type picks the sprite, so type 3 gives Item3.
        _UpgradeIcon.spriteName = string.Format("Item{0}", _Type);
        _UpgradeLabel.text = string.Format("{0}/{1}", _Have, _Req);

        // The button needs enough items and a grade below the table's cap. For a hero below level
        // 0, _Buttons[1] is already hidden above.
        _Buttons[1].isEnabled = (_Have >= _Req) && (_Grade < _MaxGrade);

        _TabObj[0].SetActive(true);
        _TabObj[1].SetActive(false);
    }

    /// <summary>
    /// Star i is shown when i &lt;= max awaken and lit (UI_Star) when i &lt;= awaken. Lit stars get
    /// alpha 0.3 when _IsHave is false. For example, awaken 1 with max 3 shows stars 0 to 3, lights
    /// 0 and 1, leaves 2 and 3 empty and hides any later stars. An awaken of -1 lights none.
    /// </summary>
    private void SetHeroAwakenStar(int _Awaken, int _MaxAwaken, bool _IsHave)
    {
        for (int i = 0; i < _Star.Length; ++i)
        {
            _Star[i].gameObject.SetActive(i <= _MaxAwaken);

            if (i <= _Awaken)
            {
                _Star[i].spriteName = "UI_Star";

                if (_IsHave)
                {
                    _Star[i].alpha = 1f;
                }
                else
                {
                    _Star[i].alpha = 0.3f;
                }
            }
            else
            {
                _Star[i].spriteName = "UI_Star02";
                _Star[i].alpha = 1f;
            }
        }
    }

    public string GetHeroRaceName(UILabel _Label)
    {
        // Uses the _HeroNum field, not the label. Race values 0 to 7 map to localized names, and
        // any other value returns the literal Unknown.
        switch (SingleTon<TableMgr>.Instance.GetRace(_HeroNum))
        {
            case 0: return SingleTon<TableMgr>.Instance.GetLanguage(_Label, 474);
            case 1: return SingleTon<TableMgr>.Instance.GetLanguage(_Label, 475);
            case 2: return SingleTon<TableMgr>.Instance.GetLanguage(_Label, 476);
            case 3: return SingleTon<TableMgr>.Instance.GetLanguage(_Label, 477);
            case 4: return SingleTon<TableMgr>.Instance.GetLanguage(_Label, 478);
            case 5: return SingleTon<TableMgr>.Instance.GetLanguage(_Label, 479);
            case 6: return SingleTon<TableMgr>.Instance.GetLanguage(_Label, 480);
            case 7: return SingleTon<TableMgr>.Instance.GetLanguage(_Label, 481);
            default: return "Unknown";
        }
    }

    public string GetHeroTypeName(UILabel _Label)
    {
        // Type values 0 to 2 map to localized names, and any other value returns Unknown.
        switch (SingleTon<TableMgr>.Instance.GetType(_HeroNum))
        {
            case 0: return SingleTon<TableMgr>.Instance.GetLanguage(_Label, 483);
            case 1: return SingleTon<TableMgr>.Instance.GetLanguage(_Label, 484);
            case 2: return SingleTon<TableMgr>.Instance.GetLanguage(_Label, 485);
            default: return "Unknown";
        }
    }

    public void Click_Hero()
    {
        // Stopping first makes Attack restart even when it is already playing. Update goes back to
        // Idle afterward.
        _Animation.Stop();
        _Animation.Play("Attack");
    }

    public void Drag_Hero(float _X)
    {
        // The drag amount turns the model's parent about its vertical axis, with the sign negated.
        _HeroBG.Rotate(0f, -_X, 0f);
    }

    public void Tab_Skill()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        // The number of valid skills sets the row count, and each row's _Num indexes
        // GetValidSkillID. PositionReset resets the scroll position for the new list.
        _DynamicScroll[0].SetCnt(SingleTon<TableMgr>.Instance.GetValidSkillCount(_HeroNum));
        _DynamicScroll[0].SetList();
        _DynamicScroll[0].PositionReset();

        _Tab[0].spriteName = "Tab002";
        _Tab[1].spriteName = "Tab001";

        _TabObj[0].SetActive(false);
        _TabObj[1].SetActive(true);
    }

    public void Click_Close()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        Close();
    }

    public void Click_Summon()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        // The && stops at the level check, so a hero at level 0 or more spends nothing. The summon
        // is paid in the same item that GetAwakenItem names for awakening.
        if (SingleTon<PlayerMgr>.Instance.GetHeroLv(_HeroNum) < 0 && SingleTon<PlayerMgr>.Instance.UseResource(SingleTon<TableMgr>.Instance.GetAwakenItem(_HeroNum), GetHeroSummonItem(_HeroNum)) == true)
        {
            // ShowInfo then redraws in the level 0 or more branch, and the list refresh updates
            // this hero's row.
            SingleTon<PlayerMgr>.Instance.AddHero(_HeroNum, 1, true);
            SingleTon<SummonEffectMgr>.Instance.Show(_HeroNum, false, false);

            ShowInfo();
            SingleTon<HeroListMgr>.Instance.Reflesh();
        }
    }

    public void Click_Awaken()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        // The max is checked as strictly as the button checks it. The
        // items are spent last, only after the other checks pass.
        if (SingleTon<PlayerMgr>.Instance.GetHeroLv(_HeroNum) >= 0 &&
            SingleTon<PlayerMgr>.Instance.GetHeroAwaken(_HeroNum) < SingleTon<TableMgr>.Instance.GetHeroMaxAwaken(_HeroNum) &&
            SingleTon<PlayerMgr>.Instance.UseResource(SingleTon<TableMgr>.Instance.GetAwakenItem(_HeroNum), GetHeroAwakenItem(_HeroNum)) == true)
        {
            // After the awaken is raised, the unit status is recomputed, the info is redrawn, and
            // the skill tab is opened so the skill lock states are visible. Tab_Skill plays the
            // click sound a second time.
            SingleTon<PlayerMgr>.Instance.AddHeroAwaken(_HeroNum);

            SingleTon<UnitMgr>.Instance.SetStatus(_HeroNum);

            ShowInfo();
            SingleTon<HeroListMgr>.Instance.Reflesh();

            Tab_Skill();

            // A new awaken below 5 plays the awaken effect. Reaching 5 or more plays the summon
            // effect with its last flag set.
            if (SingleTon<PlayerMgr>.Instance.GetHeroAwaken(_HeroNum) < 5)
            {
                SingleTon<HeroAwakeEffectMgr>.Instance.Show(_HeroNum);
            }
            else
            {
                SingleTon<SummonEffectMgr>.Instance.Show(_HeroNum, false, true);
            }
        }
    }

    public void Click_Upgrade()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        // The grade is compared with the table cap before UseResource, so a capped hero spends no
        // items.
        if (SingleTon<PlayerMgr>.Instance.GetHeroLv(_HeroNum) >= 0 &&
            SingleTon<PlayerMgr>.Instance.GetHeroGrade(_HeroNum) < SingleTon<TableMgr>.Instance.GetHeroMaxGrade(_HeroNum) &&
            SingleTon<PlayerMgr>.Instance.UseResource(SingleTon<TableMgr>.Instance.GetUpgradeItem(_HeroNum), GetHeroUpgradeItem(_HeroNum)) == true)
        {
            SingleTon<PlayerMgr>.Instance.AddHeroGrade(_HeroNum);

            SingleTon<UnitMgr>.Instance.SetStatus(_HeroNum);

            ShowInfo();
            SingleTon<HeroListMgr>.Instance.Reflesh();

            // The result popup receives the grade read after AddHeroGrade, which is the new grade.
            SingleTon<UpgradeResultMgr>.Instance.Show(SingleTon<PlayerMgr>.Instance.GetHeroGrade(_HeroNum));
        }
    }

    public void Click_Help()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        SingleTon<HeroInfoHelpMgr>.Instance.Show();
    }
}
