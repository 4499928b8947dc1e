/*
 * Draws one row of the artifact list and turns a tap into an enchant, awaken or compose selection.
 * The row index _Num maps to a player artifact through ArtifactMgr.GetArtifactIDX, and
 * ArtifactMgr.GetSelect picks the mode for both the display and the click. SetScreen puts the
 * artifact's position in the awaken or compose list into _Label[1]. OnClick reads that label back
 * to decide whether the artifact can still be added.
 */
using UnityEngine;

public class ArtifactItem : DynamicScrollItem
{
	public UISprite _ObjSlot;
	public UISprite _SpriteArtifact;
    public UISprite[] _SpriteStar;
	public UILabel[] _Label;	
	
	public override void SetScreen()
	{
		int _i_IDX		    = SingleTon<ArtifactMgr>.Instance.GetArtifactIDX(_Num); // 아티팩트 목록 인덱스

        int _i_Type         = SingleTon<PlayerMgr>.Instance.GetArtifactType(_i_IDX);

        _ObjSlot.color      = SingleTon<SystemMgr>.Instance.GetItemFrameColor(SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_i_IDX));
		_SpriteArtifact.spriteName	 = "Artifact"+_i_Type;
        _Label[0].text      = "+"+SingleTon<PlayerMgr>.Instance.GetArtifactEnchant(_i_IDX);

		switch (SingleTon<ArtifactMgr>.Instance.GetSelect())
		{
		case 0:
			_Label[1].text = string.Empty;
			break;
		case 1:
			// The list checks return a 0-based position or a negative value; the label shows the
			// position 1-based, so position 0 shows "1".
			if(SingleTon<ArtifactMgr>.Instance.CheckAwakenList(_i_IDX) >= 0)
			{
				_Label[1].text = string.Format("{0}", SingleTon<ArtifactMgr>.Instance.CheckAwakenList(_i_IDX) + 1);				
			}
			else
			{
				_Label[1].text = string.Empty;					
			}					
			break;
		case 2:
			if(SingleTon<ArtifactMgr>.Instance.CheckComposeList(_i_IDX) >= 0)
			{
				_Label[1].text = string.Format("{0}", SingleTon<ArtifactMgr>.Instance.CheckComposeList(_i_IDX) + 1);
			}
			else
			{
				_Label[1].text = string.Empty;					
			}						
			break;
		}

        // The equip marker shows only when the equip value is above 0.
        _Label[2].gameObject.SetActive(SingleTon<PlayerMgr>.Instance.GetArtifactEquip(_i_IDX) > 0);


        for (int _i = 0; _i < _SpriteStar.Length; _i++)
        {
            // Stars 0 to awaken - 1 are shown; for example, awaken 2 lights the first two stars.
            if (_i < SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(_i_IDX))
            {
                _SpriteStar[_i].gameObject.SetActive(true);
            }
            else
            {
                _SpriteStar[_i].gameObject.SetActive(false);
            }
        }
	}	
	
	public override void OnClick()
	{
		int _i_IDX		= SingleTon<ArtifactMgr>.Instance.GetArtifactIDX(_Num); // 아티팩트 목록 인덱스
        int _i_Awaken   = SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(_i_IDX);
        

		switch (SingleTon<ArtifactMgr>.Instance.GetSelect())
		{
		case 0: // 강화
			SingleTon<ArtifactMgr>.Instance.SelectEnchant(_i_IDX);
			break;
		case 1:
			// An empty label means the artifact is not in the list yet, so a row already in it
			// ignores the tap. This relies on SetScreen having run for the current mode.
			if(_Label[1].text == string.Empty)
			{
                if (SingleTon<ArtifactMgr>.Instance.GetAwakenArray() >= 0 && _i_Awaken > 0)
                {
                    // An awakened artifact goes through a TwoButtonMgr confirmation whose confirm
                    // callback is Select. In awaken mode this also requires GetAwakenArray() to be
                    // 0 or more.
                    SingleTon<TwoButtonMgr>.Instance.Show(Select, null, 2, 3, 772, 1858);
                }
                else
                {
                    SingleTon<ArtifactMgr>.Instance.SelectAwaken(_i_IDX);
                }
			}
			break;
		case 2:
			if(_Label[1].text == string.Empty)
			{
                if (_i_Awaken > 0)
                {
                    SingleTon<TwoButtonMgr>.Instance.Show(Select, null, 2, 3, 772, 1859);
                }
                else
                {
                    SingleTon<ArtifactMgr>.Instance.SelectCompose(_i_IDX);
                }
			}				
			break;
		}
	}

    /// <summary>
    /// Confirm callback from OnClick: it resolves the artifact index again and adds the artifact by
    /// the current mode, so mode 0 does nothing here.
    /// </summary>
    public void Select()
    {
        int _i_IDX = SingleTon<ArtifactMgr>.Instance.GetArtifactIDX(_Num); // 아티팩트 목록 인덱스


        switch (SingleTon<ArtifactMgr>.Instance.GetSelect())
		{
		case 1:
			SingleTon<ArtifactMgr>.Instance.SelectAwaken(_i_IDX);
			break;
		case 2:
            SingleTon<ArtifactMgr>.Instance.SelectCompose(_i_IDX);
			break;
		}
    }
}
