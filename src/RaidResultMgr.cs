/*
 * Shows the raid result popup with the game paused and, on a win, lets the player open one of
 * three chests for a reward. SetScreen picks one entry at random from the raid's reward group and
 * sets up the win or loss screen. The first chest click, gated by _Open, shows the reward over
 * that chest, grants it, spends one charged item 2 and restores the play speed. Click_Close also
 * restores the play speed and hands control back to RaidMgr.Next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class RaidResultMgr : NormalPopup<RaidResultMgr> {
    public UISprite[] _Sprite;
    public UILabel[] _Label;
    public GameObject _CloseBtn;
    public ParticleSystem _ParticleSystem;
    public UISprite[] _Item;
    public UITexture _Textures;
    private int _RewardNum;
    private bool _Open = true;
    private List<TableMgr.RewardGroup> _Reward = new List<TableMgr.RewardGroup>();
    
    public void Show() {
        // A time scale of 0 pauses the game while the popup is up. Open(int) and Click_Close both
        // set it back to the player's play speed.
        Time.timeScale = 0;
        Open();
        this.SetScreen();
    }
    
    public void SetScreen() {
        _Open = true;
        _Item[0].gameObject.SetActive(false);
        _Item[1].gameObject.SetActive(false);
        _Textures.gameObject.SetActive(false);
        int _RaidRewardGroup = SingleTon<TableMgr>.Instance.GetRaidRewardGroup(SingleTon<PlayerMgr>.Instance._PlayRaidIDX);
        _Reward.Clear();
        _Reward = SingleTon<TableMgr>.Instance.GetRewardGroup(_RaidRewardGroup);
        // The reward is drawn once here, before any chest is clicked, so the choice of chest does
        // not change what is won. The int overload of Random.Range excludes Count, giving an index
        // from 0 to Count - 1.
        _RewardNum = UnityEngine.Random.Range(0, _Reward.Count);
        
        switch(SingleTon<RaidMgr>.Instance._Result) {
            case BattleResult.Fail:
                for(int i = 0; i < 3; ++i) {
                    _Sprite[i].gameObject.SetActive(false);
                }
                _Sprite[3].spriteName = "Lose";
                _Sprite[3].MakePixelPerfect();
                _CloseBtn.SetActive(true);
                _Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], new int[1] { 921 });
                _Label[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], new int[1] { 922 });
                break;
            case BattleResult.Success:
                for(int i = 0; i < 3; ++i) {
                    _Sprite[i].spriteName = "TreasureChest_01";
                    _Sprite[i].gameObject.SetActive(true);
                }
                _Sprite[3].spriteName = "Victory";
                _Sprite[3].MakePixelPerfect();
                // On a win, the close button stays hidden until a chest is opened.
                _CloseBtn.SetActive(false);
                _Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], new int[1] { 920 }) + "\n\n\n";
                _Label[1].text = string.Empty;
                break;
        }
        _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], new int[1] { 2 });
    }
    
    public void Click_Box0() {
        if(_Open) {
            Open(0);
        }
    }
    
    public void Click_Box1() {
        if(_Open) {
            Open(1);
        }
    }
    
    public void Click_Box2() {
        if(_Open) {
            Open(2);
        }
    }
    
    private void Open(int _Num) {
        Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
        // Cleared first so that further chest clicks do nothing until SetScreen runs again.
        _Open = false;
        _Sprite[_Num].spriteName = "TreasureChest_02";
        _ParticleSystem.transform.localPosition = _Sprite[_Num].transform.localPosition;
        _ParticleSystem.Play();
        
        /** Reward */
        int _RewardType = _Reward[_RewardNum]._RewardType;
        int _RewardID = _Reward[_RewardNum]._RewardID;
        double _RewardCount = _Reward[_RewardNum]._RewardCount;
        switch(_RewardType) {
            case 2: // Artifact
                _Item[0].spriteName = "Artifact" + _RewardID;
                Vector3 _ItemPos = _Item[0].transform.localPosition;
                // Each reward icon is moved to 10 units left of the opened chest on x, keeping its
                // own y and z.
                _ItemPos.x = _Sprite[_Num].transform.localPosition.x - 10;
                _Item[0].transform.localPosition = _ItemPos;
                _Item[0].gameObject.SetActive(true);
                SingleTon<PlayerMgr>.Instance.AddArtifact(_RewardID, (int)_RewardCount, 0);
                break;
            case 1: // Character
                _Textures.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("Face", _RewardID);
                _ItemPos = _Textures.transform.localPosition;
                _ItemPos.x = _Sprite[_Num].transform.localPosition.x - 10;
                _Textures.transform.localPosition = _ItemPos;
                _Textures.gameObject.SetActive(true);
                // A character reward ignores the count and passes fixed arguments to AddHero.
                SingleTon<PlayerMgr>.Instance.AddHero(_RewardID, 4, true);
                break;
            case 0: // Item
                _Item[1].spriteName = "Item" + _RewardID;
                _ItemPos = _Item[1].transform.localPosition;
                _ItemPos.x = _Sprite[_Num].transform.localPosition.x - 10;
                _Item[1].transform.localPosition = _ItemPos;
                _Item[1].gameObject.SetActive(true);
                switch(_RewardID) {
                    // Gold keeps the fractional count as a double, while other resources truncate
                    // it to int, so a count of 2.7 adds 2.
                    case (int)ResourceID.Gold: SingleTon<PlayerMgr>.Instance.AddResource((int)ResourceID.Gold, _RewardCount, true); break;
                    default: SingleTon<PlayerMgr>.Instance.AddResource(_RewardID, (int)_RewardCount, true); break;
                }
                break;
        }
        
        // One charged item 2 is spent only here, when a chest is opened.
        SingleTon<PlayerMgr>.Instance.UseChargedItem(2);
        _CloseBtn.SetActive(true);
    }
    
    public void Click_Close() {
        Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        this.Close();
        SingleTon<RaidMgr>.Instance.Next();
    }
}
