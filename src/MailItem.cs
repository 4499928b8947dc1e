/*
 * Drives one list item for the mail that MailMgr identifies by the inherited _Num. SetScreen reads
 * the mail's name, info and reward from MailMgr, caches the reward type, id and amount, and shows
 * a matching icon and button text. Update recomputes the mail's remaining time each frame and
 * resets the mail once it runs out. Click_Receive grants the cached reward to PlayerMgr by type,
 * resets or updates the mail, and shows a popup describing the grant.
 */
using UnityEngine;

public class MailItem : DynamicScrollItem
{
    public UILabel[] _Mail;

    public UISprite _ItemSprite;
    public UISprite _ArtifactSprite;
    public UITexture _HeroTexture;
    public UILabel _ItemLabel;
    public UILabel _LimitLabel;
    public UILabel _ButtonLabel;

    double _TimeStamp = 0;

    /// <summary>
    /// Reward type, id and amount are cached by SetScreen and read by Click_Receive, so SetScreen
    /// must have run for the current _Num before a receive click.
    /// </summary>
    int _ItemType = 0;
    int _ItemIDX = 0;
    double _ItemValue = 0;

    private void Update()
    {
        // Mail time minus the current timestamp; once this goes negative the mail is reset instead
        // of its countdown being shown in _Mail[2].
        _TimeStamp = SingleTon<MailMgr>.Instance.GetMailTime(_Num) - SingleTon<SystemMgr>.Instance.GetTimestamp();
        if (_TimeStamp >= 0)
        {
            _Mail[2].text = SingleTon<SystemMgr>.Instance.GetDateTime(_TimeStamp, 3);
        }
        else
        {
            SingleTon<MailMgr>.Instance.ResetMail(_Num, true);

        }
    }


    public override void SetScreen()
    {
        _Mail[0].text = SingleTon<MailMgr>.Instance.GetMailName(_Num);
        _Mail[1].text = SingleTon<MailMgr>.Instance.GetMailInfo(_Num);

        _ItemType = SingleTon<MailMgr>.Instance.GetMailItemType(_Num);
        _ItemIDX = SingleTon<MailMgr>.Instance.GetMailItemIDX(_Num);
        _ItemValue = SingleTon<MailMgr>.Instance.GetMailItemValue(_Num);

        _LimitLabel.text = SingleTon<TableMgr>.Instance.GetLanguage(_LimitLabel, new int[1] { 225 });

        // The type picks which of the three icon widgets shows the reward, and the others are
        // blanked because the item is reused for different mails. Types outside this switch leave
        // the icons and labels from the previous call in place.
        switch (_ItemType)
        {
            case 0:
                _ItemSprite.spriteName = "Item" + _ItemIDX;
                _ArtifactSprite.spriteName = "Empty";
                _HeroTexture.mainTexture = null;
                // Gold is formatted by GetDoubleString since its amount is kept as a double; other
                // resources print the raw value.
                if (_ItemType == 0 && _ItemIDX == (int)ResourceID.Gold)
                {
                    _ItemLabel.text = SingleTon<SystemMgr>.Instance.GetDoubleString(SingleTon<MailMgr>.Instance.GetMailItemValue(_Num));
                }
                else
                {
                    _ItemLabel.text = _ItemValue.ToString();
                }
                _ButtonLabel.text = SingleTon<TableMgr>.Instance.GetLanguage(_ButtonLabel, new int[1] { 226 });
                break;
            case 1:
                _ItemSprite.spriteName = "Empty";
                _ArtifactSprite.spriteName = "Empty";
                _HeroTexture.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", _ItemIDX);
                _ItemLabel.text = _ItemValue.ToString();
                _ButtonLabel.text = SingleTon<TableMgr>.Instance.GetLanguage(_ButtonLabel, new int[1] { 226 });
                break;
            case 2:
                _ItemSprite.spriteName = "Empty";
                _ArtifactSprite.spriteName = "Artifact" + _ItemIDX;
                _HeroTexture.mainTexture = null;
                _ItemLabel.text = _ItemValue.ToString();
                _ButtonLabel.text = SingleTon<TableMgr>.Instance.GetLanguage(_ButtonLabel, new int[1] { 226 });
                break;
            case 3:
                _ItemSprite.spriteName = "Empty";
                _ArtifactSprite.spriteName = "Empty";
                // The texture id is offset by 20 in the store set, so id 1 loads store texture 21.
                _HeroTexture.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("store", _ItemIDX + 20);
                // For this type the value is shown through GetDateTime mode 2 rather than as a
                // count.
                _ItemLabel.text = SingleTon<SystemMgr>.Instance.GetDateTime(_ItemValue, 2);
                _ButtonLabel.text = SingleTon<TableMgr>.Instance.GetLanguage(_ButtonLabel, new int[1] { 226 });
                break;
            case 4:
                // Type 4 replaces the mail's own name and info with the reward box's table text;
                // the value it shows drops by one per receive.
                _Mail[0].text = SingleTon<TableMgr>.Instance.GetRewardBoxName(_Mail[0], _ItemIDX);
                _Mail[1].text = SingleTon<TableMgr>.Instance.GetRewardBoxDescription(_Mail[1], _ItemIDX);
                _ItemSprite.spriteName = "TreasureChest_01";
                _ArtifactSprite.spriteName = "Empty";
                _HeroTexture.mainTexture = null;
                _ItemLabel.text = _ItemValue.ToString();
                _ButtonLabel.text = SingleTon<TableMgr>.Instance.GetLanguage(_ButtonLabel, new int[1] { 226 });
                break;
            case 5:
                _ItemSprite.spriteName = "Icon_EXP";
                _ArtifactSprite.spriteName = "Empty";
                _HeroTexture.mainTexture = null;
                _ItemLabel.text = _ItemValue.ToString();
                _ButtonLabel.text = SingleTon<TableMgr>.Instance.GetLanguage(_ButtonLabel, new int[1] { 226 });
                break;

            // Type -1 carries no reward: icons and amount are cleared and the button uses a
            // different text key.
            case -1:
                _ItemSprite.spriteName = "Empty";
                _ArtifactSprite.spriteName = "Empty";
                _HeroTexture.mainTexture = null;
                _ItemLabel.text = string.Empty;
                _ButtonLabel.text = SingleTon<TableMgr>.Instance.GetLanguage(_ButtonLabel, new int[1] { 489 });
                break;
        }
    }


    public void Click_Receive()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        // These copies feed the result popup; type 4 overwrites them with the drawn reward, so the
        // popup shows what was actually granted.
        int option = _ItemType;
        int idx = _ItemIDX;
        double value = _ItemValue;

        switch (_ItemType)
        {
            case 0:
                if (_ItemIDX == (int)ResourceID.Gold)
                {
                    SingleTon<PlayerMgr>.Instance.AddResource((int)ResourceID.Gold, _ItemValue, true);
                }
                else
                {
                    // Non-gold resources are granted as an int, so a fractional value is
                    // truncated; 2.7 adds 2.
                    SingleTon<PlayerMgr>.Instance.AddResource(_ItemIDX, (int)_ItemValue, true);
                }
                SingleTon<MailMgr>.Instance.ResetMail(_Num, true);
                break;
            case 1:
                SingleTon<PlayerMgr>.Instance.AddHero(_ItemIDX, 2, true);
                SingleTon<MailMgr>.Instance.ResetMail(_Num, true);
                break;
            case 2:
                SingleTon<PlayerMgr>.Instance.AddArtifact(_ItemIDX, (int)_ItemValue, 0);
                SingleTon<MailMgr>.Instance.ResetMail(_Num, true);
                break;
            case 3:
                // Only a speed id at or above GetBoughtPlaySpeed is applied, with the last
                // argument true only when the two are equal. A lower id grants nothing, but the
                // mail is still reset.
                if (_ItemIDX > SingleTon<PlayerMgr>.Instance.GetBoughtPlaySpeed())
                {
                    SingleTon<PlayerMgr>.Instance.ChangeSpeed(_ItemIDX, _ItemValue, false);
                }
                else if (_ItemIDX == SingleTon<PlayerMgr>.Instance.GetBoughtPlaySpeed())
                {
                    SingleTon<PlayerMgr>.Instance.ChangeSpeed(_ItemIDX, _ItemValue, true);
                }
                SingleTon<MailMgr>.Instance.ResetMail(_Num, true);
                break;
            case 4:
                var m_List = SingleTon<TableMgr>.Instance.GetRewardGroup(_ItemIDX);
                // Random.Range with int bounds excludes the upper bound, so each entry of the
                // reward group is equally likely.
                int random = Random.Range(0, m_List.Count);
                option = m_List[random]._RewardType;
                idx = m_List[random]._RewardID;
                value = m_List[random]._RewardCount;
                switch (option)
                {
                    case 2:
                        SingleTon<PlayerMgr>.Instance.AddArtifact(idx, (int)value, 0);
                        break;
                    case 1:
                        SingleTon<PlayerMgr>.Instance.AddHero(idx, 3, true);
                        break;
                    case 0:
                        if (idx == (int)ResourceID.Gold)
                        {
                            SingleTon<PlayerMgr>.Instance.AddResource((int)ResourceID.Gold, value, true);
                        }
                        else
                        {
                            SingleTon<PlayerMgr>.Instance.AddResource(idx, (int)value, true);
                        }
                        break;
                }
                // _ItemValue counts boxes. At 1 the mail is consumed; otherwise MailMgr updates it
                // and the local count drops and is redrawn, so 3 boxes leave 2 after one receive.
                if (_ItemValue == 1)
                {
                    SingleTon<MailMgr>.Instance.ResetMail(_Num, true);
                }
                else
                {
                    SingleTon<MailMgr>.Instance.UpdateMail(_Num);
                    _ItemValue--;
                    SetScreen();
                }
                break;
            case 5:
                SingleTon<PlayerMgr>.Instance.AddEXP((int)_ItemValue);
                SingleTon<MailMgr>.Instance.ResetMail(_Num, true);
                break;
        }
        // The popup is shown after every receive, including type -1, with option, idx and value
        // describing the grant.
        SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 1642, option, idx, value, 0);
    }
}
