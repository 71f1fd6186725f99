using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pets of each character (the hero's and the party's): the pet lists with their equip
/// slots, the stats the pets pass to their character (conversion and passives), the pet level of
/// an experience total, and the cool time of the equipped pets' active skills in a stage.
/// </summary>
public class PetManager : SingletonGameObjectBase<PetManager>
{
    public const int MaxEquipSlotCount = PetInfoList._MaxEquipedPetCount;
    public const int MaxPassiveCount = 3;
    public const int MaxOptionCount = 3;
    public const int MaxExpItemSlotCount = 3;
    public const int MaxEvolveMaterialCount = 3;

    /// <summary>
    /// The rows of the pet level table: Constans.GetCode(Pet, PetLevelCategory2, level), each with
    /// the total experience (need_exp) at which the level starts.
    /// </summary>
    public const int PetLevelCategory2 = 9000;

    /// <summary>
    /// True once the hero's pets came from the server.
    /// </summary>
    public static bool _isRequestPetInfo = false;

    /// <summary>
    /// Per equip slot: the pet may be called now (the skill bar keeps it).
    /// </summary>
    public bool[] _isEnableSummon = new bool[MaxEquipSlotCount];

    private Dictionary<int, PetInfoList> _petLists = new Dictionary<int, PetInfoList>();
    private Dictionary<int, Dictionary<ObjectStatusType, float>> _statConversions = new Dictionary<int, Dictionary<ObjectStatusType, float>>();

    private float[] _coolTimeRemain = new float[MaxEquipSlotCount];
    private bool _isCoolTimeRunning = false;
    private float _coolTimeRate = 1f;

    private static int HeroSeq
    {
        get { return SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq; }
    }

    public static void OpenUIPetInfo()
    {
        UIPetInfo.Create();
    }

    #region Lists
    public void SetPetList(int charSeq, List<int> equipedSeqs, List<PetInfo> petList)
    {
        _petLists[charSeq] = new PetInfoList(equipedSeqs ?? new List<int>(), petList ?? new List<PetInfo>());
    }

    public void RemovePetList(int charSeq)
    {
        _petLists.Remove(charSeq);
        _statConversions.Remove(charSeq);
    }

    private PetInfoList GetPetInfoList(int charSeq)
    {
        PetInfoList list;
        if (!_petLists.TryGetValue(charSeq, out list))
        {
            list = new PetInfoList(new List<int>(), new List<PetInfo>());
            _petLists[charSeq] = list;
        }
        return list;
    }

    public List<PetInfo> GetPetList()
    {
        return GetPetList(HeroSeq);
    }

    public List<PetInfo> GetPetList(int charSeq)
    {
        return GetPetInfoList(charSeq).GetPets();
    }

    public int GetPetCount()
    {
        return GetPetList().Count;
    }

    public PetInfo GetPet(int petSeq)
    {
        return GetPetInfoList(HeroSeq).GetPet(petSeq);
    }

    /// <summary>
    /// The hero's pet of the pet code, or null.
    /// </summary>
    public PetInfo FindPet(int petCode)
    {
        return GetPetInfoList(HeroSeq).FindPet(petCode);
    }

    public List<PetInfo> GetEquipedPets()
    {
        return GetEquipedPets(HeroSeq);
    }

    public List<PetInfo> GetEquipedPets(int charSeq)
    {
        return GetPetInfoList(charSeq).GetEquipedPets();
    }

    public List<int> GetEquipedPetSeqs(int charSeq)
    {
        List<int> seqs = GetPetInfoList(charSeq)._equipedSeqs;
        return seqs == null ? new List<int>() : new List<int>(seqs);
    }

    public List<int> GetEquipedPetCodes()
    {
        return GetPetInfoList(HeroSeq).GetEquipedPetCodes();
    }

    /// <summary>
    /// The hero's pet in the equip slot, or null.
    /// </summary>
    public PetInfo GetEquipPet(int slot)
    {
        List<int> seqs = GetPetInfoList(HeroSeq)._equipedSeqs;
        if (seqs == null || slot < 0 || slot >= seqs.Count)
        {
            return null;
        }
        return GetPet(seqs[slot]);
    }

    public bool IsEquipPetInSlot(int slot)
    {
        return GetEquipPet(slot) != null;
    }

    /// <summary>
    /// Asks the server to put the pet into the equip slot (the pet there before leaves it).
    /// </summary>
    public void EquipPet(int slot, int petSeq)
    {
        List<int> seqs = GetEquipedPetSeqs(HeroSeq);
        while (seqs.Count <= slot)
        {
            seqs.Add(0);
        }
        int oldSlot = seqs.IndexOf(petSeq);
        if (oldSlot >= 0)
        {
            seqs[oldSlot] = 0;
        }
        seqs[slot] = petSeq;
        ProtocolManager.Instance.petProtocol.RequestPetEquip(seqs);
    }

    /// <summary>
    /// The server changed the equipped pets: the pets it sent carry their new slots.
    /// </summary>
    public void PetEquipChange(List<PetInfo> petInfos)
    {
        PetInfoList list = GetPetInfoList(HeroSeq);
        List<int> seqs = new List<int>(new int[MaxEquipSlotCount]);
        for (int i = 0; i < petInfos.Count; i++)
        {
            list.AddPet(petInfos[i]);
        }
        foreach (PetInfo pet in list.GetPets())
        {
            if (pet._bEquip && pet.PetEquipSlot >= 0 && pet.PetEquipSlot < MaxEquipSlotCount)
            {
                seqs[pet.PetEquipSlot] = pet._petSeq;
            }
        }
        list.SetEquipPet(seqs);
        SetPetStatConversionValuse(HeroSeq);
    }

    public void RequestPetEquipData()
    {
        ProtocolManager.Instance.petProtocol.RequestPetInvenList();
    }

    public void RequestPetEvolve(int petCode)
    {
        ProtocolManager.Instance.petProtocol.RequestPetEvolve(petCode);
    }

    /// <summary>
    /// A pet bought in the shop joins the character's pets.
    /// </summary>
    public void SetPetInfoFromShop(PetInfo petInfo, int charSeq)
    {
        if (petInfo != null)
        {
            GetPetInfoList(charSeq).AddPet(petInfo);
        }
    }

    public void PetSummonComplete(PetInfo petInfo)
    {
        SetPetInfoFromShop(petInfo, HeroSeq);
    }

    private static void SetItemAmount(int itemCode, int amount)
    {
        ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(HeroSeq, itemCode);
        if (item != null)
        {
            item.SetAmount(amount);
        }
    }

    /// <summary>
    /// The pet levelled up; the material left is the server's count.
    /// </summary>
    public void PetLevelUpComplete(PetInfo petInfo, int materialCode, int materialAmount)
    {
        GetPetInfoList(HeroSeq).AddPet(petInfo);
        SetItemAmount(materialCode, materialAmount);
        SetPetStatConversionValuse(HeroSeq);
    }

    /// <summary>
    /// The pet evolved: materials, gold and hero coins left are the server's counts.
    /// </summary>
    public void PetEvolveComplete(PetInfo petInfo, int[] materialCodes, int[] materialAmounts, int gold, int heroCoin)
    {
        GetPetInfoList(HeroSeq).AddPet(petInfo);
        for (int i = 0; i < materialCodes.Length && i < materialAmounts.Length; i++)
        {
            SetItemAmount(materialCodes[i], materialAmounts[i]);
        }
        Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
        hero.SetProperty_gold(gold);
        hero.SetProperty_herocoin(heroCoin);
        SetPetStatConversionValuse(HeroSeq);
    }

    public void PetReinforceComplete(PetInfo petInfo)
    {
        GetPetInfoList(HeroSeq).AddPet(petInfo);
        SetPetStatConversionValuse(HeroSeq);
    }

    /// <summary>
    /// True when one of the hero's pets can level up, evolve or be reinforced.
    /// </summary>
    public bool isPetUpgradeEnable()
    {
        foreach (PetInfo pet in GetPetList())
        {
            if (pet.IsLevelUpAble() || pet.IsEvolveEnable() || pet.IsReinforceEnable())
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Stats
    /// <summary>
    /// The stats the character's pets convert to it, as the server counted them.
    /// </summary>
    public void SetPetStatConversionValuse(int charSeq, int hp, int mp, int atk, int def)
    {
        Dictionary<ObjectStatusType, float> values = new Dictionary<ObjectStatusType, float>();
        values[ObjectStatusType.AddConstHp] = hp;
        values[ObjectStatusType.AddConstMp] = mp;
        values[ObjectStatusType.AddConstAtk] = atk;
        values[ObjectStatusType.AddConstDef] = def;
        _statConversions[charSeq] = values;
    }

    /// <summary>
    /// The stats the character's equipped pets convert to it, counted from the pets.
    /// </summary>
    public void SetPetStatConversionValuse(int charSeq)
    {
        int hp = 0, mp = 0, atk = 0, def = 0;
        foreach (PetInfo pet in GetEquipedPets(charSeq))
        {
            if (pet == null)
            {
                continue;
            }
            hp += pet.GetPetConversionHp();
            mp += pet.GetPetConversionMp();
            atk += pet.GetPetConversionAtk();
            def += pet.GetPetConversionDef();
        }
        SetPetStatConversionValuse(charSeq, hp, mp, atk, def);
    }

    public Dictionary<ObjectStatusType, float> GetPetStatConversionValues(int charSeq)
    {
        Dictionary<ObjectStatusType, float> values;
        if (!_statConversions.TryGetValue(charSeq, out values))
        {
            values = new Dictionary<ObjectStatusType, float>();
        }
        return values;
    }

    /// <summary>
    /// The passives of the character's equipped pets, summed by the stat their buff raises.
    /// </summary>
    public Dictionary<ObjectStatusType, float> GetEquipPetPassiveValues(int charSeq)
    {
        Dictionary<ObjectStatusType, float> values = new Dictionary<ObjectStatusType, float>();
        OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
        foreach (PetInfo pet in GetEquipedPets(charSeq))
        {
            if (pet == null)
            {
                continue;
            }
            List<int> passiveCodes = pet.GetPassiveCodes();
            for (int i = 0; i < passiveCodes.Count; i++)
            {
                if (passiveCodes[i] <= 0 || !table.HasData(passiveCodes[i], "buff_code"))
                {
                    continue;
                }
                ObjectStatusType type = (ObjectStatusType)(int)table.GetData(passiveCodes[i], "buff_code");
                float value;
                values.TryGetValue(type, out value);
                values[type] = value + pet.GetPassiveValueWithPassiveCode(passiveCodes[i]);
            }
        }
        return values;
    }
    #endregion

    #region Level
    private static int GetNeedExp(int level)
    {
        int code = Constants.Constans.GetCode((int)Constants.CodeTableCategory.Pet, PetLevelCategory2, level);
        OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
        if (!table.HasData(code, "need_exp"))
        {
            return -1;
        }
        return (int)table.GetData(code, "need_exp");
    }

    /// <summary>
    /// The level the total experience reaches: the highest level whose start it has passed.
    /// </summary>
    public int GetPetLevelFromExp(int totalExp)
    {
        int level = 1;
        while (true)
        {
            int need = GetNeedExp(level + 1);
            if (need < 0 || totalExp < need)
            {
                return level;
            }
            level++;
        }
    }

    /// <summary>
    /// The experience gained within the current level.
    /// </summary>
    public int GetPetCurExpFromTotalExp(int totalExp)
    {
        int start = GetNeedExp(GetPetLevelFromExp(totalExp));
        return totalExp - Mathf.Max(start, 0);
    }

    /// <summary>
    /// The experience the current level spans (0 at the last level).
    /// </summary>
    public int GetPetExpForNextLevelFromExp(int totalExp)
    {
        int level = GetPetLevelFromExp(totalExp);
        int next = GetNeedExp(level + 1);
        if (next < 0)
        {
            return 0;
        }
        return next - Mathf.Max(GetNeedExp(level), 0);
    }

    /// <summary>
    /// The hero's pets at the last level.
    /// </summary>
    public int GetMaxLevelPetCount()
    {
        int count = 0;
        foreach (PetInfo pet in GetPetList())
        {
            if (GetNeedExp(GetPetLevelFromExp(pet.PetExp) + 1) < 0)
            {
                count++;
            }
        }
        return count;
    }
    #endregion

    #region Active skill cool time
    /// <summary>
    /// Starts the equipped pets' cool times at full; rate scales how fast they run.
    /// </summary>
    public void StartCoolTime(float rate)
    {
        _coolTimeRate = rate;
        _isCoolTimeRunning = true;
        ResetCoolTime();
    }

    public void StopCoolTime()
    {
        _isCoolTimeRunning = false;
    }

    /// <summary>
    /// Every equipped pet's cool time starts over.
    /// </summary>
    public void ResetCoolTime()
    {
        for (int slot = 0; slot < MaxEquipSlotCount; slot++)
        {
            PetInfo pet = GetEquipPet(slot);
            if (pet != null)
            {
                pet.ReSetActiveSkillCoolTime();
            }
            _coolTimeRemain[slot] = pet == null ? 0f : pet._activeSkillCoolTime;
        }
    }

    public void SetPetActiveSkillNoneCoolTime(int slot)
    {
        if (slot >= 0 && slot < MaxEquipSlotCount)
        {
            _coolTimeRemain[slot] = 0f;
        }
    }

    public float GetPetActiveSkillRemainCoolTime(int slot)
    {
        return (slot >= 0 && slot < MaxEquipSlotCount) ? _coolTimeRemain[slot] : 0f;
    }

    /// <summary>
    /// How far the slot's cool time has run, 0 to 1 (1: the pet can be called).
    /// </summary>
    public float GetPetActiveSKillCoolTimeRatio(int slot)
    {
        PetInfo pet = GetEquipPet(slot);
        if (pet == null || pet._activeSkillCoolTime <= 0)
        {
            return 1f;
        }
        return 1f - Mathf.Clamp01(GetPetActiveSkillRemainCoolTime(slot) / pet._activeSkillCoolTime);
    }

    /// <summary>
    /// The pet was called: its buff skill works on the hero, and its cool time starts over.
    /// </summary>
    public void ActivateBuffSkill(PetInfo petInfo)
    {
        if (petInfo == null)
        {
            return;
        }

        List<int> seqs = GetEquipedPetSeqs(HeroSeq);
        int slot = seqs.IndexOf(petInfo._petSeq);
        if (slot >= 0 && slot < MaxEquipSlotCount)
        {
            petInfo.ReSetActiveSkillCoolTime();
            _coolTimeRemain[slot] = petInfo._activeSkillCoolTime;
            _isEnableSummon[slot] = false;
        }

        Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
        if (hero != null && hero._ActorRoot != null && petInfo._activeSkillCode > 0)
        {
            BuffEvent buff = new BuffEvent();
            buff._BuffCode = petInfo._activeSkillCode;
            buff._Owner = hero._ActorRoot;
            buff._Target = hero._ActorRoot;
            buff._TargetType = BuffTargrtType.MySelf;
            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff(buff);
        }
    }

    private void Update()
    {
        if (!_isCoolTimeRunning)
        {
            return;
        }
        for (int slot = 0; slot < MaxEquipSlotCount; slot++)
        {
            if (_coolTimeRemain[slot] > 0f)
            {
                _coolTimeRemain[slot] = Mathf.Max(0f, _coolTimeRemain[slot] - Time.deltaTime * _coolTimeRate);
            }
        }
    }
    #endregion
}
