/*
 * Draws one owned artifact into a slot and forwards clicks on it. SetArtifact reads the grade,
 * type, enchant and awaken level for an artifact index from PlayerMgr. OnClick passes this slot's
 * number to ArtifactMgr's awaken or compose handler, depending on ArtifactMgr's current selection.
 */
using UnityEngine;

public class ArtifactSlot : MonoBehaviour
{
    /// <summary>
    /// Slot number reported to ArtifactMgr when this slot is clicked.
    /// </summary>
    public int _Slot = 0;
    public UISprite _ObjSlot;
    public UISprite _SpriteArtifact;
    public UISprite[] _SpriteStar;
    public UILabel _Label;

    public void SetArtifact(int _A_IDX)
    {
        // A negative index means an empty slot, and only hides the frame.
        if (_A_IDX >= 0)
        {
            _ObjSlot.gameObject.SetActive(true);
            _ObjSlot.color = SingleTon<SystemMgr>.Instance.GetItemFrameColor(SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_A_IDX));
            _SpriteArtifact.spriteName = "Artifact" + SingleTon<PlayerMgr>.Instance.GetArtifactType(_A_IDX);
            _Label.text = "+" + SingleTon<PlayerMgr>.Instance.GetArtifactEnchant(_A_IDX);

            // Lights one star per awaken level. Awaken 2 shows stars 0 and 1 and hides the rest.
            for (int i = 0; i < _SpriteStar.Length; i++)
            {
                if (i < SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(_A_IDX))
                    _SpriteStar[i].gameObject.SetActive(true);
                else
                    _SpriteStar[i].gameObject.SetActive(false);
            }
        }
        else
            _ObjSlot.gameObject.SetActive(false);
    }

    void OnClick()
    {
        // Selection 1 routes the click to awaken and 2 to compose. Any other value makes the click
        // do nothing.
        switch (SingleTon<ArtifactMgr>.Instance.GetSelect())
        {
            case 1:
                SingleTon<ArtifactMgr>.Instance.Click_AwakenSlot(_Slot);
                break;
            case 2:
                SingleTon<ArtifactMgr>.Instance.Click_ComposeSlot(_Slot);
                break;
        }
    }
}
