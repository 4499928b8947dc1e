/*
 * Shows one gacha result. SetScreen stores the type, index and overlap flag that GachaEffectMgr
 * later reads through the getters. From the result type and its table grade, it picks the
 * portrait, the artifact sprite, the frame sprite and which of the three highlight effects is lit.
 */
using UnityEngine;

public class GachaItem : MonoBehaviour 
{
	public UISprite 	_GachaFrame     ;
	public UITexture 	_GachaPortrait  ;
    public UISprite     _GachaArtifact  ;
    public GameObject[] _Effects        ;

	int _GachaType	        ;
	int _GachaIDX   	    ;
    bool _OverlapHero       ;

	public void SetScreen(int _Type, int _IDX, bool _OverlapHero)
	{
		_GachaType  = _Type;
		_GachaIDX 	= _IDX;
        this._OverlapHero = _OverlapHero;

        string str = string.Empty;

		// 조각상일 경우
        if(_GachaType == (int)E_GachaType.HeroPiece)
        {
            // An awaken item maps to its hero; -1 means no hero, and the portrait is then left as
            // it was.
            int heroIDX = SingleTon<TableMgr>.Instance.GetAwakenItemToHeroIDX(_IDX);

            if(_GachaPortrait != null && heroIDX != -1)
                _GachaPortrait.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", heroIDX);

            _GachaArtifact.spriteName = "Empty";
            str = "Gacha_Silver_02";

            _Effects[0].SetActive(false);
            _Effects[1].SetActive(false);
            _Effects[2].SetActive(true);
        }

        // 유물일 경우 (초월 조각은 X)
        else if(_GachaType == (int)E_GachaType.Artifact)
        {
            if(_GachaPortrait != null)
                _GachaPortrait.mainTexture = null;

            _GachaArtifact.spriteName = string.Format("Artifact{0}", _IDX);

            int grade = SingleTon<TableMgr>.Instance.GetArtifactGrade(_IDX);
            // Grade is zero-based, so grade 2 picks "Gacha_artifact_03".
            str = string.Format("Gacha_artifact_0{0}", grade + 1);

            // Only grades 4 and 3 light an effect; lower grades show none.
            _Effects[0].SetActive(grade == 4);
            _Effects[1].SetActive(grade == 3);
            _Effects[2].SetActive(false);
        }

        // 영웅일 경우 (유물, 초월 조각까지 포함한 영웅 소환)
		else
		{
			if(_GachaPortrait != null)
                _GachaPortrait.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", _IDX);

            // Any type that is neither HeroPiece nor Artifact takes this hero branch.
            int grade = SingleTon<TableMgr>.Instance.GetAwaken(_IDX);
            
            _GachaArtifact.spriteName = "Empty";

            // Grades 0 to 2 pick the frame; any other grade leaves str empty and lights no effect.
            switch(grade)
            {
                case 0 : str = "Gacha_Silver_01"    ; break;
                case 1 : str = "Gacha_Gold_01"      ; break;
                case 2 : str = "Gacha_Platinum_01"  ; break;
            }

            _Effects[0].SetActive(grade == 2);
            _Effects[1].SetActive(grade == 1);
            _Effects[2].SetActive(grade == 0);
		}

        // Portrait and frame may be unassigned, so both are null-checked before use.
        if(_GachaFrame != null)
            _GachaFrame.spriteName = str;
	}

	public int GetGachaType()
	{
		return _GachaType;
	}

	public int GetGachaIDX()
	{
		return _GachaIDX;
	}

    public bool GetOverlapHero()
    {
        return _OverlapHero;
    }
}
