/*
 * Shows the result of a boss fight and grants its reward. On victory a closed chest appears with a
 * five-second countdown. Tapping the chest, or letting the countdown run out, opens it, grants one
 * reward picked at random from the reward group and starts a second five-second countdown that
 * closes the popup. On defeat only the close countdown runs. Both countdowns share _Timer, and the
 * _Open flag lets the chest grant only once per SetScreen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BossResultMgr : NormalPopup<BossResultMgr>
{
    public UISprite[] _Sprite;
    public UILabel[] _Label;
    public GameObject _CloseBtn;
    public GameObject _Effect;
    public UISprite[] _Item;
    public UITexture _Textures;

    /// <summary>
    /// True while the chest is still closed. SetScreen sets it and the private Open clears it.
    /// </summary>
    private bool _Open = true;

    private bool _Victory;
    private int _RewardIDX;
    private List<TableMgr.RewardGroup> _Reward = new List<TableMgr.RewardGroup>();
    /// <summary>
    /// Index into _Reward of the entry granted when the chest opens, rolled once per SetScreen.
    /// </summary>
    private int _RewardNum;
    /// <summary>
    /// Seconds left on whichever countdown is running. Each countdown resets it to 5 before
    /// starting.
    /// </summary>
    private int _Timer = 5;

    public ParticleSystem _Particle;

    public void Show(bool _Victory, int _RewardIDX)
    {
        this._Victory = _Victory;
        this._RewardIDX = _RewardIDX;
        // base.Open shows the popup. The unqualified Open in this class is the chest-opening
        // method further down.
        base.Open();

        if (_Victory)
        {
            _Effect.SetActive(true);
            _Particle.Play(true);
        }
        else
        {
            _Effect.SetActive(false);
        }
        SetScreen();
    }

    public void SetScreen()
    {
        _Open = true;

        // Reward icons and the count stay hidden until the chest opens.
        _Sprite[2].gameObject.SetActive(false);
        _Item[0].gameObject.SetActive(false);
        _Item[1].gameObject.SetActive(false);
        _Textures.gameObject.SetActive(false);

        _Label[3].text = string.Empty;

        _Reward.Clear();
        _Reward = SingleTon<TableMgr>.Instance.GetRewardGroup(_RewardIDX);
        // The int overload of Random.Range excludes the upper bound, so with 3 entries the pick is
        // 0, 1 or 2.
        _RewardNum = UnityEngine.Random.Range(0, _Reward.Count);

        if (_Victory)
        {
            // Each of these reward groups has its own closed-chest sprite. The private Open
            // switches it to the matching open sprite.
            switch (_RewardIDX)
            {
                case 16:
                    _Label[0].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], 1746) + "\n\n\n", SingleTon<TableMgr>.Instance.GetLanguage(null, 1740));
                    _Sprite[0].spriteName = "TreasureChest_01";
                    break; 
                case 15:
                    _Label[0].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], 1746) + "\n\n\n", SingleTon<TableMgr>.Instance.GetLanguage(null, 1738));
                    _Sprite[0].spriteName = "TreasureChest_03";
                    break; 
                case 14:
                    _Label[0].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], 1746) + "\n\n\n", SingleTon<TableMgr>.Instance.GetLanguage(null, 1736));
                    _Sprite[0].spriteName = "TreasureChest_05";
                    break; 
            }
            _Label[1].text = string.Empty;

            _Sprite[0].gameObject.SetActive(true);
            _Sprite[1].spriteName = "Victory";
            _Sprite[1].MakePixelPerfect();

            _CloseBtn.SetActive(false);

            _Timer = 5;
            // Stopping first means a repeated SetScreen does not run two countdowns on the same
            // _Timer.
            StopCoroutine("BoxTimer");
            StartCoroutine("BoxTimer");
        }
        else
        {
            _Sprite[0].gameObject.SetActive(false);
            _Sprite[1].spriteName = "Lose";
            _Sprite[1].MakePixelPerfect();

            _CloseBtn.SetActive(true);
            _Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], 921);
            _Label[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], 922);

            _CloseBtn.SetActive(true);

            _Timer = 5;
            StopCoroutine("CloseTimer");
            StartCoroutine("CloseTimer");
        }
    }

    public void Click_Box()
    {
        _Label[4].text = string.Empty;

        // Grants the reward only while the chest is still closed, so reaching this a second time
        // does not grant again.
        if (_Open)
            Open();

        StopCoroutine("BoxTimer");
    }

    /// <summary>
    /// Each pass shows the remaining seconds, waits one real-time second that ignores
    /// Time.timeScale, then decrements and starts a fresh pass. Starting from 5 it shows 5 down to
    /// 1, then calls Click_Box about five seconds later.
    /// </summary>
    private IEnumerator BoxTimer()
    {
        _Label[4].text = string.Format("{0}", _Timer);
        yield return new WaitForSecondsRealtime(1.0f);
        _Timer--;

        if (_Timer > 0)
            StartCoroutine("BoxTimer");
        else
            Click_Box();
    }

    private void Open()
    {
        // Sets the global time scale to the player's chosen play speed.
        Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();

        _Open = false;

        switch(_RewardIDX)
        {
            case 16:
                _Sprite[0].spriteName = "TreasureChest_02";
                break;  
            case 15:
                _Sprite[0].spriteName = "TreasureChest_04";
                break; 
            case 14:
                _Sprite[0].spriteName = "TreasureChest_06";
                break; 
        }

        // Reads the entry rolled in SetScreen. The branches below treat type 2 as an artifact, 1
        // as a hero and 0 as a resource.
        int _Type = _Reward[_RewardNum]._RewardType;
        int _ID = _Reward[_RewardNum]._RewardID;
        double _Count = _Reward[_RewardNum]._RewardCount;

        _Sprite[2].gameObject.SetActive(true);

        switch (_Type)
        {
            case 2:
                {
                    _Label[3].text = _Count.ToString();
                    _Item[0].spriteName = "Artifact" + _ID;
                    _Item[0].gameObject.SetActive(true);
                    SingleTon<PlayerMgr>.Instance.AddArtifact(_ID, (int)_Count, 0);
                }
                break;
            case 1:
                {
                    _Label[3].text = _Count.ToString();
                    _Textures.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("Face", _ID);
                    _Textures.gameObject.SetActive(true);
                    SingleTon<PlayerMgr>.Instance.AddHero(_ID, 0, true);
                }
                break;
            case 0:
                {
                    // Gold is formatted and added as a double. Other resources are shown plainly
                    // and cast to int.
                    if (_ID == (int)ResourceID.Gold)
                        _Label[3].text = SingleTon<SystemMgr>.Instance.GetDoubleString(_Count);
                    else
                        _Label[3].text = _Count.ToString();

                    _Item[1].spriteName = "Item" + _ID;
                    _Item[1].gameObject.SetActive(true);

                    if(_ID != (int)ResourceID.Gold)
                        SingleTon<PlayerMgr>.Instance.AddResource(_ID, (int)_Count, true);
                    else
                        SingleTon<PlayerMgr>.Instance.AddResource(_ID, _Count, true);
                }
                break;
        }

        // On victory, the close button and close countdown appear only after the reward is
        // granted.
        _CloseBtn.SetActive(true);
        _Timer = 5;
        StopCoroutine("CloseTimer");
        StartCoroutine("CloseTimer");
    }

    public void Click_Close()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        Close();
        // Stops the close countdown, so a manual close does not leave it ticking.
        StopCoroutine("CloseTimer");
    }

    private IEnumerator CloseTimer()
    {
        // Shows the remaining seconds through a localized format. Reaching zero calls Click_Close,
        // just as a tap would.
        _Label[2].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], 1735), _Timer);
        yield return new WaitForSecondsRealtime(1.0f);
        _Timer--;

        if (_Timer > 0)
            StartCoroutine("CloseTimer");
        else
            Click_Close();
    }
}
