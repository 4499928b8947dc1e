/*
 * Plays the gacha result screen. Callers queue results with ClearItem and AddItem, then Show
 * resets the click and skip flags, and SetScreen loads each queued result into an item slot and
 * starts the ShowGacha coroutine. The coroutine first runs the magic-circle intro, then reveals
 * the filled slots one by one. It hands each hero result to SummonEffectMgr and waits for that to
 * close, and finally shows the OK button. Click_BG and Click_Skip only set flags that the
 * coroutine polls every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaEffectMgr : NormalPopup<GachaEffectMgr>
{
    public Animator   _MagicCircle  ;
    public Animator   _Godness  ;
    public GachaItem[] _Items;
    public UIButton _OKButton   ;
    public UILabel  _OKLabel    ;
    public GameObject _AuraEffect;
    /// <summary>
    /// Three parallel lists with one entry per queued result; AddItem appends to all three, so
    /// index i stays aligned across them.
    /// </summary>
    public List<int> _Type = new List<int>()      ;
    public List<int> _IDX  = new List<int>()      ;
    public List<bool> _Overlap  = new List<bool>(); // 오버랩 되었는지

    int _Flag       ;
    /// <summary>
    /// Set by a background click and cleared once the coroutine uses it, so one click advances one
    /// step.
    /// </summary>
    bool _WasClick  ;
    /// <summary>
    /// Once set, stays true until the next Show and makes every remaining wait end at once.
    /// </summary>
    bool _WasSkip   ;

    void Awake()
    {
        base.Awake();

        for(int i = 0; i < _Items.Length; i++) _Items[i].gameObject.SetActive(false);
        _OKButton.gameObject.SetActive(false);
    }

    public void ClearItem()
    {
        _Type.Clear();
        _IDX.Clear();
        _Overlap.Clear();
    }

    public void AddItem(int _Type, int _IDX, bool _Overlap)
    {
        this._Type.Add(_Type);
        this._IDX.Add(_IDX);
        this._Overlap.Add(_Overlap);
    }

    public void Show()
    {
        Open();

        _Flag = 0;
        _WasClick = false;
        _WasSkip = false;
        
        SetScreen();
    }

    public new void Close()
    {
        for(int i = 0; i < _Items.Length; i++) _Items[i].gameObject.SetActive(false);
        base.Close();
    }

    public void SetScreen()
    {
        // 아이템 세팅
        for(int i = 0; i < _IDX.Count; i++)
        {
            // Results fill slots from the end: with 10 slots and 3 results, entries 0, 1 and 2 go
            // to slots 9, 8 and 7.
            _Items[_Items.Length - i - 1].SetScreen(_Type[i], _IDX[i], _Overlap[i]);
        }

        _OKLabel.text   = SingleTon<TableMgr>.Instance.GetLanguage(_OKLabel, 2);

        _OKButton.gameObject.SetActive(false);
        _AuraEffect.SetActive(true);

        StartCoroutine("ShowGacha");
    }

    IEnumerator ShowGacha()
    {
        // %%%%%%%% 전신주술 시작(Skip 가능)
        // 해당 클릭 시 스킵으로 간주
        for(float i = 0; i <= 5f; i += Time.deltaTime)
        {
            if(!_WasSkip)
            {
                // Ends early once both animators have left the Playing state; otherwise the loop
                // gives up after about 5 seconds of frame time.
                if(!_MagicCircle.GetCurrentAnimatorStateInfo(0).IsName("Playing") &&
                    !_Godness.GetCurrentAnimatorStateInfo(0).IsName("Playing")) break;

                // 클릭 시, 스킵 가능
                if(_WasClick)
                {
                    _MagicCircle.SetTrigger("Skip");
                    _Godness.SetTrigger("Skip");
                    // Clearing the flag makes one click send Skip once rather than every frame.
                    _WasClick = false;
                }
            }
            else 
            {
                _MagicCircle.SetTrigger("Skip");
                _Godness.SetTrigger("Skip");
                break;
            }

            yield return null;
        } // 전신주술 


        // %%%% 아이템 보여주는 파트(클릭으로 넘기기 가능)
        
		for(int i = Mathf.Max(0, _Items.Length - _Type.Count); i < _Items.Length; i++)
        {
			// The loop starts at the first filled slot, so with slots 7 to 9 filled the last-added
			// result appears first. Hero results get the full summon effect first unless skipped,
			// with the aura hidden meanwhile.
			if(!_WasSkip && _Items[i].GetGachaType() == (int)E_GachaType.Hero)
			{
                _AuraEffect.SetActive(false);

				SingleTon<SummonEffectMgr>.Instance.Show(_Items[i].GetGachaIDX(), _Items[i].GetOverlapHero(), false);
				// Waits for the frame end so SummonEffectMgr reports itself visible before the
				// while loop polls it.
				yield return new WaitForEndOfFrame();

				while(SingleTon<SummonEffectMgr>.Instance.GetIsVisible())
				{
					yield return null;
				}

                _AuraEffect.SetActive(true);
			}

            _Items[i].gameObject.SetActive(true);

            // Each revealed slot waits up to 1 second, or less if a click comes first.
            if(!_WasSkip) yield return StartCoroutine(WaitOnClick(1f));
        }

        if(!_WasSkip) yield return StartCoroutine(WaitOnClick(2f));
        
        // The OK button appears only after every slot is active, whether or not the reveal was
        // skipped.
        _OKButton.gameObject.SetActive(true);
    }

    public void Click_BG()
    {
        _WasClick = true;
    }

    public void Click_Skip()
    {
        _WasSkip = true;
    }

    /// <summary>
    /// Waits up to the given seconds of frame time; a click ends it early and is cleared so it does
    /// not also cut the next wait.
    /// </summary>
    IEnumerator WaitOnClick(float _WaitSeconds)
    {
        for(float i = 0; i <= _WaitSeconds; i += Time.deltaTime)
        {
            if(_WasClick) 
            {
                _WasClick = false;
                break;
            }
            
            yield return null;
        }
    }

    public void Click_OK()
    {
        Close();

        // The tutorial checks run only before the first resurrection.
        if(SingleTon<PlayerMgr>.Instance.GetResurrection() <= 0)
        {
            SingleTon<TutorialMgr>.Instance.CheckGachaB();
            SingleTon<TutorialMgr>.Instance.CheckPartyB();
        }
    }
}
