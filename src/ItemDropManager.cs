using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds what the current stage run drops (Drop.StageDropInfo, reset by each stage start), its
/// clear reward cards, the enter index the clear request sends back, and the drop rate-ups of the
/// run. It also drops the wads of gold or hero coin that fly to the hero and are looted when
/// they reach him.
/// </summary>
public class ItemDropManager : SingletonGameObjectBase<ItemDropManager>
{
    /// <summary>
    /// A wad of gold (or of hero coin in the infinity mode) on its flight to the hero.
    /// </summary>
    private class WadItem : DropItemBase
    {
        public int _Value;

        public void Fly(Player player)
        {
            SetPlayer(player);
            _StateMachine = new StateMachine<int, object>();
            _StateMachine.AddState(0, new ManaBubbleDropDirectionState(this));
            _StateMachine.ChangeState(0);
        }
    }

    public Drop.StageDropInfo _StageDropInfo { get; private set; }

    public Drop.StageClearRewardInfo _StageClearRewardInfo { get; private set; }

    public int _StageEnterIndex;

    private float _dropEquipRateUp;
    private float _dropEvolveRateUp;

    /// <summary>
    /// The items the last stage clear brought, with the amounts gained.
    /// </summary>
    private List<ItemBase> _resultItems;

    private List<WadItem> _wads = new List<WadItem>();

    protected override void _Awake()
    {
        ResetDropInfo();
    }

    public void ResetDropInfo()
    {
        _StageDropInfo = new Drop.StageDropInfo();
        _StageClearRewardInfo = new Drop.StageClearRewardInfo();
        _StageEnterIndex = 0;
        _resultItems = new List<ItemBase>();
    }

    public void SetDropLateUp(float equipRateUp, float evolveRateUp)
    {
        _dropEquipRateUp = equipRateUp;
        _dropEvolveRateUp = evolveRateUp;
    }

    /// <summary>
    /// Keeps the gained items of a clear, the same item code summed into one entry.
    /// </summary>
    public void CalculateResultItem(List<ItemBase> changedItemList)
    {
        _resultItems = new List<ItemBase>();
        if (changedItemList == null)
        {
            return;
        }
        for (int i = 0; i < changedItemList.Count; i++)
        {
            ItemBase item = changedItemList[i];
            if (item == null)
            {
                continue;
            }
            ItemBase same = _resultItems.Find(result => result._ItemCode == item._ItemCode);
            if (same != null)
            {
                same.SetAmount(same._Amount + item._Amount);
            }
            else
            {
                _resultItems.Add(item.Clone());
            }
        }
    }

    /// <summary>
    /// Drops count wads of value each at the position; they fly to the hero. Without a hero they
    /// are looted at once.
    /// </summary>
    public void DropWad(Vector3 position, int value, int count)
    {
        Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
        Player player = (hero != null) ? hero._ActorRoot : null;
        for (int i = 0; i < count; i++)
        {
            GameObject wadObject = new GameObject("Wad");
            wadObject.transform.parent = transform;
            wadObject.transform.position = position;
            WadItem wad = wadObject.AddComponent<WadItem>();
            wad._Value = value;
            _wads.Add(wad);
            if (player != null)
            {
                wad.Fly(player);
            }
            else
            {
                Rooting(wad, position, true);
            }
        }
    }

    /// <summary>
    /// Loots an item that reached the hero: a wad adds its gold to the run (in the infinity mode
    /// the mode counts its hero coin wads). The item is removed; with isDestroy false it stays in
    /// the scene.
    /// </summary>
    public void Rooting(DropItemBase item, Vector3 start, bool isDestroy)
    {
        WadItem wad = item as WadItem;
        if (wad == null || !_wads.Remove(wad))
        {
            return;
        }

        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeInfinity)
        {
            SingletonGameObjectBase<ModeInfinityManager>.Instance.RootingHeroCoin();
        }
        else
        {
            SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.AddTotalGold(wad._Value);
        }

        if (isDestroy)
        {
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(wad.gameObject);
        }
    }
}
