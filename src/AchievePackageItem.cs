/*
 * Shows one reward row of an achievement package and pays out its rewards. SetScreen reads the
 * goal, description and up to _ItemSprite.Length reward slots from TableMgr, using the package id
 * held by AchievePackageMgr and the row index _Num. Update keeps the button in step with
 * PlayerMgr's claimed flag and progress. The button's sprite name also serves as the claimable
 * state: Click_Reward grants rewards only while the sprite is Button_005. For a click to work,
 * Update must have run after SetScreen.
 */
using UnityEngine;

public class AchievePackageItem : DynamicScrollItem
{
	public UILabel[]        _Label;
    public UISprite[]       _ItemSprite;
    public UISprite[]       _ArtifactSprite;
	public UITexture[]		_HeroTexture;
    public UIButton         _Button;

    /// <summary>
    /// Table index of this package entry, used as the key for PlayerMgr's claimed flag.
    /// </summary>
    private int             _IDX            = 0;
    /// <summary>
    /// Progress key, read through GetAchievementValue(2, _Type).
    /// </summary>
    private int	            _Type           = 0;
    /// <summary>
    /// Goal value: progress at or above it makes the row claimable, and it also fills the {0} of
    /// the description.
    /// </summary>
    private int             _Value          = 0;


    /// <summary>
    /// Rebuilds the button from current player data on every call, so a claim or a progress change
    /// appears without calling SetScreen again.
    /// </summary>
    private void Update()
    {
        // A value below 1 means the entry has not been claimed yet; Click_Reward sets it to 1.
        int _i_Check    = SingleTon<PlayerMgr>.Instance.GetAchievement_Package(_IDX);

        if (_i_Check < 1)
        {
            int _i_Achieve  = SingleTon<PlayerMgr>.Instance.GetAchievementValue(2, _Type);
            // Claimable once progress reaches the goal value.
            if (_i_Achieve >= _Value)
            {
                // Button_005 is the only sprite Click_Reward accepts. Example: with _Value 100,
                // progress 99 gives Button_006 and progress 100 gives Button_005; both show text
                // 234.
                _Button.normalSprite = "Button_005";

                _Label[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[3], new int[]{ 234 });
            }
            else
            {
                _Button.normalSprite = "Button_006";

                _Label[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[3], new int[]{ 234 });
            }
        }
        else
        {
            // Already claimed: the row shows Button_006 with text 235, whatever the progress.
            _Button.normalSprite = "Button_006";

            _Label[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[3], new int[]{ 235 });
        }
    }

    /// <summary>
    /// The package id comes from AchievePackageMgr, so the popup must set it before the scroll
    /// lists its rows, as AchievePackageMgr.SetScreen does.
    /// </summary>
    public override void SetScreen()
    {
        _IDX                = SingleTon<TableMgr>.Instance.GetAchievement_PackageIDX(SingleTon<AchievePackageMgr>.Instance.GetPackageID(), _Num);
        _Type               = SingleTon<TableMgr>.Instance.GetAchievement_PackageType(SingleTon<AchievePackageMgr>.Instance.GetPackageID(), _Num);
        _Value              = SingleTon<TableMgr>.Instance.GetAchievement_PackageValue(SingleTon<AchievePackageMgr>.Instance.GetPackageID(), _Num);

        // The description is a format string whose {0} receives the goal value.
        _Label[0].text      = string.Format(SingleTon<TableMgr>.Instance.GetAchievement_PackageDescription(_Label[0], SingleTon<AchievePackageMgr>.Instance.GetPackageID(), _Num), _Value);


        // Each slot i writes its count to _Label[i + 1], so _Label needs more entries than
        // _ItemSprite.
        for (int _i=0; _i < _ItemSprite.Length; _i++)
        {
            int _i_Type     = SingleTon<TableMgr>.Instance.GetAchievement_PackageProductType(SingleTon<AchievePackageMgr>.Instance.GetPackageID(), _Num, _i);
            int _i_ID       = SingleTon<TableMgr>.Instance.GetAchievement_PackageProductID(SingleTon<AchievePackageMgr>.Instance.GetPackageID(), _Num, _i);
            float _f_Count  = SingleTon<TableMgr>.Instance.GetAchievement_PackageProductCount(SingleTon<AchievePackageMgr>.Instance.GetPackageID(), _Num, _i);

            // Each case fills one of the three visuals and blanks the other two, so a slot never
            // keeps an icon left over from another reward type.
            switch (_i_Type)
			{
			case 0:
                _ItemSprite[_i].spriteName  = "Item" + _i_ID;
                _ArtifactSprite[_i].spriteName  = "Empty";
				_HeroTexture[_i].mainTexture = null;

                // Gold counts are formatted through GetDoubleString; every other resource prints
                // the raw float.
                if (_i_Type == 0 && _i_ID == (int)ResourceID.Gold)
                {
                    _Label[_i + 1].text         = SingleTon<SystemMgr>.Instance.GetDoubleString(_f_Count);
                }
                else
                {
                    _Label[_i + 1].text         = _f_Count.ToString();
                }
				break;
			case 1:
                _ItemSprite[_i].spriteName  = "Empty";
                _ArtifactSprite[_i].spriteName  = "Empty";
				_HeroTexture[_i].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face",_i_ID);

                _Label[_i + 1].text         = _f_Count.ToString();
				break;
			case 2:
                _ItemSprite[_i].spriteName  = "Empty";
                _ArtifactSprite[_i].spriteName  = "Artifact" + _i_ID;
				_HeroTexture[_i].mainTexture = null;

                _Label[_i + 1].text         = _f_Count.ToString();
				break;
			case 3:
                _ItemSprite[_i].spriteName  = "Empty";
                _ArtifactSprite[_i].spriteName  = "Empty";
				// Type 3 is the play-speed reward that Click_Reward grants through ChangeSpeed.
				// Its texture id is offset by 20, and its count is shown through GetDateTime with
				// mode 2 instead of as a plain number.
				_HeroTexture[_i].mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("store",_i_ID+20);

                _Label[_i + 1].text         = SingleTon<SystemMgr>.Instance.GetDateTime(_f_Count, 2);
				break;
			case 4:
				_ItemSprite[_i].spriteName 	= "TreasureChest_01";
                _ArtifactSprite[_i].spriteName  = "Empty";
				_HeroTexture[_i].mainTexture = null;

                _Label[_i + 1].text         = _f_Count.ToString();
				break;
            case 5:
                _ItemSprite[_i].spriteName  = "Icon_EXP";
                _ArtifactSprite[_i].spriteName  = "Empty";
                _HeroTexture[_i].mainTexture = null;

                _Label[_i + 1].text         = _f_Count.ToString();
                break;
            // -1 marks an unused slot, which is left blank.
            case -1:
                _ItemSprite[_i].spriteName  = "Empty";
                _ArtifactSprite[_i].spriteName  = "Empty";
                _HeroTexture[_i].mainTexture = null;

                _Label[_i + 1].text         = string.Empty;
                break;
			}
		}
    }

    /// <summary>
    /// Pays every slot's reward while the button shows the claimable sprite; with any other sprite
    /// the click does nothing.
    /// </summary>
    public void Click_Reward()
    {
        if (_Button.normalSprite == "Button_005")
        {
            // The claim flag is set before the rewards are paid, so the next Update switches the
            // button to Button_006 and a second click does nothing.
            SingleTon<PlayerMgr>.Instance.SetAchievement_Package(_IDX, 1, true);
		
		    // Reads the same table data as SetScreen, so the rewards paid match what the row
		    // displays.
		    for (int i = 0; i < _ItemSprite.Length; i++)
		    {
                int _i_Type     = SingleTon<TableMgr>.Instance.GetAchievement_PackageProductType(SingleTon<AchievePackageMgr>.Instance.GetPackageID(), _Num, i);
                int _i_ID       = SingleTon<TableMgr>.Instance.GetAchievement_PackageProductID(SingleTon<AchievePackageMgr>.Instance.GetPackageID(), _Num, i);
                float _f_Count  = SingleTon<TableMgr>.Instance.GetAchievement_PackageProductCount(SingleTon<AchievePackageMgr>.Instance.GetPackageID(), _Num, i);

                switch (_i_Type)
                {
                    case 0:
                        SingleTon<PlayerMgr>.Instance.AddResource(_i_ID, _f_Count, true);
                        break;
                    case 1:
                        SingleTon<PlayerMgr>.Instance.AddHero(_i_ID, 2, true);
                        break;
                    case 2:
                        SingleTon<PlayerMgr>.Instance.AddArtifact(_i_ID, (int)_f_Count, 0);
                        break;
                    case 3:
                        // Speed reward: an id higher than the bought speed is applied with false,
                        // the same id with true, and a lower id is ignored.
                        if (_i_ID > SingleTon<PlayerMgr>.Instance.GetBoughtPlaySpeed())
                        {
                            SingleTon<PlayerMgr>.Instance.ChangeSpeed(_i_ID, _f_Count, false);
                        }
                        else if (_i_ID == SingleTon<PlayerMgr>.Instance.GetBoughtPlaySpeed())
                        {
                            SingleTon<PlayerMgr>.Instance.ChangeSpeed(_i_ID, _f_Count, true);
                        }
                        break;
                    case 4:
                        System.Collections.Generic.List<TableMgr.RewardGroup> _list = SingleTon<TableMgr>.Instance.GetRewardGroup(_i_ID);

                        // Random.Range with int arguments excludes the upper bound, so the pick is
                        // uniform over indexes 0 to Count - 1; for example, 4 entries give 0 to 3.
                        int _i_Rnd2     = UnityEngine.Random.Range(0, _list.Count);

                        int _i_Type2    = _list[_i_Rnd2]._RewardType;
                        int _i_ID2      = _list[_i_Rnd2]._RewardID;
                        double _d_Cnt2  = _list[_i_Rnd2]._RewardCount;

                        switch (_i_Type2)
                        {
                            case 2:
                                SingleTon<PlayerMgr>.Instance.AddArtifact(_i_ID2, (int)_d_Cnt2, 0);
                                break;
                            case 1:
                                SingleTon<PlayerMgr>.Instance.AddHero(_i_ID2, 3, true);
                                break;
                            case 0:
                                // Non-gold resources are truncated to int before they are added;
                                // gold keeps its double count.
                                if (_i_ID2 != (int)ResourceID.Gold)
                                {
                                    SingleTon<PlayerMgr>.Instance.AddResource(_i_ID2, (int)_d_Cnt2, true);
                                }
                                else
                                {
                                    SingleTon<PlayerMgr>.Instance.AddResource(_i_ID2, _d_Cnt2, true);
                                }

                                break;
                        }

                        break;
                    case 5:
                        // The EXP count is truncated to int.
                        SingleTon<PlayerMgr>.Instance.AddEXP((int)_f_Count);

                        break;
                }
		    }
        }
    }
}
