/*
 * Shows the player's profile popup and lets the player rename. Show opens it, puts the current
 * name into the input field and fills in the level, resurrection count and localized labels.
 * Click_OK stores a non-empty name, then refreshes the in-game UI and pushes the name to the
 * network.
 */
using UnityEngine;

public class ProfileMgr : NormalPopup<ProfileMgr> {
    public UIInput _NameInput;
    public UILabel[] _Profile;
    public UILabel[] _Labels;
    
    public void Show() {
        Open();
        _NameInput.value = SingleTon<PlayerMgr>.Instance.GetName();
        this.SetScreen();
    }
    
    public void SetScreen() {
        // The stored level is shown plus one, so a stored 0 displays as 1.
        _Profile[0].text = (SingleTon<PlayerMgr>.Instance.GetLv() + 1).ToString();
        _Profile[1].text = SingleTon<PlayerMgr>.Instance.GetResurrection().ToString();
        _Labels[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[0], new int[1] { 205 });
        _Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], new int[1] { 206 });
        _Labels[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[2], new int[1] { 2 });
        _Labels[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[3], new int[1] { 207 });
        _Labels[4].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[4], new int[1] { 208 });
        _Labels[5].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[5], new int[1] { 209 });
        _Labels[6].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[6], new int[1] { 210 });
        _Labels[7].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[7], new int[1] { 849 });
    }
    
    public void Click_Close() {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        Close();
    }
    
    public void Click_OK() {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        // An empty input is ignored. The popup stays open either way, since only Click_Close
        // closes it.
        if(_NameInput.value.Length > 0) {
            SingleTon<PlayerMgr>.Instance.SetName(_NameInput.value);
            MonoSingleton<InGameUIMgr>.Instance.SetScreen();
            SingleTon<NetworkMgr>.Instance.UpdatePlayerName();
        }
    }
}
