using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps every character's pets (a PetInfoList per character seq: the owned pets and the seqs in
/// the equip slots) and the stat conversion the server gives for them; levels pets by the level
/// table's accumulated experience; keeps the cooldown of the equipped pets' active skills on the
/// skill bar (from each summon, on game time); and applies the pet replies (equip, summon, level
/// up, evolve, enchant).
/// </summary>
public class PetManager : SingletonGameObjectBase<PetManager>
{
    public const int MaxEquipSlotCount = PetInfoList._MaxEquipedPetCount;
    public const int MaxPassiveCount = 3;
    public const int MaxOptionCount = 2;
    public const int MaxExpItemSlotCount = 3;
    public const int MaxEvolveMaterialCount = 3;

    /// <summary>
    /// Set once the hero's pet list has come from the server.
    /// </summary>
    public static bool _isRequestPetInfo = false;

    /// <summary>
    /// Per equip slot: the pet can be summoned now (the skill bar sets and clears it).
    /// </summary>
    public bool[] _isEnableSummon = new bool[MaxEquipSlotCount];

    private Dictionary<int, PetInfoList> _petLists = new Dictionary<int, PetInfoList>();
    private Dictionary<int, Dictionary<ObjectStatusType, float>> _statConversions = new Dictionary<int, Dictionary<ObjectStatusType, float>>();

    /// <summary>
    /// Per equip slot: Time.time when its pet can be summoned again.
    /// </summary>
    private float[] _coolTimeEnd = new float[MaxEquipSlotCount];

    private int HeroSeq
    {
        get { return SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq; }
    }

    private PetInfoList GetPetInfoList(int charSeq)
    {
        PetInfoList petInfoList;
        _petLists.TryGetValue(charSeq, out petInfoList);
        return petInfoList;
    }

    #region Pet list
    public void SetPetList(int charSeq, List<int> equipedSeqs, List<PetInfo> petList)
    {
        _petLists[charSeq] = new PetInfoList(new List<int>(equipedSeqs), petList);
    }

    public void RemovePetList(int charSeq)
    {
        _petLists.Remove(charSeq);
    }

    /// <summary>
    /// Adds a pet the shop (or a cheat) gave to the character's list.
    /// </summary>
    public void SetPetInfoFromShop(PetInfo petInfo, int charSeq)
    {
        PetInfoList petInfoList = GetPetInfoList(charSeq);
        if (petInfoList == null)
        {
            petInfoList = new PetInfoList(new List<int>(), new List<PetInfo>());
            _petLists[charSeq] = petInfoList;
        }
        petInfoList.AddPet(petInfo);
    }

    /// <summary>
    /// The hero's pets.
    /// </summary>
    public List<PetInfo> GetPetList()
    {
        return GetPetList(HeroSeq);
    }

    /// <summary>
    /// A character's pets; empty when the character has none.
    /// </summary>
    public List<PetInfo> GetPetList(int charSeq)
    {
        PetInfoList petInfoList = GetPetInfoList(charSeq);
        return (petInfoList != null) ? petInfoList.GetPets() : new List<PetInfo>();
    }

    public int GetPetCount()
    {
        return GetPetList().Count;
    }

    public PetInfo GetPet(int petSeq)
    {
        PetInfoList petInfoList = GetPetInfoList(HeroSeq);
        return (petInfoList != null) ? petInfoList.GetPet(petSeq) : null;
    }

    /// <summary>
    /// The hero's pet of a pet code.
    /// </summary>
    public PetInfo FindPet(int petCode)
    {
        PetInfoList petInfoList = GetPetInfoList(HeroSeq);
        return (petInfoList != null) ? petInfoList.FindPet(petCode) : null;
    }

    /// <summary>
    /// The hero's equipped pets in slot order.
    /// </summary>
    public List<PetInfo> GetEquipedPets()
    {
        return GetEquipedPets(HeroSeq);
    }

    private List<PetInfo> GetEquipedPets(int charSeq)
    {
        PetInfoList petInfoList = GetPetInfoList(charSeq);
        return (petInfoList != null) ? petInfoList.GetEquipedPets() : new List<PetInfo>();
    }

    public List<int> GetEquipedPetCodes()
    {
        PetInfoList petInfoList = GetPetInfoList(HeroSeq);
        return (petInfoList != null) ? petInfoList.GetEquipedPetCodes() : new List<int>();
    }

    public List<int> GetEquipedPetSeqs(int charSeq)
    {
        PetInfoList petInfoList = GetPetInfoList(charSeq);
        if (petInfoList == null || petInfoList._equipedSeqs == null)
        {
            return new List<int>();
        }
        return new List<int>(petInfoList._equipedSeqs);
    }

    /// <summary>
    /// The hero's pet in an equip slot; null for an empty slot.
    /// </summary>
    public PetInfo GetEquipPet(int slot)
    {
        List<PetInfo> pets = GetPetList();
        for (int i = 0; i < pets.Count; i++)
        {
            if (pets[i]._bEquip && pets[i].PetEquipSlot == slot)
            {
                return pets[i];
            }
        }
        return null;
    }

    public bool IsEquipPetInSlot(int slot)
    {
        return GetEquipPet(slot) != null;
    }

    /// <summary>
    /// Puts the hero's pet into a slot here; the pet leaves any other slot and the pet that held
    /// the slot is taken off. RequestPetEquipData sends the slots to the server.
    /// </summary>
    public void EquipPet(int slot, int petSeq)
    {
        PetInfo pet = GetPet(petSeq);
        if (pet == null || slot < 0 || slot >= MaxEquipSlotCount)
        {
            return;
        }

        PetInfo before = GetEquipPet(slot);
        if (before != null)
        {
            before.PetEquipSlot = -1;
        }
        pet.PetEquipSlot = slot;
        RebuildEquipedSeqs(HeroSeq);
    }

    /// <summary>
    /// Rebuilds the equipped seqs of a character from its pets' slots, in slot order.
    /// </summary>
    private void RebuildEquipedSeqs(int charSeq)
    {
        PetInfoList petInfoList = GetPetInfoList(charSeq);
        if (petInfoList == null)
        {
            return;
        }
        List<int> equipedSeqs = new List<int>();
        for (int slot = 0; slot < MaxEquipSlotCount; slot++)
        {
            List<PetInfo> pets = petInfoList.GetPets();
            for (int i = 0; i < pets.Count; i++)
            {
                if (pets[i]._bEquip && pets[i].PetEquipSlot == slot)
                {
                    equipedSeqs.Add(pets[i]._petSeq);
                    break;
                }
            }
        }
        petInfoList.SetEquipPet(equipedSeqs);
    }

    public void RequestPetEquipData()
    {
        ProtocolManager.Instance.petProtocol.RequestPetEquip(GetEquipedPetSeqs(HeroSeq));
    }

    public void RequestPetEvolve(int petCode)
    {
        ProtocolManager.Instance.petProtocol.RequestPetEvolve(petCode);
    }

    public static void OpenUIPetInfo()
    {
        if (_isRequestPetInfo)
        {
            UIPetInfo.Create();
            return;
        }
        ProtocolManager.Instance.petProtocol.RequestPetInvenList(delegate(bool isSuccess)
        {
            if (isSuccess)
            {
                UIPetInfo.Create();
            }
        });
    }
    #endregion

    #region Level
    private static int GetAccumulateExp(int level)
    {
        if (level < 1)
        {
            return 0;
        }
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(CharacterInfo.GetLevelCode(level, LevelType.Normal), "accumulate_xp");
    }

    private static int GetMaxPetLevel()
    {
        return System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800402001, "value"));
    }

    /// <summary>
    /// Level 1 at no experience; each level's accumulated experience reached is one level more,
    /// up to the top level.
    /// </summary>
    public int GetPetLevelFromExp(int exp)
    {
        int maxLevel = GetMaxPetLevel();
        int level = 1;
        while (level < maxLevel && GetAccumulateExp(level) <= exp)
        {
            level++;
        }
        return level;
    }

    /// <summary>
    /// The experience gained within the current level.
    /// </summary>
    public int GetPetCurExpFromTotalExp(int exp)
    {
        return exp - GetAccumulateExp(GetPetLevelFromExp(exp) - 1);
    }

    /// <summary>
    /// The experience the current level takes in all.
    /// </summary>
    public int GetPetExpForNextLevelFromExp(int exp)
    {
        int level = GetPetLevelFromExp(exp);
        return GetAccumulateExp(level) - GetAccumulateExp(level - 1);
    }

    public int GetMaxLevelPetCount()
    {
        int maxLevel = GetMaxPetLevel();
        List<PetInfo> pets = GetPetList();
        int count = 0;
        for (int i = 0; i < pets.Count; i++)
        {
            if (pets[i]._petLevel >= maxLevel)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// True when one of the hero's pets can level up, evolve or be enchanted now.
    /// </summary>
    public bool isPetUpgradeEnable()
    {
        List<PetInfo> pets = GetPetList();
        for (int i = 0; i < pets.Count; i++)
        {
            if (pets[i].IsLevelUpAble() || pets[i].IsEvolveEnable() || pets[i].IsReinforceEnable())
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Stats
    public void SetPetStatConversionValuse(int charSeq, int hp, int mp, int atk, int def)
    {
        Dictionary<ObjectStatusType, float> values = new Dictionary<ObjectStatusType, float>();
        values.Add(ObjectStatusType.AddConstHp, hp);
        values.Add(ObjectStatusType.AddConstMp, mp);
        values.Add(ObjectStatusType.AddConstAtk, atk);
        values.Add(ObjectStatusType.AddConstDef, def);
        _statConversions[charSeq] = values;
    }

    /// <summary>
    /// Works the conversion out from the character's equipped pets.
    /// </summary>
    public void SetPetStatConversionValuse(int charSeq)
    {
        int hp = 0, mp = 0, atk = 0, def = 0;
        List<PetInfo> pets = GetEquipedPets(charSeq);
        for (int i = 0; i < pets.Count; i++)
        {
            if (pets[i] == null)
            {
                continue;
            }
            hp += pets[i].GetPetConversionHp();
            mp += pets[i].GetPetConversionMp();
            atk += pets[i].GetPetConversionAtk();
            def += pets[i].GetPetConversionDef();
        }
        SetPetStatConversionValuse(charSeq, hp, mp, atk, def);
    }

    public Dictionary<ObjectStatusType, float> GetPetStatConversionValues(int charSeq)
    {
        Dictionary<ObjectStatusType, float> values;
        if (!_statConversions.TryGetValue(charSeq, out values))
        {
            return new Dictionary<ObjectStatusType, float>();
        }
        return new Dictionary<ObjectStatusType, float>(values);
    }

    /// <summary>
    /// The passives of the character's equipped pets, summed per status (each passive row's
    /// buff_code is its status).
    /// </summary>
    public Dictionary<ObjectStatusType, float> GetEquipPetPassiveValues(int charSeq)
    {
        Dictionary<ObjectStatusType, float> values = new Dictionary<ObjectStatusType, float>();
        List<PetInfo> pets = GetEquipedPets(charSeq);
        OBTARIX.DataTable dataTable = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
        for (int i = 0; i < pets.Count; i++)
        {
            if (pets[i] == null)
            {
                continue;
            }
            for (int index = 0; index < MaxPassiveCount; index++)
            {
                int passiveCode = pets[i]._passiveSkillCode[index];
                if (passiveCode <= 0 || !dataTable.HasData(passiveCode, "buff_code"))
                {
                    continue;
                }
                ObjectStatusType statusType = (ObjectStatusType)(int)dataTable.GetData(passiveCode, "buff_code");
                float value;
                values.TryGetValue(statusType, out value);
                values[statusType] = value + pets[i].GetPassiveValueWithIndex(index);
            }
        }
        return values;
    }
    #endregion

    #region Cool time
    /// <summary>
    /// Every equipped slot starts a cooldown of ratio times its pet's cooldown (1 is a whole
    /// one), as a mode does when its fight begins.
    /// </summary>
    public void StartCoolTime(float ratio)
    {
        for (int i = 0; i < MaxEquipSlotCount; i++)
        {
            _coolTimeEnd[i] = Time.time + GetCoolTime(i) * ratio;
            _isEnableSummon[i] = false;
        }
    }

    /// <summary>
    /// Leaving the fight: no cooldown keeps running.
    /// </summary>
    public void StopCoolTime()
    {
        ResetCoolTime();
    }

    /// <summary>
    /// Every slot is ready at once.
    /// </summary>
    public void ResetCoolTime()
    {
        for (int i = 0; i < MaxEquipSlotCount; i++)
        {
            _coolTimeEnd[i] = 0f;
        }
    }

    private float GetCoolTime(int slot)
    {
        PetInfo pet = GetEquipPet(slot);
        return (pet != null) ? pet._activeSkillCoolTime : 0f;
    }

    /// <summary>
    /// Seconds until the slot is ready.
    /// </summary>
    public float GetPetActiveSkillRemainCoolTime(int slot)
    {
        return Mathf.Max(0f, _coolTimeEnd[slot] - Time.time);
    }

    /// <summary>
    /// How far the slot's cooldown has run: 1 or more is ready.
    /// </summary>
    public float GetPetActiveSKillCoolTimeRatio(int slot)
    {
        float coolTime = GetCoolTime(slot);
        if (coolTime <= 0f)
        {
            return 1f;
        }
        return 1f - GetPetActiveSkillRemainCoolTime(slot) / coolTime;
    }

    public void SetPetActiveSkillNoneCoolTime(int slot)
    {
        _coolTimeEnd[slot] = 0f;
    }

    /// <summary>
    /// Summons the pet: its buff skill goes to the hero and its slot's cooldown starts again.
    /// </summary>
    public void ActivateBuffSkill(PetInfo petInfo)
    {
        if (petInfo == null)
        {
            return;
        }
        if (petInfo.PetEquipSlot >= 0 && petInfo.PetEquipSlot < MaxEquipSlotCount)
        {
            _coolTimeEnd[petInfo.PetEquipSlot] = Time.time + petInfo._activeSkillCoolTime;
            _isEnableSummon[petInfo.PetEquipSlot] = false;
        }

        Player hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
        if (hero == null || petInfo._buffSkillCode <= 0)
        {
            return;
        }
        List<BuffEvent> buffs = GameUtil.GetBuffs(petInfo._buffSkillCode, hero);
        if (buffs == null)
        {
            return;
        }
        for (int i = 0; i < buffs.Count; i++)
        {
            hero.OnMessage(hero, buffs[i]);
        }
    }
    #endregion

    #region Replies
    /// <summary>
    /// The server's equip reply: the pets it sends take their new slots.
    /// </summary>
    public void PetEquipChange(List<PetInfo> petInfos)
    {
        PetInfoList petInfoList = GetPetInfoList(HeroSeq);
        if (petInfoList == null)
        {
            return;
        }
        for (int i = 0; i < petInfos.Count; i++)
        {
            PetInfo pet = petInfoList.GetPet(petInfos[i]._petSeq);
            if (pet != null)
            {
                pet.PetEquipSlot = petInfos[i].PetEquipSlot;
            }
        }
        RebuildEquipedSeqs(HeroSeq);
        SetPetStatConversionValuse(HeroSeq);
        RefreshHero();
        RefreshUIPetInfo();
    }

    public void PetSummonComplete(PetInfo petInfo)
    {
        SetPetInfoFromShop(petInfo, HeroSeq);
        UIPetInfo uiPetInfo = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIPetInfo>(UIPetInfo.GetDefaultName());
        if (uiPetInfo != null)
        {
            uiPetInfo.SetSummonPet(petInfo);
        }
    }

    /// <summary>
    /// itemNumber is the material's count after the level up.
    /// </summary>
    public void PetLevelUpComplete(PetInfo petInfo, int materialCode, int itemNumber)
    {
        ReplacePet(petInfo);
        SetItemAmount(materialCode, itemNumber);
        RefreshHero();
        RefreshUIPetInfo();
    }

    /// <summary>
    /// The counts, gold and hero coin are the totals after the evolve.
    /// </summary>
    public void PetEvolveComplete(PetInfo petInfo, int[] materialCodes, int[] itemNumbers, int gold, int heroCoin)
    {
        ReplacePet(petInfo);
        for (int i = 0; i < materialCodes.Length && i < itemNumbers.Length; i++)
        {
            SetItemAmount(materialCodes[i], itemNumbers[i]);
        }
        SingletonBase<GameInfo>.Instance.SetMoney(gold);
        SingletonBase<GameInfo>.Instance.SetHeroCoin(heroCoin);
        RefreshHero();
        RefreshUIPetInfo();
    }

    public void PetReinforceComplete(PetInfo petInfo)
    {
        ReplacePet(petInfo);
        RefreshHero();
        RefreshUIPetInfo();
    }

    /// <summary>
    /// The pet under the same seq is replaced; it keeps its slot when the reply has none.
    /// </summary>
    private void ReplacePet(PetInfo petInfo)
    {
        PetInfo before = GetPet(petInfo._petSeq);
        if (before != null && petInfo.PetEquipSlot < 0)
        {
            petInfo.PetEquipSlot = before.PetEquipSlot;
        }
        SetPetInfoFromShop(petInfo, HeroSeq);
        RebuildEquipedSeqs(HeroSeq);
        SetPetStatConversionValuse(HeroSeq);
    }

    private void SetItemAmount(int itemCode, int amount)
    {
        ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(HeroSeq, itemCode);
        if (item != null)
        {
            item.SetAmount(amount);
        }
    }

    private void RefreshHero()
    {
        Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
        if (hero != null && hero._ActorRoot != null)
        {
            hero._ActorRoot._StatusRenewal.Refresh();
        }
    }

    private void RefreshUIPetInfo()
    {
        UIPetInfo uiPetInfo = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIPetInfo>(UIPetInfo.GetDefaultName());
        if (uiPetInfo != null)
        {
            uiPetInfo.Refresh();
        }
    }
    #endregion
}
