/*
 * Shows the outcome of an artifact awaken or compose attempt as a popup. Show stores the result
 * key, the artifact index and the awaken level, opens the popup and then calls SetScreen.
 * SetScreen uses the result key to pick the background, title colour, message, star row and
 * artifact display. Click_Close plays the shared click sound and closes the popup.
 */
using UnityEngine;

public class ArtifactResultMgr : NormalPopup<ArtifactResultMgr>
{
    public Color[] _Color;
    public UILabel[] _Label;
    public GameObject[] _Star;
    public UISprite _SpriteResult;
    public GameObject _ParticleSystem;
    public GameObject _Box;
    public UISprite _Artifact;
    /// <summary>
    /// SetScreen matches this key against exactly four strings. Any other value updates only the
    /// third label and leaves everything else as the previous showing left it.
    /// </summary>
    string _Result;
    /// <summary>
    /// Artifact type number. The artifact sprite name is "Artifact" plus this value, so 5 gives
    /// "Artifact5".
    /// </summary>
    int _IDX = 0;
    /// <summary>
    /// Number of stars lit, used only for a successful awaken.
    /// </summary>
    int _Awaken = 0;

    /// <summary>
    /// SetScreen reads these fields, so they must be set before it runs. Open comes first, so the
    /// popup is active before its contents are filled.
    /// </summary>
    public void Show(string _Result, int _IDX, int _Awaken)
    {
        this._Result = _Result;
        this._IDX = _IDX;
        this._Awaken = _Awaken;
        Open();
        SetScreen();
    }

    void SetScreen()
    {
        _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], 2);

        switch (_Result)
        {
            case "AwakenSuccess":
                {
                    _SpriteResult.spriteName = "LevelUP_BG";
                    _Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], 1841);
                    // The six leading newlines push the localized message six lines down inside
                    // the label.
                    _Label[1].text = string.Format("\n\n\n\n\n\n{0}", SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], 1843));
                    _Label[0].color = _Color[0];

                    // Lights the first _Awaken stars and hides the rest. With _Awaken 3 and five
                    // stars, indices 0 to 2 are shown and 3 and 4 are hidden. A value above the
                    // star count lights all of them.
                    for (int i = 0; i < _Star.Length; i++)
                    {
                        if (i < _Awaken)
                            _Star[i].SetActive(true);
                        else
                            _Star[i].SetActive(false);
                    }

                    _ParticleSystem.SetActive(true);
                    _Box.SetActive(true);
                    _Artifact.gameObject.SetActive(true);
                    _Artifact.spriteName = string.Format("Artifact{0}", _IDX);
                }
                break;
            case "AwakenFailed":
                {
                    _SpriteResult.spriteName = "Fail_BG";
                    _Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], 1840);
                    // Unlike the other three cases, this message has no leading newlines, and the
                    // box and artifact below are hidden.
                    _Label[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], 1842);
                    _Label[0].color = _Color[1];

                    // Stars are lit only on awaken success. Each other case clears them, so none
                    // are left over from an earlier showing.
                    for (int i = 0; i < _Star.Length; i++)
                    {
                        _Star[i].SetActive(false);
                    }

                    _ParticleSystem.SetActive(false);
                    _Box.SetActive(false);
                    _Artifact.gameObject.SetActive(false);
                }
                break;
            case "ComposeSuccess":
                {
                    _SpriteResult.spriteName = "LevelUP_BG";
                    _Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], 1841);
                    _Label[1].text = string.Format("\n\n\n\n\n\n{0}", SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], 1845));
                    _Label[0].color = _Color[0];

                    for (int i = 0; i < _Star.Length; i++)
                    {
                        _Star[i].SetActive(false);
                    }

                    _ParticleSystem.SetActive(true);
                    _Box.SetActive(true);
                    _Artifact.gameObject.SetActive(true);
                    _Artifact.spriteName = string.Format("Artifact{0}", _IDX);
                }
                break;
            case "ComposeFailed":
                {
                    _SpriteResult.spriteName = "Fail_BG";
                    _Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], 1840);
                    _Label[1].text = string.Format("\n\n\n\n\n\n{0}", SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], 1844));
                    _Label[0].color = _Color[1];

                    for (int i = 0; i < _Star.Length; i++)
                    {
                        _Star[i].SetActive(false);
                    }

                    // A failed compose still shows the box and the artifact; only the particle
                    // effect is off.
                    _ParticleSystem.SetActive(false);
                    _Box.SetActive(true);
                    _Artifact.gameObject.SetActive(true);
                    _Artifact.spriteName = string.Format("Artifact{0}", _IDX);
                }
                break;
        }
    }

    public void Click_Close()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        Close();
    }
}
