using System.Collections.Generic;
using UnityEngine;
using Constants;

/// <summary>
/// Runs the village (own village or square): the village modes (walking, building entrance,
/// quick move, full-screen UI ...) as states that are entered and left, the hero's spawn, the
/// buildings that spawn as they come into view, and the name tags over the characters.
/// </summary>
public class VillageManager : SingletonGameObjectBase<VillageManager>
{
    public enum VillageSceneType
    {
        MyVillage,
        Square,
    }

    /// <summary>
    /// What a village scene keeps of its own.
    /// </summary>
    public class VillageController
    {
        public VillageSceneType _SceneType { get; private set; }

        public VillageController(VillageSceneType sceneType)
        {
            _SceneType = sceneType;
        }
    }

    /// <summary>
    /// The village of characters with name tags: the tags by nickname, shown or hidden together.
    /// </summary>
    public class MyVillageController : VillageController
    {
        private Dictionary<string, UISquarePlayerNameBase> _nicks = new Dictionary<string, UISquarePlayerNameBase>();

        private bool _isVisibleNick = true;

        public MyVillageController(VillageSceneType sceneType) : base(sceneType)
        {
        }

        /// <summary>
        /// Keeps the tag of the nickname; a tag the nickname had before is destroyed.
        /// </summary>
        public void AddNick(string nick, UISquarePlayerNameBase nameTag)
        {
            DestroyNick(nick);
            _nicks[nick] = nameTag;
            if (nameTag != null)
            {
                nameTag.IsVisible = _isVisibleNick;
            }
        }

        public void DestroyNick(string nick)
        {
            UISquarePlayerNameBase nameTag;
            if (_nicks.TryGetValue(nick, out nameTag))
            {
                _nicks.Remove(nick);
                if (nameTag != null)
                {
                    nameTag.SelfDestroy();
                }
            }
        }

        public void VisibleNick(bool isVisible)
        {
            _isVisibleNick = isVisible;
            foreach (UISquarePlayerNameBase nameTag in _nicks.Values)
            {
                if (nameTag != null)
                {
                    nameTag.IsVisible = isVisible;
                }
            }
        }
    }

    public VillageModeState _currentVillageMode = VillageModeState.None;

    public VillageModeState _prevVillageMode = VillageModeState.None;

    public VillageController _VillageController { get; private set; }

    /// <summary>
    /// The building or statue the hero deals with in the entrance and statue modes.
    /// </summary>
    public ObjectBase _InterectionObject { get; private set; }

    private StateMachine<VillageModeState, Object> _modeMachine;

    /// <summary>
    /// Sets the village of the scene up, in the None mode until the scene activates it.
    /// </summary>
    public void InitVillage(VillageSceneType sceneType)
    {
        _modeMachine = new StateMachine<VillageModeState, Object>();
        _modeMachine.AddState(VillageModeState.None, new NoneVillageMode());
        _modeMachine.AddState(VillageModeState.Active, new ActiveVillageMode());
        _modeMachine.AddState(VillageModeState.BuildingEntrance, new InterectionObjectVillageMode());
        _modeMachine.AddState(VillageModeState.StatueInterection, new InterectionStatueVillageMode());
        _modeMachine.AddState(VillageModeState.FullScreenUI, new FullScreenUIMode());
        _modeMachine.AddState(VillageModeState.UpgradeBuilding, new UpgradeBuildingVillageMode());
        _modeMachine.AddState(VillageModeState.OtherVillage, new OtherVillageMode());
        _modeMachine.AddState(VillageModeState.QuickMove, new QuickMoveMode());
        _modeMachine.ChangeState(VillageModeState.None);

        _prevVillageMode = VillageModeState.None;
        _currentVillageMode = VillageModeState.None;
        _InterectionObject = null;
        _VillageController = new MyVillageController(sceneType);
    }

    /// <summary>
    /// Leaves the current mode and enters the new one; the mode left is kept as the previous one.
    /// </summary>
    public void ChangeVillageMode(VillageModeState mode)
    {
        if (_modeMachine == null || !_modeMachine.IsExistKey(mode))
        {
            return;
        }

        _prevVillageMode = _currentVillageMode;
        _currentVillageMode = mode;
        _modeMachine.ChangeState(mode);
    }

    private void Update()
    {
        if (_modeMachine != null)
        {
            _modeMachine.Update();
        }
    }

    private void LateUpdate()
    {
        if (_modeMachine != null)
        {
            _modeMachine.LateUpdate();
        }
    }

    /// <summary>
    /// Makes the hero's actor at the level's hero spawn point (the origin when it has none).
    /// </summary>
    public void CreateHeroActor()
    {
        HeroSpawnPosition spawn = Object.FindObjectOfType<HeroSpawnPosition>();
        Vector3 position = spawn != null ? spawn.transform.position : Vector3.zero;
        SingletonGameObjectBase<CharacterManager>.Instance.CreateHeroActor(position);
    }

    /// <summary>
    /// The level and the hero are there: the level's buildings start to spawn as they come into
    /// view, and the channel's act manager takes the hero (its name tag, its moves to the channel).
    /// </summary>
    public void LoadingComplete()
    {
        SingletonGameObjectBase<ChannelActManager>.Instance.Enter();
        ObjectSpawnManager[] spawnManagers = Object.FindObjectsOfType<ObjectSpawnManager>();
        if (spawnManagers == null)
        {
            return;
        }
        for (int i = 0; i < spawnManagers.Length; i++)
        {
            spawnManagers[i].StartCoroutine(spawnManagers[i].CheckObjectSpawn());
        }
    }

    /// <summary>
    /// Back from a stage: the hero stands at the portal.
    /// </summary>
    public void SetPotalPosition()
    {
        BuildingBase portal = SingletonGameObjectBase<ObjectManager>.Instance.FindBuilding((int)BuildingConstants.UniqueBuildingCode.Portal);
        Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
        if (portal == null || hero == null || hero._ActorRoot == null)
        {
            return;
        }
        hero._ActorRoot.transform.position = portal.transform.position + portal.transform.forward * 0.02f;
    }

    public void SetInterectionObject(ObjectBase obj)
    {
        _InterectionObject = obj;
    }

    /// <summary>
    /// Shows or fades the props that stand between the camera and the hero.
    /// </summary>
    public void SetVisibleTransparentObject(bool isVisible)
    {
        PropTransparentController[] props = Object.FindObjectsOfType<PropTransparentController>();
        if (props == null)
        {
            return;
        }
        for (int i = 0; i < props.Length; i++)
        {
            if (isVisible)
            {
                props[i].Visible();
            }
            else
            {
                props[i].Invislble();
            }
        }
    }

    /// <summary>
    /// Shows or hides the village's buildings.
    /// </summary>
    public void SetVisibleVillageObjectMesh(bool isVisible)
    {
        BuildingBase[] buildings = Object.FindObjectsOfType<BuildingBase>();
        if (buildings == null)
        {
            return;
        }
        for (int i = 0; i < buildings.Length; i++)
        {
            buildings[i].SetVisible(isVisible);
        }
    }

    public override void Release()
    {
        if (_modeMachine != null && _currentVillageMode != VillageModeState.None)
        {
            _modeMachine.ChangeState(VillageModeState.None);
        }
        _modeMachine = null;
        base.Release();
    }
}
