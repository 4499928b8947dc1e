/*
 * Three-box reward popup that pauses the game while shown. SetScreen draws one reward at random
 * from reward group 18 before any box is picked, so the clicked box only decides where the reward
 * icon and count appear. Opening a box restores the play speed, grants the reward through
 * PlayerMgr, uses up one charged event play and reveals the close button. The close button hands
 * control to EventStageMgr.Next.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventResultMgr : NormalPopup<EventResultMgr>
{
    public UISprite[] _Sprite;
    public UILabel[] _Label;
    public GameObject _CloseBtn;
    public ParticleSystem _ParticleSystem;
    public UISprite[] _Item;
    public UITexture _Textures;

    private int _RewardNum;
    /// <summary>
    /// True until a box is opened. The box handlers ignore clicks while it is false, so each
    /// SetScreen grants one reward.
    /// </summary>
    private bool _Open = true;
    private List<TableMgr.RewardGroup> _Reward = new List<TableMgr.RewardGroup>();

    public void Show()
    {
        // A timeScale of 0 freezes scaled time while the popup is up; Open(int) and Click_Close
        // set it back to the player's play speed.
        Time.timeScale = 0f;
        Open();
        SetScreen();
    }

    public void SetScreen()
    {
        _Open = true;
        _Item[0].gameObject.SetActive(false);
        _Item[1].gameObject.SetActive(false);
        _Textures.gameObject.SetActive(false);
        _Label[3].gameObject.SetActive(false);

        _Reward.Clear();
        _Reward = SingleTon<TableMgr>.Instance.GetRewardGroup(18);
        // Random.Range with ints excludes the upper bound, so a group of 3 rewards yields index 0,
        // 1 or 2.
        _RewardNum = Random.Range(0, _Reward.Count);

        for (int i = 0; i < 3; ++i)
        {   
            _Sprite[i].spriteName = "LuckyPoket";
            _Sprite[i].gameObject.SetActive(true);
        }

        _Sprite[3].spriteName = "Victory";
        _Sprite[3].MakePixelPerfect();
        _CloseBtn.SetActive(false);
        _Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], 1805) + "\n\n\n";
        _Label[1].text = string.Empty;
        _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], 2);
    }

    public void Click_Box0()
    {
        if (_Open)
            Open(0);
    }

    public void Click_Box1()
    {
        if (_Open)
            Open(1);
    }

    public void Click_Box2()
    {
        if (_Open)
            Open(2);
    }

    /// <summary>
    /// Distinct from the inherited parameterless Open used by Show; this one reveals the chosen
    /// box.
    /// </summary>
    private void Open(int _Num)
    {
        Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
        _Open = false;
        _Sprite[_Num].spriteName = "LuckyPoket";
        // The particle effect and, below, the reward icon move to the clicked box, with the icon
        // 10 units left of it. The count label is re-parented to that icon at a fixed offset.
        _ParticleSystem.transform.localPosition = _Sprite[_Num].transform.localPosition;
        _ParticleSystem.Play();

        int _RewardType = _Reward[_RewardNum]._RewardType;
        int _RewardID = _Reward[_RewardNum]._RewardID;
        double _RewardCount = _Reward[_RewardNum]._RewardCount;

        // Reward types other than 0, 1 and 2 show no icon and grant nothing, though a charged play
        // is still used after the switch.
        switch (_RewardType)
        {
        case 2:
            _Item[0].spriteName = "Artifact" + _RewardID;
            Vector3 _Artifact = _Item[0].transform.localPosition;
            _Artifact.x = _Sprite[_Num].transform.localPosition.x - 10;
            _Item[0].transform.localPosition = _Artifact;
            _Item[0].gameObject.SetActive(true);
            _Label[3].transform.parent = _Item[0].transform;
            _Label[3].transform.localPosition = new Vector3(32, -23f, 0);
            _Label[3].text = _RewardCount.ToString();
            _Label[3].gameObject.SetActive(true);

            SingleTon<PlayerMgr>.Instance.AddArtifact(_RewardID, (int)_RewardCount, 0);

            break;
        case 1:
            _Textures.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("Face", _RewardID);
            Vector3 _Hero = _Textures.transform.localPosition;
            _Hero.x = _Sprite[_Num].transform.localPosition.x - 10;
            _Textures.transform.localPosition = _Hero;
            _Textures.gameObject.SetActive(true);
            _Label[3].transform.parent = _Textures.transform;
            _Label[3].transform.localPosition = new Vector3(32, -23f, 0);
            _Label[3].text = _RewardCount.ToString();
            _Label[3].gameObject.SetActive(true);

            // Hero rewards pass the fixed value 4 to AddHero; the table count is only displayed.
            SingleTon<PlayerMgr>.Instance.AddHero(_RewardID, 4, true);
            break;
        case 0:
            _Item[1].spriteName = "Item" + _RewardID;
            Vector3 _Item1 = _Item[1].transform.localPosition;
            _Item1.x = _Sprite[_Num].transform.localPosition.x - 10;
            _Item[1].transform.localPosition = _Item1;
            _Item[1].gameObject.SetActive(true);
            _Label[3].transform.parent = _Item[1].transform;
            _Label[3].transform.localPosition = new Vector3(32, -23f, 0);
            _Label[3].text = _RewardCount.ToString();
            _Label[3].gameObject.SetActive(true);

            // Gold keeps the double count; other items truncate it to int, so 2.7 becomes 2.
            if (_RewardID != (int)ResourceID.Gold)
            {
                SingleTon<PlayerMgr>.Instance.AddResource(_RewardID, (int)_RewardCount, true);
            }
            else
            {
                SingleTon<PlayerMgr>.Instance.AddResource((int)ResourceID.Gold, _RewardCount, true);
            }

            break;
        }

        SingleTon<PlayerMgr>.Instance.UseChargedItem(SC_CHARGETYPE.EVENT_PLAY);
        _CloseBtn.SetActive(true);
    }

    public void Click_Close()
    {
        Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        Close();
        SingleTon<EventStageMgr>.Instance.Next();
    }
}
