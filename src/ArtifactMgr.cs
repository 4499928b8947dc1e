/*
 * Runs a three-tab popup for upgrading the player's artifacts: enchant raises one artifact's level
 * by spending a resource, awaken consumes five same-grade artifacts to try to raise the first
 * one's awaken count, and compose consumes five same-grade artifacts to create one new artifact
 * whose grade may rise. Show opens the popup and SetScreen re-enters the current tab; each Tab_
 * method calls SelectTab, which rebuilds the filtered, sorted code list, then resizes the scroll
 * view and redraws its panel. The button sprite names double as gates: click handlers act only
 * when a button shows "Button_005". Awaken and compose results play through chained Invoke timers
 * while _Waiting is active.
 */
#region using System ;
using System.Collections.Generic ;
using System.Linq ;
#endregion
using UnityEngine ;

public class ArtifactMgr : ScrollPopup<ArtifactMgr>
{
    /// <summary>
    /// Orders artifact codes by grade, highest first, then by awaken count, highest first. It
    /// compares y against x rather than x against y, which is what makes both keys descending.
    /// Codes with equal grade and awaken compare as 0, so their relative order is left to
    /// List.Sort.
    /// </summary>
    public class ArtifactCompare : IComparer<int>
    {
        /// <summary>
        /// Holds only the result of the current comparison and carries nothing from one call to the
        /// next.
        /// </summary>
        int _Result ;

        public int Compare(int x, int y) {
            _Result = SingleTon<PlayerMgr>.Instance.GetArtifactGrade(y).CompareTo(SingleTon<PlayerMgr>.Instance.GetArtifactGrade(x)) ;
            if (_Result == 0)
            {
                _Result = SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(y).CompareTo(SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(x)) ;
            }
            return _Result ;
        }
    }

    /// <summary>
    /// Active while an awaken or compose animation is running. Click_Close refuses to close the
    /// popup while it is active.
    /// </summary>
    public GameObject _Waiting ;
    public UILabel[] _Label ;
    public UISprite[] _Tab ;
    public GameObject[] _Obj ;

    /// <summary>
    /// Index of the open tab: 0 is enchant, 1 is awaken and 2 is compose. It indexes _Tab and _Obj
    /// and picks the filter in GetList. It starts at 0, so the first Show opens the enchant tab.
    /// </summary>
    private int _Selected ;
    /// <summary>
    /// Artifact codes shown in the scroll list for the current tab, already filtered and sorted by
    /// GetList.
    /// </summary>
    List<int> _ArtifactIDX = new List<int>() ;

    /// <summary>
    /// Success chance in percent, from 0 to 100. The awaken and compose tabs share it: SetAwaken or
    /// SetCompose writes it, and the click handlers and Awaken or Compose read it. It is rewritten
    /// only when all five slots are valid, but the buttons are then in the "Button_006" state, so a
    /// stale value cannot be used.
    /// </summary>
    private float _Porbability ;

    public UISprite[] _SpriteEnchant ;
    public UILabel[] _LabelEnchant ;
    public UIButton[] _ButtonEnchant ;

    /// <summary>
    /// Code of the artifact shown in the enchant panel, or -1 when none is selected.
    /// </summary>
    private int _SelectEnchant ;

    public ArtifactSlot[] _AwakenArtifactSlot ;
    public UILabel[] _LabelAwaken ;
    public TweenPosition[] _TweenPositionAwaken ;
    public ParticleSystem[] _ParticleSystemAwaken ;
    public UIButton[] _ButtonAwaken ;

    /// <summary>
    /// Five awaken slots holding artifact codes, with -1 for an empty slot. Slot 0 is the artifact
    /// whose awaken count and type carry over to the result. Slots 1 to 4 are materials that must
    /// share its grade.
    /// </summary>
    private int[] _AwakenArray = new int[5] ;
    private bool _AwakenResult ;
    private int _AwakenType ;
    private int _AwakenAwaken ;

    public ArtifactSlot[] _ComposeArtifactSlot ;
    public UILabel[] _LabelCompose ;
    public TweenPosition[] _TweenPositionCompose ;
    public ParticleSystem[] _ParticleSystemCompose ;
    public UIButton[] _ButtonCompose ;

    /// <summary>
    /// Five compose slots holding codes, with -1 for an empty slot. Slot 0 sets the grade that the
    /// other slots must match.
    /// </summary>
    private int[] _ComposeArray = new int[5] ;
    private bool _ComposeResult ;
    private int _ComposeType ;

    public void Show (){
        Open() ;
        SetScreen() ;
    }

    void SetScreen() {
        // Tab titles are relocalised on each Show, before the current tab's content is rebuilt.
        _Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], 69) ;
        _Label[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], 576) ;
        _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], 1790) ;
        _Label[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[3], 1791) ;

        // Re-enters whichever tab was open last time, so reopening the popup keeps the player's
        // tab.
        switch (_Selected)
        {
            case 0 :
                Tab_Enchant() ;
                break ;
            case 1 :
                Tab_Awaken() ;
                break ;
            case 2 :
                Tab_Compose() ;
                break ;
        }
    }

    public void Click_Close (){
        if (_Waiting.activeSelf)
        {
            return ;
        }
        SingleTon<SystemMgr>.Instance._FX[0].Play() ;
        Close() ;
    }

    public int GetSelect (){
        return _Selected ;
    }

    /// <summary>
    /// The old tab is restyled and hidden before _Selected changes, because both steps index by the
    /// previous value. When _Num equals the current tab, the same tab is turned off and then on
    /// again. It ends by refiltering the list for the new tab.
    /// </summary>
    void SelectTab (int _Num){
        SingleTon<SystemMgr>.Instance._FX[0].Play() ;
        _Tab[_Selected].spriteName = "Tab002" ;
        _Obj[_Selected].SetActive(false) ;
        _Selected = _Num ;
        _Tab[_Selected].spriteName = "Tab001" ;
        _Obj[_Selected].SetActive(true) ;
        GetList();
    }

    /// <summary>
    /// Walks every owned artifact by position and keeps its code if it passes the tab's filter.
    /// Enchant keeps artifacts below their max enchant. Awaken and compose keep only unequipped
    /// artifacts that are exactly at max enchant. For example, an equipped artifact at +5/MAX 5
    /// appears in no tab's list.
    /// </summary>
    void GetList (){
        _ArtifactIDX.Clear() ;
        for (int i = 0; i < SingleTon<PlayerMgr>.Instance.GetArtifactCnt(); i++)
        {
            int _Code = SingleTon<PlayerMgr>.Instance.GetArtifactIDX(i) ;
            switch (_Selected)
            {
                case 0 :
                    if (SingleTon<PlayerMgr>.Instance.GetArtifactEnchant(_Code) < SingleTon<PlayerMgr>.Instance.GetArtifactMaxEnchant(_Code))
                    {
                        _ArtifactIDX.Add(_Code) ;
                    }
                    break ;
                case 1 :
                case 2 :
                    if (SingleTon<PlayerMgr>.Instance.GetArtifactEquip(_Code) == 0 && SingleTon<PlayerMgr>.Instance.GetArtifactEnchant(_Code) == SingleTon<PlayerMgr>.Instance.GetArtifactMaxEnchant(_Code))
                    {
                        _ArtifactIDX.Add(_Code) ;
                    }
                    break ;
            }
        }
        _ArtifactIDX.Sort(new ArtifactCompare()) ;
    }

    /// <summary>
    /// Sizes the scroll view to the filtered count, repopulates it and moves it back to the start.
    /// It does not refilter, so GetList must have run first whenever list membership may have
    /// changed.
    /// </summary>
    void SetList (){
        _DynamicScroll[0].SetCnt(_ArtifactIDX.Count) ;
        _DynamicScroll[0].SetList();
        _DynamicScroll[0].PositionReset();
    }

    /// <summary>
    /// Maps a scroll position to an artifact code. Positions outside the filtered list throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    public int GetArtifactIDX (int _Num){
        return _ArtifactIDX[_Num] ;
    }
    
    public void Tab_Enchant() {
        SelectTab(0) ;
        SetList() ;
        SelectEnchant(-1);
    }

    /// <summary>
    /// A negative argument resets the panel to its empty state with both buttons off. Otherwise the
    /// panel shows the artifact's awaken stars, icon, frame colour, enchant level, next-level price
    /// and price to max, and sets each button by whether the player can afford that price.
    /// </summary>
    public void SelectEnchant(int _A_IDX)
    {
        _SelectEnchant = _A_IDX ;
        if (_SelectEnchant < 0)
        {
            // Sprites 0 to 4 are the five awaken markers. Sprites 5 to 8 are the icon, the frame
            // and the two price icons.
            for (int i = 0; i < 5; i++)
            {
                _SpriteEnchant[i].gameObject.SetActive(false) ;
            }
            _SpriteEnchant[5].spriteName = "Empty" ;
            _SpriteEnchant[6].color = SingleTon<SystemMgr>.Instance.GetItemFrameColor(-1) ;
            _SpriteEnchant[7].spriteName = "Empty" ;
            _SpriteEnchant[8].spriteName = "Empty" ;
            _LabelEnchant[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelEnchant[0], 119) ;
            _LabelEnchant[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelEnchant[1], 120) ;
            _LabelEnchant[2].text = string.Empty ;
            _LabelEnchant[3].text = string.Empty ;
            _LabelEnchant[5].text = string.Empty ;
            _LabelEnchant[7].text = string.Empty ;
            _ButtonEnchant[0].normalSprite ="Button_006" ;
            _ButtonEnchant[1].normalSprite ="Button_006" ;
        }
        else
        {
            int _ArtifactType = SingleTon<PlayerMgr>.Instance.GetArtifactType(_SelectEnchant) ;
            int _ArtifactGrade = SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_SelectEnchant) ;
            int _ArtifactEnchant = SingleTon<PlayerMgr>.Instance.GetArtifactEnchant(_SelectEnchant) ;
            int _ArtifactMaxEnchant = SingleTon<PlayerMgr>.Instance.GetArtifactMaxEnchant(_SelectEnchant) ;
            int _ArtifactAwaken = SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(_SelectEnchant) ;

            int _PriceType = SingleTon<TableMgr>.Instance.GetArtifactPriceType(_ArtifactType) ;
            // Price of the next single level is base + add × current enchant. For example, with a
            // base of 100, an add of 10 and enchant 2, the price is 120.
            int _Price = SingleTon<TableMgr>.Instance.GetArtifactPriceValue(_ArtifactType) + SingleTon<TableMgr>.Instance.GetArtifactAddPriceValue(_ArtifactType) * _ArtifactEnchant ;
            // Total price to reach max is the arithmetic series sum of the level prices from 0 to
            // max-1, minus the sum from 0 to enchant-1. With a base of 100, an add of 10, max 5
            // and enchant 2, this gives (240/2)·5 − (210/2)·2 = 600 − 210 = 390, which equals
            // 120+130+140. At enchant 0 the subtracted term is multiplied by 0, so the whole
            // series is charged.
            int _Price2 = (2 * SingleTon<TableMgr>.Instance.GetArtifactPriceValue(_ArtifactType) + (_ArtifactMaxEnchant-1) * SingleTon<TableMgr>.Instance.GetArtifactAddPriceValue(_ArtifactType)) / 2 * _ArtifactMaxEnchant - (2 * SingleTon<TableMgr>.Instance.GetArtifactPriceValue(_ArtifactType) + (_ArtifactEnchant - 1) * SingleTon<TableMgr>.Instance.GetArtifactAddPriceValue(_ArtifactType)) / 2 * _ArtifactEnchant ;

            for (int i = 0; i < 5; i++)
            {
                // Shows one marker per awaken level. For example, awaken 3 lights markers 0, 1 and
                // 2 and hides markers 3 and 4.
                if (i < _ArtifactAwaken)
                {
                    _SpriteEnchant[i].gameObject.SetActive(true) ;
                }
                else
                {
                    _SpriteEnchant[i].gameObject.SetActive(false) ;
                }
            }
            _SpriteEnchant[5].spriteName = string.Format("Artifact{0}", _ArtifactType) ;
            _SpriteEnchant[6].color = SingleTon<SystemMgr>.Instance.GetItemFrameColor(_ArtifactGrade) ;
            // A price type not listed here leaves the two price icons as they were.
            switch (_PriceType)
            {
                case CommonResourceType.NEW_DIA :
                case CommonResourceType.DIA :
                    _SpriteEnchant[7].spriteName = "UI_Diamond" ;
                    _SpriteEnchant[8].spriteName = "UI_Diamond" ;
                    break ;
                case CommonResourceType.NEW_GOLD :
                    _SpriteEnchant[7].spriteName = "UI_Gold" ;
                    _SpriteEnchant[8].spriteName = "UI_Gold" ;
                    break ;
                case CommonResourceType.SS :
                    _SpriteEnchant[7].spriteName = "UI_ReincarnationStone" ;
                    _SpriteEnchant[8].spriteName = "UI_ReincarnationStone" ;
                    break ;
            }
            _LabelEnchant[0].text = string.Format("{0} {1}", SingleTon<TableMgr>.Instance.GetLanguage(_LabelEnchant[0], 119), SingleTon<PlayerMgr>.Instance.GetArtifactName(_LabelEnchant[0], _SelectEnchant)) ;
            _LabelEnchant[1].text = string.Format("{0}\n\n{1}", SingleTon<TableMgr>.Instance.GetLanguage(_LabelEnchant[1], 120), SingleTon<PlayerMgr>.Instance.GetArtifactDescription(_LabelEnchant[1], _SelectEnchant)) ;
            _LabelEnchant[2].text = string.Format("+{0}", _ArtifactEnchant) ;
            _LabelEnchant[3].text = string.Format("+{0} (MAX {1})", _ArtifactEnchant, _ArtifactMaxEnchant) ;
            // At max enchant, both price labels show the same localised text instead of a number,
            // and both buttons are set off.
            if (_ArtifactEnchant < _ArtifactMaxEnchant)
            {
                _LabelEnchant[5].text = string.Format("{0}", _Price) ;
                _LabelEnchant[7].text = string.Format("{0}", _Price2) ;
                if (SingleTon<PlayerMgr>.Instance.GetResource(_PriceType) >= _Price)
                {
                    _ButtonEnchant[0].normalSprite ="Button_005" ;
                }
                else
                {
                    _ButtonEnchant[0].normalSprite ="Button_006" ;
                }
                if (SingleTon<PlayerMgr>.Instance.GetResource(_PriceType) >= _Price2)
                {
                    _ButtonEnchant[1].normalSprite ="Button_005" ;
                }
                else
                {
                    _ButtonEnchant[1].normalSprite ="Button_006" ;
                }
            }
            else
            {
                _LabelEnchant[5].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelEnchant[5], 8) ;
                _LabelEnchant[7].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelEnchant[7], 8) ;
                _ButtonEnchant[0].normalSprite ="Button_006" ;
                _ButtonEnchant[1].normalSprite ="Button_006" ;
            }
        }
        // These two captions are set in both branches, so they are filled even when the panel is
        // empty.
        _LabelEnchant[4].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelEnchant[4], 576) ;
        _LabelEnchant[6].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelEnchant[6], 1832) ;
    }

    /// <summary>
    /// Acts only if SelectEnchant enabled the button. The price is recomputed from current data
    /// rather than read from the label, and the level is added only when UseResource reports
    /// success.
    /// </summary>
    public void Click_Enchant()
    {
        if (_ButtonEnchant[0].normalSprite == "Button_005")
        {
            int _ArtifactType = SingleTon<PlayerMgr>.Instance.GetArtifactType(_SelectEnchant) ;
            int _ArtifactEnchant = SingleTon<PlayerMgr>.Instance.GetArtifactEnchant(_SelectEnchant) ;
            int _ArtifactMaxEnchant = SingleTon<PlayerMgr>.Instance.GetArtifactMaxEnchant(_SelectEnchant) ;
            int _PriceType = SingleTon<TableMgr>.Instance.GetArtifactPriceType(_ArtifactType) ;
            int _Price = SingleTon<TableMgr>.Instance.GetArtifactPriceValue(_ArtifactType) + SingleTon<TableMgr>.Instance.GetArtifactAddPriceValue(_ArtifactType) * _ArtifactEnchant ;
            if (SingleTon<PlayerMgr>.Instance.UseResource(_PriceType, _Price))
            {
                SingleTon<PlayerMgr>.Instance.AddArtifactEnchant(_SelectEnchant, 1) ;
                // Below max, the artifact stays in the enchant filter, so the existing list is
                // redrawn and the panel refreshed in place. On reaching max it must leave the
                // list, so Tab_Enchant refilters and clears the selection.
                if (_ArtifactEnchant + 1 < _ArtifactMaxEnchant)
                {
                    SetList() ;
                    SelectEnchant(_SelectEnchant) ;
                }
                else
                {
                    Tab_Enchant() ;
                }
            }
        }
    }

    /// <summary>
    /// Pays the series total computed the same way as _Price2 in SelectEnchant, then adds every
    /// remaining level at once. For example, at +2/MAX 5 it adds 3 levels. Afterward the artifact
    /// is at max and Tab_Enchant removes it from the list.
    /// </summary>
    public void Click_EnchantMax()
    {
        if (_ButtonEnchant[1].normalSprite == "Button_005")
        {
            int _ArtifactType = SingleTon<PlayerMgr>.Instance.GetArtifactType(_SelectEnchant) ;
            int _ArtifactEnchant = SingleTon<PlayerMgr>.Instance.GetArtifactEnchant(_SelectEnchant) ;
            int _ArtifactMaxEnchant = SingleTon<PlayerMgr>.Instance.GetArtifactMaxEnchant(_SelectEnchant) ;
            int _PriceType = SingleTon<TableMgr>.Instance.GetArtifactPriceType(_ArtifactType) ;
            int _Price = (2 * SingleTon<TableMgr>.Instance.GetArtifactPriceValue(_ArtifactType) + (_ArtifactMaxEnchant-1) * SingleTon<TableMgr>.Instance.GetArtifactAddPriceValue(_ArtifactType)) / 2 * _ArtifactMaxEnchant - (2 * SingleTon<TableMgr>.Instance.GetArtifactPriceValue(_ArtifactType) + (_ArtifactEnchant - 1) * SingleTon<TableMgr>.Instance.GetArtifactAddPriceValue(_ArtifactType)) / 2 * _ArtifactEnchant ;
            if (SingleTon<PlayerMgr>.Instance.UseResource(_PriceType, _Price))
            {
                SingleTon<PlayerMgr>.Instance.AddArtifactEnchant(_SelectEnchant, _ArtifactMaxEnchant - _ArtifactEnchant) ;
                Tab_Enchant() ;
            }
        }
    }

    /// <summary>
    /// Opening the awaken tab always empties all five slots.
    /// </summary>
    public void Tab_Awaken (){
        SelectTab(1) ;
        for (int i = 0; i < _AwakenArray.Length; i++)
        {
            _AwakenArray[i] = -1 ;
        }
        SetList() ;
        SetAwaken() ;
    }

    /// <summary>
    /// Returns the code in slot 0, or -1 when that slot is empty.
    /// </summary>
    public int GetAwakenArray (){
        return _AwakenArray[0] ;
    }

    /// <summary>
    /// Returns the slot that holds the given code, or -1 if no slot holds it.
    /// </summary>
    public int CheckAwakenList (int _ArtifactNum){
        for (int i = 0; i < _AwakenArray.Length; i++)
        {
            if (_AwakenArray[i] == _ArtifactNum)
            {
                return i ;
            }
        }
        return -1 ;
    }

    /// <summary>
    /// Once slot 0 is filled, an artifact of a different grade is refused with a one-button message
    /// and the slots stay unchanged. Otherwise the code goes into the first empty slot. If all five
    /// slots are full, nothing happens and nothing is redrawn.
    /// </summary>
    public void SelectAwaken (int _ArtifactNum){
        if (_AwakenArray[0] >= 0)
        {
            if (SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_AwakenArray[0]) != SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_ArtifactNum))
            {
                SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 1847) ;
                return ;
            }
        }
        // Filling the first empty slot also fills holes. For example, after slot 2 is cleared from
        // a full set, the next pick goes into slot 2 and not slot 4.
        for (int i = 0; i < _AwakenArray.Length; i++)
        {
            if (_AwakenArray[i] == -1)
            {
                _AwakenArray[i] = _ArtifactNum ;
                SetList() ;
                SetAwaken() ;
                break ;
            }
        }
    }

    /// <summary>
    /// Draws each slot, with its tween object visible and particle playing when filled, and hidden
    /// and stopped when empty. It then decides whether awaken is possible and at what chance.
    /// </summary>
    void SetAwaken(){
        _LabelAwaken[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelAwaken[0], 1835) ;
        _LabelAwaken[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelAwaken[1], 1790) ;
        for (int i = 0; i < _AwakenArray.Length; i++)
        {
            if (_AwakenArray[i] >= 0)
            {
                _AwakenArtifactSlot[i].SetArtifact(_AwakenArray[i]) ;
                _TweenPositionAwaken[i].gameObject.SetActive(true) ;
                _ParticleSystemAwaken[i].Play() ;
            }
            else
            {
                _AwakenArtifactSlot[i].SetArtifact(-1) ;
                _TweenPositionAwaken[i].gameObject.SetActive(false) ;
                _ParticleSystemAwaken[i].Stop() ;
            }
        }
        // Awaken is possible only when all five slots are filled, the base artifact's awaken is
        // below 5, and every slot has the same grade as slot 0.
        if (_AwakenArray[0] >= 0 && _AwakenArray[1] >= 0 && _AwakenArray[2] >= 0 && _AwakenArray[3] >= 0 && _AwakenArray[4] >= 0 && SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(_AwakenArray[0]) < 5 && SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_AwakenArray[0]) == SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_AwakenArray[1]) && SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_AwakenArray[0]) == SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_AwakenArray[2]) && SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_AwakenArray[0]) == SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_AwakenArray[3]) && SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_AwakenArray[0]) == SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_AwakenArray[4]))
        {
            // Chance is the table value for the base's grade and awaken, plus 0.5 for each awaken
            // level among the four materials, clamped to 0 to 100. For example, a table value of
            // 40 with materials at 1, 0, 2 and 1 gives 40 + 4 × 0.5 = 42%.
            _Porbability = SingleTon<TableMgr>.Instance.GetAwaken_Porbability(SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_AwakenArray[0]), SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(_AwakenArray[0])) ;
            int _Awaken = SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(_AwakenArray[1]) ;
            _Awaken += SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(_AwakenArray[2]) ;
            _Awaken += SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(_AwakenArray[3]) ;
            _Awaken += SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(_AwakenArray[4]) ;
            _Porbability = Mathf.Clamp(_Porbability + _Awaken * 0.5f, 0f, 100f) ;
            _LabelAwaken[2].text = string.Format("{0} {1}%", SingleTon<TableMgr>.Instance.GetLanguage(_LabelAwaken[2], 1836), _Porbability) ;
            // Both buttons share one state, so the scroll and plain awaken options are enabled or
            // disabled together.
            _ButtonAwaken[0].normalSprite ="Button_005" ;
            _ButtonAwaken[1].normalSprite ="Button_005" ;
        }
        else
        {
            _LabelAwaken[2].text = string.Format("{0} {1}%", SingleTon<TableMgr>.Instance.GetLanguage(_LabelAwaken[2], 1836), 0) ;
            _ButtonAwaken[0].normalSprite ="Button_006" ;
            _ButtonAwaken[1].normalSprite ="Button_006" ;
        }
    }

    /// <summary>
    /// Clears the clicked slot. Clearing slot 0 also clears slots 1 to 4, because their grade check
    /// depended on slot 0's artifact.
    /// </summary>
    public void Click_AwakenSlot (int _Slot){
        _AwakenArray[_Slot] = -1 ;
        if (_Slot == 0)
        {
            _AwakenArray[1] = -1 ;
            _AwakenArray[2] = -1 ;
            _AwakenArray[3] = -1 ;
            _AwakenArray[4] = -1 ;
        }
        SetList() ;
        SetAwaken() ;
    }

    /// <summary>
    /// The confirmation text shows the chance plus 10 unclamped. The clamp to 100 is applied only
    /// in ScrollAwaken.
    /// </summary>
    public void Click_AwakenScroll() {
        if (_ButtonAwaken[0].normalSprite == "Button_005")
        {
            SingleTon<TwoButtonMgr>.Instance.Show(ScrollAwaken, null, 2, 3, 772, string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, 1833), _Porbability+10f)) ;
        }
    }

    public void Click_Awaken (){
        if (_ButtonAwaken[1].normalSprite == "Button_005")
        {
            SingleTon<TwoButtonMgr>.Instance.Show(Awaken, null, 2, 3, 772, string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, 1792), _Porbability)) ;
        }
    }

    /// <summary>
    /// Proceeds only if UseResource(10, 1) succeeds. It then adds 10 points to the chance, clamped
    /// at 100, before running the same awaken as the plain button.
    /// </summary>
    void ScrollAwaken(){
        if (SingleTon<PlayerMgr>.Instance.UseResource(10, 1))
        {
            _Porbability = Mathf.Clamp(_Porbability + 10f, 0f, 100f) ;
            Awaken() ;
        }
    }

    /// <summary>
    /// The base artifact's type and awaken are read first, because all five slot artifacts,
    /// including the base, are removed next. Removal runs from slot 4 down to slot 0.
    /// </summary>
    void Awaken (){
        _Waiting.SetActive(true) ;
        AwakenMoveStart() ;

        _AwakenType = SingleTon<PlayerMgr>.Instance.GetArtifactType(_AwakenArray[0]) ;
        _AwakenAwaken = SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(_AwakenArray[0]) ;
        SingleTon<PlayerMgr>.Instance.RemoveArtifact(_AwakenArray[4]) ;
        SingleTon<PlayerMgr>.Instance.RemoveArtifact(_AwakenArray[3]) ;
        SingleTon<PlayerMgr>.Instance.RemoveArtifact(_AwakenArray[2]) ;
        SingleTon<PlayerMgr>.Instance.RemoveArtifact(_AwakenArray[1]) ;
        SingleTon<PlayerMgr>.Instance.RemoveArtifact(_AwakenArray[0]) ;
        // Random.Range with int arguments returns 0 to 99, so the roll succeeds on values below
        // the chance. At 42% the values 0 to 41 succeed, 42 out of 100. At 42.5% the values 0 to
        // 42 succeed.
        _AwakenResult = Random.Range(0, 100) < _Porbability ;

        if (_AwakenResult)
        {
            _AwakenAwaken++;
        }

        // One new artifact of the base's type is created whether the roll succeeds or fails. It
        // has the base's awaken count, plus one only on success.
        SingleTon<PlayerMgr>.Instance.AddArtifact(_AwakenType, 1, _AwakenAwaken) ;
    }

    /// <summary>
    /// Starts every slot tween forward, then schedules AwakenMoveEnd 0.5 s later. Calling
    /// CancelInvoke first prevents a second pending call from being queued.
    /// </summary>
    void AwakenMoveStart() {
        for (int i = 0; i < _TweenPositionAwaken.Length; i++)
        {
            _TweenPositionAwaken[i].PlayForward() ;
        }

        CancelInvoke("AwakenMoveEnd") ;
        Invoke("AwakenMoveEnd", 0.5f) ;
    }

    /// <summary>
    /// Resets and hides the slot tweens, then plays particle 5, the extra effect after the five
    /// slot particles, for 3 s before AwakenEffectEnd.
    /// </summary>
    void AwakenMoveEnd (){
        for (int i = 0; i < _TweenPositionAwaken.Length; i++)
        {
            _TweenPositionAwaken[i].enabled = false ;
            _TweenPositionAwaken[i].ResetToBeginning() ;
            _TweenPositionAwaken[i].gameObject.SetActive(false) ;
        }
        _ParticleSystemAwaken[5].gameObject.SetActive(true);
        _ParticleSystemAwaken[5].Play();

        CancelInvoke("AwakenEffectEnd") ;
        Invoke("AwakenEffectEnd", 3f) ;
    }

    /// <summary>
    /// Ends the sequence about 3.5 s after Awaken started. It clears _Waiting so the popup can
    /// close again, then runs Tab_Awaken to refilter the list and empty the slots before showing
    /// the result.
    /// </summary>
    void AwakenEffectEnd() {
        _ParticleSystemAwaken[5].gameObject.SetActive(false);
        _ParticleSystemAwaken[5].Stop();
        _Waiting.SetActive(false) ;
        Tab_Awaken() ;
        if (_AwakenResult)
        {
            SingleTon<ArtifactResultMgr>.Instance.Show("AwakenSuccess", _AwakenType, _AwakenAwaken) ;
        }
        else
        {
            SingleTon<ArtifactResultMgr>.Instance.Show("AwakenFailed", _AwakenType, _AwakenAwaken) ;
        }
    }

    /// <summary>
    /// Opening the compose tab always empties all five slots.
    /// </summary>
    public void Tab_Compose (){
        SelectTab(2) ;
        for (int i = 0; i < _ComposeArray.Length; i++)
        {
            _ComposeArray[i] = -1 ;
        }
        SetList() ;
        SetCompose() ;
    }

    /// <summary>
    /// Returns the slot that holds the given code, or -1 if no slot holds it.
    /// </summary>
    public int CheckComposeList (int _ArtifactNum){
        for (int i = 0; i < _ComposeArray.Length; i++)
        {
            if (_ComposeArray[i] == _ArtifactNum)
            {
                return i ;
            }
        }
        return -1 ;
    }

    /// <summary>
    /// Uses the same grade gate and first-empty-slot fill as SelectAwaken. If all five slots are
    /// full, nothing happens.
    /// </summary>
    public void SelectCompose (int _ArtifactNum){
        if (_ComposeArray[0] >= 0)
        {
            if (SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_ComposeArray[0]) != SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_ArtifactNum))
            {
                SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 1847) ;
                return ;
            }
        }
        for (int i = 0; i < _ComposeArray.Length; i++)
        {
            if (_ComposeArray[i] == -1)
            {
                _ComposeArray[i] = _ArtifactNum ;
                SetList() ;
                SetCompose() ;
                break ;
            }
        }
    }

    /// <summary>
    /// Unlike awaken, there is no awaken-count limit here. The bonus counts all five artifacts'
    /// awaken levels, including slot 0.
    /// </summary>
    void SetCompose() {
        _LabelCompose[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelCompose[0], 1835) ;
        _LabelCompose[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_LabelCompose[1], 1791) ;
        for (int i = 0; i < _ComposeArray.Length; i++)
        {
            if (_ComposeArray[i] >= 0)
            {
                _ComposeArtifactSlot[i].SetArtifact(_ComposeArray[i]) ;
                _TweenPositionCompose[i].gameObject.SetActive(true) ;
                _ParticleSystemCompose[i].Play() ;
            }
            else
            {
                _ComposeArtifactSlot[i].SetArtifact(-1) ;
                _TweenPositionCompose[i].gameObject.SetActive(false) ;
                _ParticleSystemCompose[i].Stop() ;
            }
        }
        if (_ComposeArray[0] >= 0 && _ComposeArray[1] >= 0 && _ComposeArray[2] >= 0 && _ComposeArray[3] >= 0 && _ComposeArray[4] >= 0 && SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_ComposeArray[0]) == SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_ComposeArray[1]) && SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_ComposeArray[0]) == SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_ComposeArray[2]) && SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_ComposeArray[0]) == SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_ComposeArray[3]) && SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_ComposeArray[0]) == SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_ComposeArray[4]))
        {
            // The base chance comes from a grade-only table. For example, a table value of 30 with
            // total awaken 6 gives 30 + 3 = 33%.
            _Porbability = SingleTon<TableMgr>.Instance.GetGrade_Porbability(SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_ComposeArray[0])) ;
            int _Awaken = SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(_ComposeArray[0]) ;
            _Awaken += SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(_ComposeArray[1]) ;
            _Awaken += SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(_ComposeArray[2]) ;
            _Awaken += SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(_ComposeArray[3]) ;
            _Awaken += SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(_ComposeArray[4]) ;
            // A table chance of 0 gets no awaken bonus, so the chance stays at exactly 0.
            if (_Porbability != 0)
            {
                _Porbability = Mathf.Clamp(_Porbability + _Awaken * 0.5f, 0f, 100f) ;
            }
            _LabelCompose[2].text = string.Format("{0} {1}%", SingleTon<TableMgr>.Instance.GetLanguage(_LabelCompose[2], 1836), _Porbability) ;
            // At 0% the scroll button is off, while the plain compose button still works. The roll
            // in Compose then always fails, because no value from 0 to 99 is below 0.
            if (_Porbability != 0)
            {
                _ButtonCompose[0].normalSprite ="Button_005" ;
            }
            else
            {
                _ButtonCompose[0].normalSprite ="Button_006" ;
            }
            _ButtonCompose[1].normalSprite ="Button_005" ;
        }
        else
        {
            _LabelCompose[2].text = string.Format("{0} {1}%", SingleTon<TableMgr>.Instance.GetLanguage(_LabelCompose[2], 1836), 0) ;
            _ButtonCompose[0].normalSprite ="Button_006" ;
            _ButtonCompose[1].normalSprite ="Button_006" ;
        }
    }

    /// <summary>
    /// Clears the clicked slot. Clearing slot 0 also clears the rest, because their grade match was
    /// checked against it.
    /// </summary>
    public void Click_ComposeSlot (int _Slot){
        _ComposeArray[_Slot] = -1 ;
        if (_Slot == 0)
        {
            _ComposeArray[1] = -1 ;
            _ComposeArray[2] = -1 ;
            _ComposeArray[3] = -1 ;
            _ComposeArray[4] = -1 ;
        }
        SetList() ;
        SetCompose() ;
    }

    public void Click_ComposeScroll() {
        if (_ButtonCompose[0].normalSprite == "Button_005")
        {
            SingleTon<TwoButtonMgr>.Instance.Show(ScrollCompose, null, 2, 3, 772, string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, 1834), _Porbability+10f)) ;
        }
    }

    /// <summary>
    /// Shows a different confirmation message when the chance is 0, without a percentage, but
    /// confirming still runs Compose.
    /// </summary>
    public void Click_Compose() {
        if (_ButtonCompose[1].normalSprite == "Button_005")
        {
            if (_Porbability != 0)
            {
                SingleTon<TwoButtonMgr>.Instance.Show(Compose, null, 2, 3, 772, string.Format(SingleTon<TableMgr>.Instance.GetLanguage(null, 1793), _Porbability)) ;
            }
            else
            {
                SingleTon<TwoButtonMgr>.Instance.Show(Compose, null, 2, 3, 772, SingleTon<TableMgr>.Instance.GetLanguage(null, 1846)) ;
            }
        }
    }

    /// <summary>
    /// Proceeds only if UseResource(10, 1) succeeds. It then adds 10 points to the chance, clamped
    /// at 100, and runs Compose.
    /// </summary>
    void ScrollCompose (){
        if (SingleTon<PlayerMgr>.Instance.UseResource(10, 1))
        {
            _Porbability = Mathf.Clamp(_Porbability + 10f, 0f, 100f) ;
            Compose() ;
        }
    }

    /// <summary>
    /// Reads the slot 0 grade, removes all five artifacts from slot 4 down to slot 0, and rolls
    /// against the chance. Success raises the grade by one, clamped to 0 to 4, so grade 4 stays at
    /// 4.
    /// </summary>
    void Compose (){
        _ComposeType = SingleTon<PlayerMgr>.Instance.GetArtifactType(_ComposeArray[0]) ;
        int _NowGrade = SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_ComposeArray[0]) ;

        SingleTon<PlayerMgr>.Instance.RemoveArtifact(_ComposeArray[4]) ;
        SingleTon<PlayerMgr>.Instance.RemoveArtifact(_ComposeArray[3]) ;
        SingleTon<PlayerMgr>.Instance.RemoveArtifact(_ComposeArray[2]) ;
        SingleTon<PlayerMgr>.Instance.RemoveArtifact(_ComposeArray[1]) ;
        SingleTon<PlayerMgr>.Instance.RemoveArtifact(_ComposeArray[0]) ;
        _ComposeResult = Random.Range(0, 100) < _Porbability ;

        if (_ComposeResult)
        {
            _NowGrade = Mathf.Clamp(_NowGrade+1, 0, 4) ;
        }

        // The result artifact comes from the result-ID table for the final grade. A failed roll
        // therefore still yields one artifact, chosen for the original grade, and every result
        // starts at awaken 0.
        _ComposeType = SingleTon<TableMgr>.Instance.GetUpgrade_ResultID(_NowGrade) ;
        SingleTon<PlayerMgr>.Instance.AddArtifact(_ComposeType, 1, 0) ;

        // Only success plays the animation and sets _Waiting. Failure finishes immediately through
        // ComposeEffectEnd.
        if (_ComposeResult)
        {
            _Waiting.SetActive(true) ;
            ComposeMoveStart() ;
        }
        else
        {
            ComposeEffectEnd() ;
        }
    }

    /// <summary>
    /// Starts every compose tween forward, then schedules ComposeMoveEnd 0.5 s later. Calling
    /// CancelInvoke first prevents a second pending call from being queued.
    /// </summary>
    void ComposeMoveStart() {
        for (int i = 0; i < _TweenPositionCompose.Length; i++)
        {
            _TweenPositionCompose[i].PlayForward() ;
        }

        CancelInvoke("ComposeMoveEnd") ;
        Invoke("ComposeMoveEnd", 0.5f) ;
    }

    /// <summary>
    /// Resets and hides the slot tweens, then plays particle 5 for 3 s before ComposeEffectEnd.
    /// </summary>
    void ComposeMoveEnd (){
        for (int i = 0; i < _TweenPositionCompose.Length; i++)
        {
            _TweenPositionCompose[i].enabled = false ;
            _TweenPositionCompose[i].ResetToBeginning() ;
            _TweenPositionCompose[i].gameObject.SetActive(false) ;
        }
        _ParticleSystemCompose[5].gameObject.SetActive(true);
        _ParticleSystemCompose[5].Play();

        CancelInvoke("ComposeEffectEnd") ;
        Invoke("ComposeEffectEnd", 3f) ;
    }

    /// <summary>
    /// Serves as the end of both the animated success path and the immediate failure path.
    /// Tab_Compose refilters and empties the slots, then the result popup shows the new type with
    /// the awaken value that the table lists for that type.
    /// </summary>
    void ComposeEffectEnd() {
        _ParticleSystemCompose[5].gameObject.SetActive(false);
        _ParticleSystemCompose[5].Stop();
        _Waiting.SetActive(false) ;
        Tab_Compose() ;
        if (_ComposeResult)
        {
            SingleTon<ArtifactResultMgr>.Instance.Show("ComposeSuccess", _ComposeType, SingleTon<TableMgr>.Instance.GetArtifactAwaken(_ComposeType)) ;
        }
        else
        {
            SingleTon<ArtifactResultMgr>.Instance.Show("ComposeFailed", _ComposeType, SingleTon<TableMgr>.Instance.GetArtifactAwaken(_ComposeType)) ;
        }
    }
}
