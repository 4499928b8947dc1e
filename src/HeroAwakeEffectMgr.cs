/*
 * Plays the hero awakening effect. Show records the hero and its awaken level, hides the hero info
 * preview and starts AwakeEffect. AwakeEffect places the hero model, waits for the intro
 * animation, plays the state for that awaken level, then closes after 5 seconds. Close removes the
 * model and brings the preview back.
 */
using UnityEngine;
using System.Collections;

public class HeroAwakeEffectMgr : NormalPopup<HeroAwakeEffectMgr>
{   
    public Transform    _ModelPos;
    public GameObject[] _EmptyStars;
    public Animator[]   _Animators;

    int     _HeroIDX;
    int     _Awaken;

    GameObject _Hero;

    public void Show(int _HeroIDX)
    {
        this._HeroIDX = _HeroIDX;
        _Awaken = SingleTon<PlayerMgr>.Instance.GetHeroAwaken(_HeroIDX);

        Open();
        SingleTon<HeroInfoMgr>.Instance._HeroPreview.SetActive(false);
        StartCoroutine(AwakeEffect());
    }

    IEnumerator AwakeEffect()
    {
        // A value of -1 keeps the awaken animator idle until the intro has played.
        _Animators[1].SetInteger("awaken", -1);
        _Animators[1].SetBool("end_only", false);

        _Hero = SingleTon<ResourceMgr>.Instance.GetPrefab("hero", _HeroIDX);

        if(_Hero != null) 
        {
            _Hero.transform.parent      = _ModelPos;
            SingleTon<SystemMgr>.Instance.SetLayer(_Hero, "InGame", true);
            _Hero.transform.localPosition  = Vector3.zero;
            _Hero.transform.localRotation  = Quaternion.identity;
            _Hero.transform.localScale     = Vector3.one;
        }

        // Waits for the frame end so the animator reports its new state before it is polled.
        yield return new WaitForEndOfFrame();

        while(_Animators[0].GetCurrentAnimatorStateInfo(0).IsName("play"))
        {
            yield return null;
        }

        _Animators[1].SetInteger("awaken", _Awaken);
        yield return new WaitForEndOfFrame();

        // The state for an awaken level is named after it, e.g. "2.play" for level 2.
        while(_Animators[1].GetCurrentAnimatorStateInfo(0).IsName(_Awaken + ".play"))
        {
            yield return null;
        }
        _Animators[1].SetInteger("awaken", -1);

        yield return new WaitForSeconds(5);

        Close();
    }

    public new void Close()
    {
        if(_Hero != null) 
        {
            Destroy(_Hero);
            _Hero = null;
        }

        // The preview comes back only if the hero info screen is still shown.
        if(SingleTon<HeroInfoMgr>.Instance._Visible[0].activeInHierarchy)
            SingleTon<HeroInfoMgr>.Instance._HeroPreview.SetActive(true);

        base.Close();
    }

    public void Click_BG()
    {
        // 아무 조작 불가능하게
    }
}
