/*
 * Keeps the local hero in sync with a channel server and manages the other players shown in it.
 * Update sends the hero's state whenever it changes and every RunWaitTime seconds while running.
 * It measures frames per second and promotes or demotes one puppet's render type per two-second
 * window. It creates at most one queued user per frame once the scene has loaded. Recv* methods
 * apply server changes to puppets stored in _puppets, keyed by character sequence. Each name-label
 * change goes through DestroyUINick and then CreateUINick. Enter must run before Update can send
 * anything, because sending requires _myActor.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChannelActManager : SingletonGameObjectBase<ChannelActManager>
{
    private const float RunWaitTime = 0.5f;
    private const float HeartbeatTime = 10f;

    /// <summary>
    /// Statue spawn positions, indexed by the same index that CreateStatue casts to
    /// Statue.StatueType, so valid indexes are 0 to 2.
    /// </summary>
    public static readonly Vector3[] StatuePosition = {
        new Vector3(0.1007847f, 0.04415123f, 0.1117163f),
        new Vector3(-0.1010186f, 0.04415123f, 0.1117163f),
        new Vector3(0.0004407563f, 0.04650634f, -0.01459251f)
    };

    /// <summary>
    /// Not read by any code in this class.
    /// </summary>
    private const float DotAngleSendCut = 0.75f;

    /// <summary>
    /// Countdown for the periodic resend while running; Update resets it only after a periodic
    /// send.
    /// </summary>
    private float _curWaitTime;
    /// <summary>
    /// Puppets whose actors have finished loading. CreateUserSub adds them from the creation
    /// callback, and DestroyPuppet and Clear remove them.
    /// </summary>
    private Dictionary<int, Puppet> _puppets = new Dictionary<int, Puppet>();
    private List<Statue> _statues = new List<Statue>();

    /// <summary>
    /// Frames counted since the last check window; Update halves it every FrameCheckTime seconds to
    /// get frames per second.
    /// </summary>
    private int _frame;
    private const float FrameCheckTime = 2f;
    private float _frameTime;

    private Player _myActor;
    private int _mySeq;

    /// <summary>
    /// Users waiting to be created in first-in, first-out order; Update takes one per frame after
    /// the scene has loaded.
    /// </summary>
    private List<UserData> _waitCreateUserData = new List<UserData>();

    /// <summary>
    /// The look and state last sent to the server; Update compares against the state to decide when
    /// to send.
    /// </summary>
    private Vector3 _lastSendLook;
    private Constants.ObjectState _lastSendState;

    private float _curHeartbeatTime;
    private bool _isSimpleRender = false;

    private int _renderQualityLevel;
    /// <summary>
    /// Frames-per-second threshold set by SetRenderQualityLevel. At 0 (the default), any measured
    /// rate promotes dummies.
    /// </summary>
    private int _frameCut;

    /// <summary>
    /// Reports a user as existing while it is still queued, so CreateUser refuses duplicates before
    /// the puppet callback has registered it.
    /// </summary>
    public bool IsExistPuppet(int charSeq)
    {
        for (int i = 0; i < _waitCreateUserData.Count; ++i)
        {
            if (_waitCreateUserData[i] != null && _waitCreateUserData[i].characterSeq == charSeq)
            {
                return true;
            }
        }
        return _puppets.ContainsKey(charSeq);
    }

    protected override void _Awake()
    {
    }

    public override void Release()
    {
        for (int i = 0; i < _statues.Count; ++i)
        {
            if (_statues[i] != null)
            {
                _statues[i].DestroyActor();
            }
        }
        base.Release();
    }

    /// <summary>
    /// Requires the hero and its actor to exist already. The baseline look and state are captured
    /// here so that Update does not send at once on entry.
    /// </summary>
    public void Enter()
    {
        _myActor = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
        _mySeq = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Sequence;

        _lastSendLook = _myActor.transform.forward;
        _lastSendState = _myActor._StateMachine._CurrentKey;

        int[] levels = new int[SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels.Length];
        for (int i = 0; i < levels.Length; ++i)
        {
            levels[i] = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[i]._Value;
        }

        CreateUINick(SingletonBase<GameInfo>.Instance._userInfo._Sequence, _mySeq);

        // The mask value Int32.MaxValue sets every walkable-area bit except the highest.
        _myActor._NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        _myActor._NavAgentController.walkableMask = System.Int32.MaxValue;

        _myActor.GetComponent<CapsuleCollider>().enabled = true;

        // Starts the first frame-rate window at the full two seconds.
        _frameTime = FrameCheckTime;
    }

    private void Update()
    {
        // While assets are locked, nothing runs: no sending, no frame counting, and no user
        // creation.
        if (true == SingletonGameObjectBase<OBTARIX.Assets>.Instance.IsLocked())
        {
            return;
        }
        _frame++;
        _frameTime -= Time.deltaTime;

        if (null != _myActor && true == SingletonGameObjectBase<ChannelNetClient>.Instance._IsJoinedChannel)
        {
            _curWaitTime -= Time.deltaTime;
            _curHeartbeatTime -= Time.deltaTime;

            // A state change is sent immediately. While the state stays ActorRun, position is
            // resent each time _curWaitTime drops below zero, which is every 0.5 seconds.
            if (_lastSendState != _myActor._StateMachine._CurrentKey)
            {
                SendWriteAct();
            }
            else if (_lastSendState == Constants.ObjectState.ActorRun &&
                     _curWaitTime < 0f)
            {
                SendWriteAct();
                _curWaitTime = ChannelActManager.RunWaitTime;
            }
        }

        // For example, 70 frames in the 2-second window gives 35 fps. With quality level 2
        // (_frameCut 30), 30 <= 35, so the nearest dummy becomes a full player. With 50 frames, 25
        // < 30, so the farthest player becomes a dummy. Only one puppet changes per window.
        if (0f > _frameTime && !_isSimpleRender)
        {
            _frame = (int)(_frame / 2f);
            if (null != _puppets && 0 < _puppets.Count)
            {
                if (_frameCut <= _frame)
                {
                    SetDummyToPuppet();
                }
                else
                {
                    SetPuppetToDummy();
                }
            }
            _frame = 0;
            _frameTime = FrameCheckTime;
        }

        // Creating one user per frame spreads the creation work over several frames.
        if (true == SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene && 0 < _waitCreateUserData.Count)
        {
            UserData nextUserData = _waitCreateUserData[0];
            _waitCreateUserData.RemoveAt(0);
            CreateUser(nextUserData);
        }
    }

    /// <summary>
    /// Collects the keys first so callers can change render types without iterating the dictionary
    /// they modify.
    /// </summary>
    private List<int> GetPuppetKeys(DummyPlayer.RenderType renderType)
    {
        List<int> ret = new List<int>();
        Dictionary<int, Puppet>.Enumerator itr = _puppets.GetEnumerator();
        while (itr.MoveNext())
        {
            if (itr.Current.Value._DummyPlayer._CurrentRenderType == renderType)
            {
                ret.Add(itr.Current.Key);
            }
        }
        return ret;
    }

    //take out nearest dummy
    private void SetDummyToPuppet()
    {
        List<int> list_keys_dummy = GetPuppetKeys(DummyPlayer.RenderType.Dummy);
        if (list_keys_dummy.Count == 0)
        {
            return;
        }

        // The start value of 10 works as a squared-distance limit. Only dummies closer than about
        // 3.16 units, whose _IsOnlyDummy is false, can be promoted.
        float dis = HeartbeatTime;
        int nKey = 0;
        for (int i = 0; i < list_keys_dummy.Count; ++i)
        {
            if (null != _myActor
                && null != _puppets[list_keys_dummy[i]]
                && null != _puppets[list_keys_dummy[i]]._ActorRoot
                && null != _puppets[list_keys_dummy[i]]._DummyPlayer
                && false == _puppets[list_keys_dummy[i]]._DummyPlayer._IsOnlyDummy)
            {
                float tempDis = (_myActor.transform.position - _puppets[list_keys_dummy[i]]._ActorRoot.transform.position).sqrMagnitude;
                if (tempDis < dis)
                {
                    nKey = list_keys_dummy[i];
                    dis = tempDis;
                }
            }
        }

        // A key of 0 means no candidate qualified.
        if (0 != nKey)
        {
            _puppets[nKey].SetRenderType(DummyPlayer.RenderType.Player);
        }
    }

    //take out farest puppet
    private void SetPuppetToDummy()
    {
        List<int> list_keys_puppet = GetPuppetKeys(DummyPlayer.RenderType.Player);
        if (list_keys_puppet.Count == 0)
        {
            return;
        }

        // Starting at 0 picks the player-rendered puppet with the largest squared distance from
        // the hero. A key of 0 or a negative key leaves everything unchanged.
        float dis = 0f;
        int nKey = 0;
        for (int i = 0; i < list_keys_puppet.Count; ++i)
        {
            float tempDis = (_myActor.transform.position - _puppets[list_keys_puppet[i]]._ActorRoot.transform.position).sqrMagnitude;
            if (dis < tempDis)
            {
                nKey = list_keys_puppet[i];
                dis = tempDis;
            }
        }

        if (0 < nKey)
        {
            _puppets[nKey].SetRenderType(DummyPlayer.RenderType.Dummy);
        }
    }

    /// <summary>
    /// Enabling demotes every player-rendered puppet to a dummy at once. The _isSimpleRender flag
    /// then stops Update from promoting or demoting any puppet. Disabling only clears the flag.
    /// </summary>
    public void SetSimpleRender(bool isEnable)
    {
        if (false != isEnable)
        {
            List<int> list_keys_puppet = GetPuppetKeys(DummyPlayer.RenderType.Player);
            for (int i = 0; i < list_keys_puppet.Count; ++i)
            {
                _puppets[list_keys_puppet[i]].SetRenderType(DummyPlayer.RenderType.Dummy);
            }
        }
        _isSimpleRender = isEnable;
    }

    /// <summary>
    /// Levels other than 1, 2 and 3 keep the previous _frameCut.
    /// </summary>
    public void SetRenderQualityLevel(int level)
    {
        _renderQualityLevel = level;

        switch (_renderQualityLevel)
        {
            case 1:
                _frameCut = 20;
                break;
            case 2:
                _frameCut = 30;
                break;
            case 3:
                _frameCut = 40;
                break;
        }
    }

    /// <summary>
    /// Updates the last-sent look and state before the request, so that Update's comparison sees
    /// them as already sent.
    /// </summary>
    private void SendWriteAct()
    {
        _lastSendLook = _myActor.transform.forward;
        _lastSendState = _myActor._StateMachine._CurrentKey;

        SingletonGameObjectBase<ChannelNetClient>.Instance.RequestHeroChangeState(_myActor.transform.position, _lastSendLook, _lastSendState);
    }

    /// <summary>
    /// Acts for unknown puppets, or puppets without a dummy or state handler, are dropped silently.
    /// </summary>
    public void RecvState(int characterSeq, Vector3 position, Vector3 direction, Constants.ObjectState state)
    {
        if (!_puppets.ContainsKey(characterSeq) ||
            _puppets[characterSeq]._DummyPlayer == null ||
            _puppets[characterSeq]._DummyPlayer._StateHandler == null)
        {
            return;
        }
        PuppetStateHandler.PuppetAct tempAct = new PuppetStateHandler.PuppetAct();
        tempAct._position = position;
        tempAct._direction = direction;
        tempAct._state = state;

        _puppets[characterSeq]._DummyPlayer._StateHandler.Play(tempAct);
    }

    /// <summary>
    /// Swaps the item in the matching equipment slot. The first item with the same EquipParts is
    /// deleted and then replaced by one with the new code. The replacement keeps the old index,
    /// sequence and serial code. Deletion must come first because both items share a serial code.
    /// Nothing changes if no slot matches.
    /// </summary>
    public void RecvChangeEquipedItem(int characterSeq, int itemCode)
    {
        if (!_puppets.ContainsKey(characterSeq))
        {
            return;
        }

        ItemTableInfo itemTableInfo = new ItemTableInfo(itemCode);
        if (itemTableInfo == null)
        {
            return;
        }

        Inventory inventory = SingletonBase<ItemManager>.Instance.GetInventory(characterSeq);
        if (inventory == null)
        {
            return;
        }

        List<ItemBase> dummyPlayerItemList = inventory.GetItemList();
        if (null == dummyPlayerItemList)
        {
            return;
        }

        ItemBase foundItem = null;
        for (int i = 0; i < dummyPlayerItemList.Count; ++i)
        {
            if (itemTableInfo.EquipParts == dummyPlayerItemList[i]._ItemTableInfo.EquipParts)
            {
                foundItem = dummyPlayerItemList[i];
                break;
            }
        }

        if (foundItem == null)
        {
            return;
        }

        SingletonBase<ItemManager>.Instance.DelItem(characterSeq, foundItem._ItemSerialCode);
        SingletonBase<ItemManager>.Instance.AddItem(characterSeq, new EquipmentItem(foundItem._ItemIdx, foundItem._ItemSequence, foundItem._ItemSerialCode, itemCode, 1, 0, 0, 0, null, 0), InventoryCategory.CharacterEquip);

        SingletonBase<ItemManager>.Instance.GetInventory(characterSeq).RefreshHeroEquipment();
    }

    public void RecvChangeEquipedCostume(int charSeq, List<int> equipedCostumes, List<int> visibleCostumes)
    {
        if (!_puppets.ContainsKey(charSeq))
        {
            return;
        }

        // Updates the costume manager first, then the puppet's dummy. SetMeshObject then rebuilds
        // the visible meshes from both lists.
        int[] sortedEquipedCostume = equipedCostumes.ToArray();
        int[] sortedVisibleCostume = visibleCostumes.ToArray();
        SingletonBase<CostumeItemManager>.Instance.ChangeRemoteEquipedCostumes(charSeq, sortedEquipedCostume);
        SingletonBase<CostumeItemManager>.Instance.ChangeRemoteVisibleCostumes(charSeq, sortedVisibleCostume);

        _puppets[charSeq]._DummyPlayer.SetEquipedCostumes(sortedEquipedCostume);
        _puppets[charSeq]._DummyPlayer.SetVisibleCostumes(sortedVisibleCostume);
        _puppets[charSeq]._DummyPlayer._PartsController.SetMeshObject();
    }

    public void RecvChangeVisibleCostume(int charSeq, List<int> visibleCostumes)
    {
        if (!_puppets.ContainsKey(charSeq))
        {
            return;
        }

        int[] sortedVisibleCostume = visibleCostumes.ToArray();
        SingletonBase<CostumeItemManager>.Instance.ChangeRemoteVisibleCostumes(charSeq, sortedVisibleCostume);

        _puppets[charSeq]._DummyPlayer.SetVisibleCostumes(sortedVisibleCostume);
        _puppets[charSeq]._DummyPlayer._PartsController.SetMeshObject();
    }

    /// <summary>
    /// Expects _levels to hold at least two entries. The label is removed under the current name
    /// before the info changes, because DestroyUINick finds labels by name. The label is then
    /// recreated with the new levels.
    /// </summary>
    public void RecvLevelUp(int charSeq, int[] _levels)
    {
        if (!_puppets.ContainsKey(charSeq))
        {
            return;
        }

        Puppet puppet = _puppets[charSeq];
        if (puppet == null)
        {
            return;
        }
        Constants.ProtectedInt[] levels = new Constants.ProtectedInt[2];
        levels[0]._Value = _levels[0];
        levels[1]._Value = _levels[1];
        string curNick = puppet._Info._Name;
        DestroyUINick(curNick);

        CharacterInfo info = puppet._Info;
        info._Levels = levels;
        puppet.SetInfo(info);
        CreateUINick(puppet._UserSeq, puppet._Info._Sequence);
    }

    public void RecvChangeName(int charSeq, string cur)
    {
        if (!_puppets.ContainsKey(charSeq))
        {
            return;
        }

        Puppet puppet = _puppets[charSeq];
        if (puppet == null)
        {
            return;
        }

        // The old name must be read before the rename, or the old label could not be found and
        // removed.
        string curNick = puppet._Info._Name;
        DestroyUINick(curNick);

        CharacterInfo info = puppet._Info;
        info._Name = cur;
        puppet.SetInfo(info);
        CreateUINick(puppet._UserSeq, info._Sequence);
    }

    public void RecvChangeGuild(int charSeq, string name, int emblemCode)
    {
        if (!_puppets.ContainsKey(charSeq))
        {
            return;
        }

        Puppet puppet = _puppets[charSeq];
        if (puppet == null)
        {
            return;
        }

        DestroyUINick(puppet._Info._Name);
        puppet.SetGuildInfo(name, emblemCode);
        CreateUINick(puppet._UserSeq, puppet._Info._Sequence);
    }

    /// <summary>
    /// A dash applies only when the puppet is currently in PuppetPlayerRunState; in other states
    /// the dash is ignored.
    /// </summary>
    public void RecvHeroDash(int characterSeq)
    {
        if (!_puppets.ContainsKey(characterSeq))
        {
            return;
        }
        PuppetPlayerRunState puppetPlayerRunState = _puppets[characterSeq]._ActorRoot._StateMachine._CurrentState as PuppetPlayerRunState;
        if (puppetPlayerRunState != null)
        {
            puppetPlayerRunState.SetDash();
        }
    }

    /// <summary>
    /// Matches against the actor GameObject's name, not _Info._Name. Returns null and logs an error
    /// when nothing matches.
    /// </summary>
    public Puppet GetPuppet(string nickName)
    {
        Dictionary<int, Puppet>.Enumerator itr = _puppets.GetEnumerator();
        while (itr.MoveNext())
        {
            if (nickName == itr.Current.Value._ActorRoot.name)
            {
                return itr.Current.Value;
            }
        }
        Debug.LogError("failed get puppet");
        return null;
    }

    public Puppet GetPuppet(Player player)
    {
        Dictionary<int, Puppet>.Enumerator itr = _puppets.GetEnumerator();
        while (itr.MoveNext())
        {
            if (player == itr.Current.Value._ActorRoot)
            {
                return itr.Current.Value;
            }
        }
        Debug.LogError("failed get puppet");
        return null;
    }

    /// <summary>
    /// Keys are copied first because DestroyPuppet removes entries from _puppets. If a queued user
    /// shares a key, DestroyPuppet drops only that queued entry, and the Remove here still takes
    /// the puppet out of the map.
    /// </summary>
    public void Clear()
    {
        List<int> tempList = new List<int>();
        tempList.AddRange(_puppets.Keys);

        for (int i = 0; i < tempList.Count; ++i)
        {
            DestroyPuppet(tempList[i]);
            _puppets.Remove(tempList[i]);
        }
        _puppets.Clear();
        tempList.Clear();
    }

    /// <summary>
    /// A user still waiting in the queue is only dropped from the queue, since it has no actor yet.
    /// Otherwise the puppet's label is removed, the user menu is closed if it shows this puppet's
    /// name, and the actor is destroyed.
    /// </summary>
    public void DestroyPuppet(int characterSeq)
    {
        for (int i = 0; i < _waitCreateUserData.Count; ++i)
        {
            if (_waitCreateUserData[i] != null && _waitCreateUserData[i].characterSeq == characterSeq)
            {
                _waitCreateUserData.RemoveAt(i);
                return;
            }
        }

        if (!_puppets.ContainsKey(characterSeq))
        {
            return;
        }

        DestroyUINick(_puppets[characterSeq]._Info._Name);
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISquareSelectUserMenu.GetDefaultName()))
        {
            UISquareSelectUserMenu uiTutorial = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISquareSelectUserMenu.GetDefaultName()) as UISquareSelectUserMenu;
            if (uiTutorial._Info._Name.Equals(_puppets[characterSeq]._Info._Name))
            {
                uiTutorial.Close();
            }
        }
        _puppets[characterSeq].DestroyActor();
        _puppets.Remove(characterSeq);
    }

    /// <summary>
    /// Requires exactly four equipped item codes; any other count returns silently. A code of 0 or
    /// less, or one missing from the data table, stops item creation and sets isInvalidEquip. Items
    /// added before that code remain in the inventory.
    /// </summary>
    public void CreateUser(UserData userData)
    {
        if (userData == null)
        {
            Debug.LogError("userData is null");
            return;
        }
        if (userData.equipedItems == null)
        {
            Debug.LogError("equipCodes is null");
            return;
        }

        if (userData.equipedItems.Count != 4)
        {
            return;
        }

        if (IsExistPuppet(userData.characterSeq))
        {
            Debug.LogError("IsExistPuppet");
            return;
        }

        List<ItemBase> equipItems = new List<ItemBase>();
        bool isInvalidEquip = false;
        for (int i = 0; i < userData.equipedItems.Count; i++)
        {
            if (userData.equipedItems[i] > 0 && true == SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(userData.equipedItems[i]))
            {
                SingletonBase<ItemManager>.Instance.CreateAndAddTempItem(userData.characterSeq, InventoryCategory.CharacterEquip, userData.equipedItems[i], 1);
            }
            else
            {
                isInvalidEquip = true;
                break;
            }
        }

        int[] levels = new int[2];
        levels[0] = userData.level;
        levels[1] = userData.paragonLevel;

        int[] dummyStatistics = new int[2];
        for (int i = 0; i < dummyStatistics.Length; ++i)
        {
            dummyStatistics[i] = 0;
        }

        CharacterInfo characterInfo = new CharacterInfo
            (userData.characterSeq, userData.classCode, userData.name, levels,
            dummyStatistics, 0, 0, 0);

        // isInvalidEquip becomes the puppet's isOnlyDummy flag, so SetDummyToPuppet never promotes
        // such puppets. The puppet enters _puppets only in the completion callback, after its
        // actor is built.
        SingletonGameObjectBase<CharacterManager>.Instance.CreatePuppet(characterInfo, isInvalidEquip, userData.userSeq, userData.position, userData.direction, userData.vipLevel,
        userData.weaponeForgeLevel, (Puppet puppet) =>
        {
            CreateUserSub(puppet, userData.characterSeq);
        });
    }

    /// <summary>
    /// If the key is already present, the existing puppet is kept, but a label is still created.
    /// </summary>
    public void CreateUserSub(Puppet puppet, int characterSeq)
    {
        if (!_puppets.ContainsKey(characterSeq))
        {
            _puppets.Add(characterSeq, puppet);
        }
        CreateUINick(puppet._UserSeq, characterSeq);
    }

    /// <summary>
    /// Uses the negated character sequence as the inventory and character key, which keeps a statue
    /// separate from a live puppet of the same character. Returns early if any sequence or class
    /// code is 0, levels is null, or the name is empty.
    /// </summary>
    public void CreateStatue(int userSeq, int characterSeq, int[] levels, int classCode, string name, System.Collections.ArrayList equipedItemCodes, int vip, int forge, int index)
    {
        if (userSeq == 0 || characterSeq == 0 || levels == null || classCode == 0 || string.IsNullOrEmpty(name))
        {
            return;
        }

        List<ItemBase> equipItems = new List<ItemBase>();

        for (int i = 0; i < equipedItemCodes.Count; i++)
        {
            int itemCode = System.Convert.ToInt32(equipedItemCodes[i]);
            // A code of 0 is skipped. The loop index i is given as the item's sequence.
            if (0 != itemCode)
            {
                ItemTableInfo itemTableInfo = new ItemTableInfo(itemCode);
                equipItems.Add(new EquipmentItem
                    (0, i,
                    string.Empty, itemTableInfo._ItemCode, 1, 0, 0, 0, null, 0));
            }
        }

        SingletonBase<ItemManager>.Instance.AddItems(-characterSeq, equipItems, InventoryCategory.None);

        Statue newStatue = new Statue();

        int[] dummyStatistics = new int[2];
        for (int i = 0; i < dummyStatistics.Length; ++i)
        {
            dummyStatistics[i] = 0;
        }

        CharacterInfo characterInfo = new CharacterInfo
            (-characterSeq, classCode, name, levels,
            dummyStatistics, 0, 0, 0);

        newStatue.SetInfo(characterInfo);
        newStatue.SetOtherInfo(vip, forge);
        newStatue.CreateActor((Statue.StatueType)index, userSeq,
            StatuePosition[index], Vector3.zero);
        _statues.Add(newStatue);
    }

    /// <summary>
    /// Acts only when the current village controller is a MyVillageController; otherwise the call
    /// does nothing.
    /// </summary>
    public void DestroyUINick(string nick)
    {
        VillageManager.MyVillageController myVillageController = SingletonGameObjectBase<VillageManager>.Instance._VillageController as VillageManager.MyVillageController;
        if (myVillageController != null)
        {
            myVillageController.DestroyNick(nick);
        }
    }

    /// <summary>
    /// The character must already be registered in CharacterManager and have an actor root;
    /// otherwise an error is logged and nothing happens.
    /// </summary>
    public void CreateUINick(int userSeq, int characterSeq)
    {
        if (!SingletonGameObjectBase<CharacterManager>.Instance.IsExistCharacter(characterSeq))
        {
            Debug.LogError("not exist character");
            return;
        }

        CharacterBase target = SingletonGameObjectBase<CharacterManager>.Instance.GetCharacter(characterSeq);
        if (target == null || target._ActorRoot == null)
        {
            Debug.LogError("not exist target or ActorRoot");
            return;
        }
        bool isMine = false;
        if (SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq == characterSeq)
        {
            isMine = true;
        }

        // Friend color takes priority over the hero's own color.
        Color nameColor = Color.white;
        if (SingletonGameObjectBase<FriendManager>.Instance.GetFriendshipState(userSeq) == FriendshipState.MyFriend)
        {
            nameColor = UISquarePlayerNameBase.FriendColor;
        }
        else if (isMine == true)
        {
            nameColor = UISquarePlayerNameBase.MyColor;
        }

        int[] levels = new int[target._Info._Levels.Length];
        for (int i = 0; i < levels.Length; ++i)
        {
            levels[i] = target._Info._Levels[i]._Value;
        }

        // Type
        UISquarePlayerNameBase.UISquarePlayerNameType uiType = UISquarePlayerNameBase.UISquarePlayerNameType.Normal;

        // The guild type is never chosen for the local hero. A puppet needs both a guild name and
        // a non-zero emblem code to get it.
        if (false == isMine)
        {
            Puppet targetPuppet = target as Puppet;

            if (null != targetPuppet && false == string.IsNullOrEmpty(targetPuppet._GuildName) && 0 != targetPuppet._GuildEmblemCode)
            {
                uiType = UISquarePlayerNameBase.UISquarePlayerNameType.Guild;
            }
        }

        switch (uiType)
        {
            case UISquarePlayerNameBase.UISquarePlayerNameType.Normal:
                UISquarePlayerName normalNameUi = UISquarePlayerName.Create(target._Info._Name, levels, nameColor, target._ActorRoot.transform);
                {
                    // Only the hero's own label is kept in _myPlayerNameUi.
                    if (normalNameUi != null && isMine == true)
                    {
                        _myPlayerNameUi = normalNameUi;
                    }
                }
                break;
            case UISquarePlayerNameBase.UISquarePlayerNameType.Guild:
                {
                }
                break;
            default:
                Debug.LogError("unknown type");
                break;
        }
    }
    #region Nested Class
    /// <summary>
    /// 사용자 정보
    /// </summary>
    public class UserData
    {
        public int userSeq;
        public int characterSeq;
        public int level;
        public int paragonLevel;
        public int classCode;
        public string name;
        public Vector3 position;
        public Vector3 direction;
        /// <summary>
        /// CreateUser requires exactly four codes, each greater than 0 and present in the data
        /// table.
        /// </summary>
        public List<int> equipedItems;
        public int vipLevel;
        public int weaponeForgeLevel;
    }
    #endregion

    public UISquarePlayerName _myPlayerNameUi;
}
