/*
 * Keeps a list of opponent players and their battle setup: four hero slots, a list of equipped
 * artifacts, party buffs and a representative fairy. Setters find an opponent by player index and
 * do nothing when it is absent. Getters instead take a position in the list, so callers write by
 * player index and read by position. Artifact ability values are not stored; they are looked up
 * from TableMgr using the equip's type, enchant and awaken. Party buffs are a snapshot taken by
 * SetPartyBuff, so they go stale when hero slots change afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class Opponent
{
    public class Hero
    {
        public int _IDX;        // 무장 인덱스
        public int _Grade;      // 무장 성급
        public int _Awaken;     // 무장 각성
        /// <summary>
        /// All three fields start at -1, which marks an empty slot; such a slot gives a skill count
        /// of 0 through GetHeroSkillCount.
        /// </summary>
        public Hero() { _IDX = _Grade = _Awaken = -1; }
    }
    
    public class Artifact
    {
        public int _Type;       // 보물 타입
        public int _Enchant;	// 보물 강화 단계
        public int _Awaken;     // 보물 각성 단계
    }

    public int _PlayerIDX;      // 플레이어 인덱스
    public string _PlayerName;  // 플레이어 이름
    public int _PlayerLv;       // 플레이어 레벨
    public int _Score;          // 플레이어 점수
    public int _Rank;           // 플레이어 랭킹
    /// <summary>
    /// Fixed at four slots; SetHero and SetPartyBuff index 0 to 3, and any other slot number
    /// throws.
    /// </summary>
    public Hero[] _Heros = new Hero[4];					// 구성 무장 목록
    public List<Artifact> _Equips = new List<Artifact>();			// 구성 보물 목록
    /// <summary>
    /// Filled only by SetPartyBuff from TableMgr and empty until then.
    /// </summary>
    public List<int[]> _PartyBuff = new List<int[]>();

	public int _FairyAlbum;		// 대표 요정 인덱스

    public Opponent(int _PlayerIDX, string _PlayerName, int _PlayerLv) { this._PlayerIDX = _PlayerIDX; this._PlayerName = _PlayerName; this._PlayerLv = _PlayerLv;
        for(int i = 0; i < _Heros.Length; i++) { _Heros[i] = new Hero(); }
    }
    public void SetHero(int _SlotNum, int _HeroIDX, int _HeroGrade, int _HeroAwaken) { _Heros[_SlotNum]._IDX = _HeroIDX; _Heros[_SlotNum]._Grade = _HeroGrade; _Heros[_SlotNum]._Awaken = _HeroAwaken; }
    public void AddEquip(int _Type, int _Enchant, int _Awaken) { Artifact _Equip = new Artifact(); _Equip._Type = _Type; _Equip._Enchant = _Enchant; _Equip._Awaken = _Awaken; _Equips.Add(_Equip); }
    /// <summary>
    /// Passes all four hero indices to TableMgr, including -1 for empty slots, and replaces the
    /// list with the result, so call it after every SetHero.
    /// </summary>
    public void SetPartyBuff() { _PartyBuff = SingleTon<TableMgr>.Instance.CalcPartyEffectBuffs(new int[] { _Heros[0]._IDX, _Heros[1]._IDX, _Heros[2]._IDX, _Heros[3]._IDX } ); }
}

public class OpponentMgr : SingleTon<OpponentMgr>
{
    List<Opponent> _Opponents = new List<Opponent>();
    /// <summary>
    /// Clear resets this to -1, but Remove and RemoveAt leave it as is; because later entries shift
    /// down, the same position then refers to another opponent.
    /// </summary>
    public int _Selected = -1; //인게임에서 선택한 친구의 Index.
    
    public int GetCount() { return _Opponents.Count; }
    /// <summary>
    /// Updates in place by player index, so Add never creates duplicates. An existing entry keeps
    /// its heroes, equips, score and rank, and only its name and level change.
    /// </summary>
    public void Add(int _PlayerIDX, string _PlayerName, int _PlayerLv)
    { 
        Opponent _Opponent = _Opponents.Find((Opponent _Item) => { return _Item._PlayerIDX == _PlayerIDX; });
        if(_Opponent != null)
        {
            _Opponent._PlayerName = _PlayerName;
            _Opponent._PlayerLv = _PlayerLv;
        }
        else
        {
            _Opponent = new Opponent(_PlayerIDX, _PlayerName, _PlayerLv);
            _Opponents.Add(_Opponent);
        }
    }
    public void Remove(int _PlayerIDX)
    {
        // Removes every entry with that player index; an unknown index is ignored.
        _Opponents.RemoveAll((Opponent _Item) => { return _Item._PlayerIDX == _PlayerIDX; });
    }
    public void RemoveAt(int _Num) { _Opponents.RemoveAt(_Num); }
    public void Clear() { _Opponents.Clear(); _Selected = -1; }
    public void SetPlayerScore(int _PlayerIDX, int _Score)
    {
        Opponent _Opponent = _Opponents.Find((Opponent _Item) => { return _Item._PlayerIDX == _PlayerIDX; });
        if(_Opponent != null) _Opponent._Score = _Score;
    }
    public void SetPlayerRank(int _PlayerIDX, int _Rank)
    {
        Opponent _Opponent = _Opponents.Find((Opponent _Item) => { return _Item._PlayerIDX == _PlayerIDX; });
        if(_Opponent != null) _Opponent._Rank = _Rank;
    }
    public void SetPartyBuff(int _PlayerIDX)
    {
        Opponent _Opponent = _Opponents.Find((Opponent _Item) => { return _Item._PlayerIDX == _PlayerIDX; });
        if(_Opponent != null) _Opponent.SetPartyBuff();
    }

    /// <summary>
    /// Unlike the other getters, this checks the range and returns -1 for a position outside the
    /// list instead of throwing.
    /// </summary>
    public int GetPlayerIDX(int _Num) { if(_Num < 0 || _Num >= GetCount()) { return -1; } return _Opponents[_Num]._PlayerIDX; }
    public string GetPlayerName(int _Num) { return _Opponents[_Num]._PlayerName; }
    public int GetPlayerLv(int _Num) { return _Opponents[_Num]._PlayerLv; }
    public int GetPlayerScore(int _Num) { return _Opponents[_Num]._Score; }
    public int GetPlayerRank(int _Num) { 
        return _Opponents[_Num]._Rank; }
    public int GetWinPoint(int _Num)
    {
        // Depends only on the position, not on any stored opponent: positions 0, 1 and 2 give 11,
        // 13 and 17, and any other gives 0.
        switch(_Num)
        {
        case 0: return 11;
        case 1: return 13;
        case 2: return 17;
        }
        return 0;
    }
    public List<int[]> GetPartyBuff(int _Num) { return _Opponents[_Num]._PartyBuff; }

    public void SetHero(int _PlayerIDX, int _SlotNum, int _HeroIDX, int _HeroGrade, int _HeroAwaken)
    {
        Opponent _Opponent = _Opponents.Find((Opponent _Item) => { return _Item._PlayerIDX == _PlayerIDX; });
        if(_Opponent != null) _Opponent.SetHero(_SlotNum, _HeroIDX, _HeroGrade, _HeroAwaken);
    }
    /// <summary>
    /// An unset slot returns -1 from the Hero defaults, while a position outside the list throws.
    /// </summary>
    public int GetHeroIDX(int _Num, int _SlotNum) { if(_Opponents[_Num] != null) { return _Opponents[_Num]._Heros[_SlotNum]._IDX; } return -1; }
    public int GetHeroGrade(int _Num, int _SlotNum) { if(_Opponents[_Num] != null) { return _Opponents[_Num]._Heros[_SlotNum]._Grade; } return -1; }
    public int GetHeroAwaken(int _Num, int _SlotNum) { if(_Opponents[_Num] != null) { return _Opponents[_Num]._Heros[_SlotNum]._Awaken; } return -1; }
    /// <summary>
    /// One skill more than the awaken level: awaken 0 gives 1, awaken 2 gives 3, and an unset slot
    /// (-1) gives 0.
    /// </summary>
    public int GetHeroSkillCount(int _Num, int _SlotNum) { return GetHeroAwaken(_Num, _SlotNum) + 1; }
    public int GetHeroSkillIDX(int _Num, int _SlotNum, int _SkillNum)
    {
        int _HeroIDX = GetHeroIDX(_Num, _SlotNum);
        return SingleTon<TableMgr>.Instance.GetSkillID(_HeroIDX, _SkillNum);
    }

    /// <summary>
    /// Clear before re-adding, since AddEquip appends and would otherwise leave the old artifacts
    /// in the list as well.
    /// </summary>
    public void ResetEquipt(int _PlayerIDX)
    {
        Opponent _Opponent = _Opponents.Find((Opponent _Item) => { return _Item._PlayerIDX == _PlayerIDX; });
        if(_Opponent != null) _Opponent._Equips.Clear();
    }
    public void AddEquip(int _PlayerIDX, int _Type, int _Enchant, int _Awaken)
    {
        Opponent _Opponent = _Opponents.Find((Opponent _Item) => { return _Item._PlayerIDX == _PlayerIDX; });
        if(_Opponent != null) _Opponent.AddEquip(_Type, _Enchant, _Awaken);
    }
    public int GetEquipCount(int _Num) { return _Opponents[_Num]._Equips.Count; }
    public int GetEquipType(int _Num, int _SlotNum) { return _Opponents[_Num]._Equips[_SlotNum]._Type; }
    public int GetEquipEnchant(int _Num, int _SlotNum) { return _Opponents[_Num]._Equips[_SlotNum]._Enchant; }
    public int GetEquipAwaken(int _Num, int _SlotNum) { return _Opponents[_Num]._Equips[_SlotNum]._Awaken; }
    /// <summary>
    /// Here _SlotNum is a position in the equip list, not a hero slot; the target data comes from
    /// TableMgr by the equip's type.
    /// </summary>
    public int GetArtifactTargetType(int _Num, int _SlotNum)
    {
        return SingleTon<TableMgr>.Instance.GetTargetType(GetEquipType(_Num, _SlotNum));
    }
    public int GetArtifactTargetValue(int _Num, int _SlotNum)
    {
        return SingleTon<TableMgr>.Instance.GetTargetValue(GetEquipType(_Num, _SlotNum));
    }
    public AbilityType GetArtifactAbilityType(int _Num, int _SlotNum, int _AbilityIDX)
    {
        return SingleTon<TableMgr>.Instance.GetArtifactAbilityType(GetEquipType(_Num, _SlotNum), _AbilityIDX);
    }
    public float GetArtifactAbilityValue(int _Num, int _SlotNum, int _AbilityIDX)
    {
        return SingleTon<TableMgr>.Instance.GetArtifactAbilityValue(GetEquipType(_Num, _SlotNum), _AbilityIDX, GetEquipAwaken(_Num, _SlotNum));
    }
    public float GetArtifactAbilityAddValue(int _Num, int _SlotNum, int _AbilityIDX)
    {
        return SingleTon<TableMgr>.Instance.GetArtifactAbilityAddValue(GetEquipType(_Num, _SlotNum), _AbilityIDX, GetEquipAwaken(_Num, _SlotNum));
    }
    public float GetArtifactAbilityTotalValue(int _Num, int _SlotNum, int _AbilityIDX)
    {
        // The total also depends on the enchant level, while the base and add values use only
        // type, ability index and awaken.
        return SingleTon<TableMgr>.Instance.GetArtifactAbilityTotalValue(GetEquipType(_Num, _SlotNum), GetEquipEnchant(_Num, _SlotNum), _AbilityIDX, GetEquipAwaken(_Num, _SlotNum));
    }

    public void SetFairyAlbum(int _PlayerIDX, int _Fairy)
    {
        Opponent _Opponent = _Opponents.Find((Opponent _Item) => { return _Item._PlayerIDX == _PlayerIDX; });
        if(_Opponent != null) _Opponent._FairyAlbum = _Fairy;
    }

    public int GetFairyAlbum(int _Num)
    {
        // An opponent never given a fairy returns 0, the int default.
        return _Opponents[_Num]._FairyAlbum;
    }
}
