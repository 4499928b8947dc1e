/*
 * Plays a hero-summon popup as one coroutine: a gear effect, plus thunder for awaken 2 and up,
 * runs for up to 4 seconds, then the hero prefab is placed under _HeroPos with its stars and plays
 * Skill1, or else Ready, before Idle, and the popup closes itself after up to 3 more seconds.
 * Background taps skip in two stages through _SkipReady and _SkipEnd, and Close undoes the setup
 * by destroying the hero and re-enabling the hero-info model that Show hid.
 */
using System.Collections;
using UnityEngine;


public class SummonEffectMgr : NormalPopup<SummonEffectMgr> {

    public Transform _HeroPos;
    public UILabel _OverlapHeroLabel;

    public GameObject _ThunderEffect;
    public GameObject _GearEffect;
    public GameObject[] _Starts;
    public GameObject _EmptyStartRoot;
  
    private int _HeroIDX;
    private int _Awaken;
    private GameObject _Hero;
    private bool _SkipReady;
    private bool _SkipEnd;
    private bool _OverlapHero;
    private bool _SixStar;

    private void Awake() {
        base.Awake();
        _ThunderEffect.SetActive(false);
        _GearEffect.SetActive(false);
        _OverlapHeroLabel.text = string.Empty;
    }

    /// <summary>
    /// Starts by name so that StopCoroutine("Summon") can cancel a run still in progress before the
    /// new one begins.
    /// </summary>
    public void Show(int _HeroIDX, bool _OverlapHero, bool _SixStar = false) {
        Open();

        this._HeroIDX = _HeroIDX;

        _Awaken = SingleTon<TableMgr>.Instance.GetAwaken(this._HeroIDX);

        SingleTon<HeroInfoMgr>.Instance.SetHeroModelActive(false);
        this._OverlapHero = _OverlapHero;
        _OverlapHeroLabel.text = string.Empty;
        this._SixStar = _SixStar;
        _SkipReady = _SkipEnd = false;

        _EmptyStartRoot.SetActive(false);
        for (int i = 0; i < _Starts.Length ; i++)
        {
            _Starts[i].SetActive(false);
        }

        StopCoroutine("Summon");
        StartCoroutine("Summon");
    }

    private IEnumerator Summon() {
        _EmptyStartRoot.SetActive(false);
        for (int i = 0; i < _Starts.Length; i++) {
            _Starts[i].SetActive(false);
        }

        if (_SkipReady == false)
        {
            if (_Awaken >= 2)
            {
                _ThunderEffect.SetActive(true);
            }

            _GearEffect.SetActive(true);
        }

        // Waits up to 4 seconds of frame time; the first background tap cuts it short and hides
        // the intro effects.
        for (float i = 0f; i <= 4f; i += Time.deltaTime) {
            if (_SkipReady == true) {
                _GearEffect.SetActive(false);
                _ThunderEffect.SetActive(false);
                break;
            }

            yield return null;
        }

        _Hero = SingleTon<ResourceMgr>.Instance.GetPrefab("hero", _HeroIDX);

        if (_Hero != null) {
            _Hero.transform.SetParent(_HeroPos);
            NGUITools.SetChildLayer(_HeroPos, _HeroPos.gameObject.layer);
            _Hero.transform.localPosition = Vector3.zero;
            _Hero.transform.localRotation = Quaternion.identity;
            _Hero.transform.localScale = Vector3.one;

            if (_OverlapHero) {
                _OverlapHeroLabel.text = SingleTon<TableMgr>.Instance.GetLanguage(_OverlapHeroLabel, 118);
            }

            _EmptyStartRoot.SetActive(true);

            if (_SixStar)
            {
                for (int i = 0; i < _Starts.Length; i++)
                {
                    _Starts[i].SetActive(true);
                }
            }
            else
            {
                // Lights _Awaken + 1 stars, e.g. awaken 2 lights stars 0 to 2; six-star summons
                // light every star.
                for (int i = 0; i <= _Awaken; i++)
                {
                    _Starts[i].SetActive(true);
                }
            }

            Animation _Animation = _Hero.GetComponent<Animation>();

            if (_Animation == null) {
                _Animation = _Hero.GetComponentInChildren<Animation>();
            }

            if (_Animation != null) {
                if (_Animation["Skill1"] != null) {
                    _Animation.Play("Skill1");

                    yield return new WaitForEndOfFrame();

                    while (_Animation.IsPlaying("Skill1")) {
                        if (_SkipReady == true) {
                            break;
                        }

                        yield return null;
                    }
                }
                else if (_Animation["Ready"] != null) {
                    _Animation.Play("Ready");

                    yield return new WaitForEndOfFrame();

                    while (_Animation.IsPlaying("Ready")) {
                        if (_SkipReady == true) {
                            break;
                        }

                        yield return null;
                    }
                }

                _Animation.Play("Idle");
            }
        }

        // Marks the intro as done so the next tap sets _SkipEnd and ends the 3-second hold early.
        _SkipReady = true;

        for (float i = 0f; i <= 3f; i += Time.deltaTime) {
            if (_SkipEnd == true) {
                break;
            }

            yield return null;
        }

        Close();
    }

    /// <summary>
    /// Stops the coroutine and hides the effects before the base close, then destroys the spawned
    /// hero and shows the hero-info model again.
    /// </summary>
    public new void Close() {
        StopCoroutine("Summon");
        _ThunderEffect.SetActive(false);
        _GearEffect.SetActive(false);

        base.Close();
        
        if (_Hero != null) {
            Destroy(_Hero);
            _Hero = null;
        }

        SingleTon<HeroInfoMgr>.Instance.SetHeroModelActive(true);
    }

    /// <summary>
    /// A first tap skips the intro and animation; a tap after that ends the final hold.
    /// </summary>
    public void Click_BG() {
        if (_SkipReady == true) {
            _SkipEnd = true;
        }
        else {
            _SkipReady = true;
        }
    }

    public bool GetIsVisible() {
        return _Visible[0].activeSelf;
    }
}
