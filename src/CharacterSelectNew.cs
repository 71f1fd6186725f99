/*
 * Drives the 3D character-select scene, where a selector root carries up to four hero preview
 * models, one per slot. The camera, model layers, slot effects and UI panel follow whichever slot
 * is current. Awake collects the slot, effect and selector transforms by child name. Start
 * registers this controller with the CharacterSelector singleton and sets a command so that the
 * first Update fills the slots, from the account's lobby characters in select mode or from
 * makeable start equipment sets in create mode. CharacterSelector then forwards rotation,
 * equipment preview and creation calls here, and Update runs the post-creation effect and
 * animation after counted frames.
 */
using System.Collections.Generic;
using UnityEngine;
using HeroesHamburger.TableEnum;
using OBTARIX;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class CharacterSelectNew : MonoBehaviour
{
    /// <summary>
    /// Slot count: names PlayerRoot_1 to PlayerRoot_4 map to indices 0–3, and index arguments are
    /// wrapped modulo the slot array length, which is this value.
    /// </summary>
    private const int _MaxCharacterSlotCount = 4;

    private static readonly float _rotateDuration = 0.34f;
    /// <summary>
    /// Subtracted once per extra quarter turn so long turns take about as long as one step. Rotate
    /// computes 0.34·f − (f−1)·0.35 for f quarter turns: 0.34 s for f=1, 0.33 s for f=2, 0.32 s for
    /// f=3.
    /// </summary>
    private static readonly float _durationFactor = 0.35f;
    private static readonly EaseType _rotateEaseType = EaseType.EaseOutCirc;

    private Transform _mainCameraTransform;
    private Vector3 _originalCameraPosition;
    private Vector3 _originalCameraAngles;
    /// <summary>
    /// Turned about Y to index × 90 degrees to show the slot at that index.
    /// </summary>
    private Transform _selectorRoot;
    private Transform[] _playerSlots;
    /// <summary>
    /// Effect roots are moved out from under their slots in Awake, so they are not destroyed with
    /// the slot objects that SetCharacters replaces; RotateComplete shows only the current one.
    /// </summary>
    private Transform[] _slotEffects;

    /// <summary>
    /// Frame-stepped command read by Update. 1 loads the slots on the next frame and 0 is idle.
    /// CreateComplete sets 2; Update counts up to 10, spawns the effect and jumps to 11, counts to
    /// 13, then plays the animation. The effect comes 9 Updates after CreateComplete and the
    /// animation 3 Updates after that.
    /// </summary>
    private int _commandNum;

    private HeroActorPreviewModel[] _previewModels;
    private int _currentIndex;
    /// <summary>
    /// Slot to deselect when the rotation tween finishes.
    /// </summary>
    private int _prevIndex;

    private bool _isSelectMode;

    /// <summary>
    /// Start item group code per slot in create mode; Rotate compares it with the model's equip set
    /// to restore the default look after previews.
    /// </summary>
    private int[] _defaultEquipCodes;

    /// <summary>
    /// Scale of an archer slot, captured in SetCharacters. Archer models are shrunk to zero before
    /// creation and while turning, and are reset to this when selected.
    /// </summary>
    private Vector3 _originalArcherScale;

    /// <summary>
    /// Select mode shifts the camera slightly from its original local position; the angle offset is
    /// zero, so only the position changes.
    /// </summary>
    private Vector3 _selectModeCameraOffset = new Vector3(-0.002f, 0f, 0f);
    private Vector3 _selectModeCameraAngle = new Vector3(0f, 0f, 0f);

    private void Awake()
    {
        _commandNum = 0;
        _currentIndex = 0;
        _isSelectMode = false;
        // Replaced by one entry per creatable hero when creatable heroes load, so its length may
        // differ from the slot count.
        _defaultEquipCodes = new int[_MaxCharacterSlotCount];

        _selectorRoot = null;
        _playerSlots = new Transform[_MaxCharacterSlotCount];
        _slotEffects = new Transform[_MaxCharacterSlotCount];

        // Takes every active transform under this object, itself included, and matches names by
        // substring in branch order, so a name containing PlayerRoot_ never reaches the later
        // checks.
        Transform[] allTransformList = gameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < allTransformList.Length; i++)
        {
            string name = allTransformList[i].name;

            //플레이어 캐릭터
            if (name.Contains("PlayerRoot_"))
            {
                // The suffix is 1-based, so PlayerRoot_3 becomes index 2. Numbers outside 1–4 are
                // ignored, and a suffix that is not a plain integer makes Convert.ToInt32 throw.
                int index = System.Convert.ToInt32(name.Replace("PlayerRoot_", string.Empty)) - 1;
                if (index > -1 && index < _playerSlots.Length)
                {
                    _playerSlots[index] = allTransformList[i];
                    if (_playerSlots[index] != null)
                    {
                        // The EffectRoot child is re-parented to sit beside its slot under the
                        // same parent.
                        _slotEffects[index] = _playerSlots[index].FindChild("EffectRoot");
                        _slotEffects[index].transform.parent = _playerSlots[index].transform.parent;
                    }
                }
            }
            //선택기
            else if (name.Contains("SelectorRoot"))
            {
                _selectorRoot = allTransformList[i];
            }
            //야매로 애니메이션 걸기
            else if (name.Contains("characterSelection_fix"))
            {
                // Endless linear yo-yo tweens with relative targets: 0.02 on Y over 23 s here, and
                // ±0.01 on X over 12 s and 7 s for the two cloud layers.
                HOTween.To(allTransformList[i], 23, new TweenParms().Prop("localPosition", new PlugVector3Y(0.02f, true)).Ease(EaseType.Linear).Loops(-1, LoopType.Yoyo));
            }
            else if (name.Contains("background_cloud_s02_movement_1"))
            {
                HOTween.To(allTransformList[i], 12, new TweenParms().Prop("localPosition", new PlugVector3X(0.01f, true)).Ease(EaseType.Linear).Loops(-1, LoopType.Yoyo));
            }
            else if (name.Contains("background_cloud_s02_movement_2"))
            {
                HOTween.To(allTransformList[i], 7, new TweenParms().Prop("localPosition", new PlugVector3X(-0.01f, true)).Ease(EaseType.Linear).Loops(-1, LoopType.Yoyo));
            }
        }
    }

    private void Start()
    {
        // Looks for a direct child named Main Camera; its starting local pose is the baseline that
        // SetSelectMode adds offsets to.
        _mainCameraTransform = transform.FindChild("Main Camera");
        if (_mainCameraTransform != null)
        {
            _originalCameraPosition = _mainCameraTransform.transform.localPosition;
            _originalCameraAngles = _mainCameraTransform.transform.localEulerAngles;
        }

        // Registers before setting the command, so CharacterSelector calls reach this controller;
        // the slots load on the next Update, not here.
        SingletonGameObjectBase<CharacterSelector>.Instance.SetController(this);

        _commandNum = 1;
    }

    private void Update()
    {
        if (_commandNum == 1)
        {
            // Select mode is used when the account already has lobby characters, otherwise create
            // mode.
            SetSelectMode(SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterCount() > 0);
            _commandNum = 0;
        }
        else if (_commandNum > 1 && _commandNum < 10)
        {
            _commandNum++;
        }
        else if (_commandNum == 10)
        {
            CreateCompleteEffect();
            _commandNum = 11;
        }
        else if (_commandNum > 10 && _commandNum < 13)
        {
            _commandNum++;
        }
        else if (_commandNum == 13)
        {
            CreateCompleteAnimation();
            _commandNum = 0;
        }
    }

    /// <summary>
    /// Resets to slot 0, poses the camera and rebuilds every slot for the mode. It then snaps the
    /// selector to zero, puts slot 0 on the Default layer and the other models on Background, and
    /// opens or switches the character-select UI to the matching type.
    /// </summary>
    public void SetSelectMode(bool isSelectMode)
    {
        _currentIndex = 0;
        _prevIndex = 0;
        _isSelectMode = isSelectMode;

        if (_isSelectMode == true)
        {
            _mainCameraTransform.transform.localPosition = _originalCameraPosition + _selectModeCameraOffset;
            _mainCameraTransform.transform.localEulerAngles = _originalCameraAngles + _selectModeCameraAngle;
            LoadPlayerCharacters();
        }
        else
        {
            _mainCameraTransform.transform.localPosition = _originalCameraPosition;
            _mainCameraTransform.transform.localEulerAngles = _originalCameraAngles;
            LoadCreatableCharacters();
        }

        //초기화
        HOTween.Kill(_selectorRoot);
        // Killing tweens first stops an unfinished Rotate tween from overriding this reset angle
        // or calling RotateComplete later.
        _selectorRoot.localEulerAngles = new Vector3(0f, 0f, 0f);

        for (int i = 0; i < _previewModels.Length; i++)
        {
            if (_previewModels[i] != null)
            {
                if (_currentIndex == i)
                {
                    _previewModels[i].SetActorLayer("Default");
                }
                else
                {
                    _previewModels[i].SetActorLayer("Background");
                }
            }
        }

        // An existing UI container is switched rather than recreated, so changing mode keeps one
        // panel.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICharacterSelect.GetDefaultName()))
        {
            UICharacterSelect.ChangeType((_isSelectMode ? UICharacterSelect.SelectType.SELECT : UICharacterSelect.SelectType.CREATE));
        }
        else
        {
            UICharacterSelect.Create((_isSelectMode ? UICharacterSelect.SelectType.SELECT : UICharacterSelect.SelectType.CREATE));
        }
    }

    /// <summary>
    /// Runs after a character is created. It wraps the character's lobby index onto a slot (index 5
    /// gives slot 1) and snaps the selector there without tweening. It then shows the model,
    /// informs the UI and starts the Update countdown that plays the effect and animation.
    /// </summary>
    public void CreateComplete(int characterSequence)
    {
        int index = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterIndex(characterSequence);

        _currentIndex = index % _playerSlots.Length;

        //초기화
        HOTween.Kill(_selectorRoot);
        _selectorRoot.localEulerAngles = new Vector3(0f, _currentIndex * 90f, 0f);

        _previewModels[_currentIndex].SetActorLayer("Default");

        // The UI gets the unwrapped lobby index, not the slot index.
        UICharacterSelect.SelectSlot(index);

        _commandNum = 2;
    }

    /// <summary>
    /// Plays the select animation for the current slot only if its model and animation controller
    /// exist.
    /// </summary>
    public void CreateCompleteAnimation()
    {
        if (_playerSlots != null && _currentIndex < _playerSlots.Length
            && _previewModels[_currentIndex] != null && _previewModels[_currentIndex]._AnimationController != null)
        {
            SelectAnimation(_currentIndex);
        }
    }

    /// <summary>
    /// Registers the effect asset and loads its bundle. When loading finishes, the callback spawns
    /// the particle just below the Bip001 bone of the current slot. Because the slot is read inside
    /// the callback, _currentIndex is taken at load completion, not at call time.
    /// </summary>
    public void CreateCompleteEffect()
    {
        int effectCode = 550109;

        SingletonGameObjectBase<Assets>.Instance.AddPlayerAsset(effectCode);
        SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(effectCode, () =>
        {
            Transform AttachObject = GameUtil.FindTransformByName(_playerSlots[_currentIndex], "Bip001");
            if (AttachObject != null)
            {
                // The spawn point is lowered by 0.005 on Y. That position difference is passed to
                // SetOffset below, so TraceObject keeps the particle at the same offset from the
                // bone.
                SimpleParticle particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(effectCode, "AssetBundleCacheAutoDelete", AttachObject.transform.position + new Vector3(0.0f, -0.005f, 0.0f));
                // Parented under the particle manager, so it is not a child of the slot model.
                particle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
                TraceObject trace = particle._RootObject.GetComponent<TraceObject>();
                if (trace == null)
                {
                    trace = particle._RootObject.AddComponent<TraceObject>();
                }
                if (trace != null)
                {
                    trace.SetOffset(AttachObject, particle.transform.position - AttachObject.position);
                }
            }
        });
    }

    private void LoadPlayerCharacters()
    {
        // Slots show the account's lobby characters in list order, dressed for the player's VIP
        // level.
        SetCharacters(SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterList(), SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel);
    }

    /// <summary>
    /// Builds one preview character per start equipment set that passes three checks. The set needs
    /// a positive start_item_group_code and make_able true, and that group's row must give at least
    /// one positive code among item1_code to item10_code. Each character gets sequence 0, the set
    /// code as a number and as a string, card level info {1, 0} and a null last argument.
    /// </summary>
    private void LoadCreatableCharacters()
    {
        List<Constants.LobbyCharacterInfo> lobbyCharacterList = new List<Constants.LobbyCharacterInfo>();
        List<int> slotDefaultEquipCodes = new List<int>();

        string[] startEquipItemCodes = new string[]
        {
            "item1_code" 
            , "item2_code" 
            , "item3_code" 
            , "item4_code" 
            , "item5_code" 
            , "item6_code" 
            , "item7_code" 
            , "item8_code" 
            , "item9_code" 
            , "item10_code" 
        };

        //시작 장비셋 목록
        List<int> startEquipSetCodes = SingletonGameObjectBase<DataTable>.Instance.GetCodes((int)HeroesHamburger.TableEnum.TableNameType.StartEquipSet);

        // Sized to all sets so the loop can index by set, then replaced after the loop by the kept
        // entries only.
        _defaultEquipCodes = new int[startEquipSetCodes.Count];
        
        for (int equipSetIndex = 0; equipSetIndex < startEquipSetCodes.Count; equipSetIndex++)
        {
            _defaultEquipCodes[equipSetIndex] = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(startEquipSetCodes[equipSetIndex], "start_item_group_code");

            // Sets with no item group, or not makeable, are skipped and get no slot.
            if (_defaultEquipCodes[equipSetIndex] > 0)
            {
                bool isMakeAble = System.Convert.ToBoolean(SingletonGameObjectBase<DataTable>.Instance.GetData(startEquipSetCodes[equipSetIndex], "make_able"));

                if (isMakeAble == false)
                {
                    continue;
                }

                //인벤토리아이템 목록
                List<int> inventoryItemList = new List<int>();

                for (int itemIndex = 0; itemIndex < startEquipItemCodes.Length; itemIndex++)
                {
                    // Item codes are read from the item group's row, not from the set's row.
                    int itemCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_defaultEquipCodes[equipSetIndex], startEquipItemCodes[itemIndex]);

                    if (itemCode > 0)
                    {
                        inventoryItemList.Add(itemCode);
                    }
                }

                if (inventoryItemList.Count > 0)
                {
                    int[] cardLevelInfo = new int[2] { 1, 0 };

                    lobbyCharacterList.Add(new Constants.LobbyCharacterInfo(0, startEquipSetCodes[equipSetIndex], startEquipSetCodes[equipSetIndex].ToString(), cardLevelInfo, inventoryItemList, null));
                    slotDefaultEquipCodes.Add(_defaultEquipCodes[equipSetIndex]);
                }
            }
        }

        // Holds one group code per kept character in the same order, so entry i matches slot i.
        // For example, group codes 0, 7, 9 with 9 not makeable leave [7].
        _defaultEquipCodes = slotDefaultEquipCodes.ToArray();

        // Create-mode previews use VIP level 0.
        SetCharacters(lobbyCharacterList, 0);
    }

    /// <summary>
    /// Replaces every slot transform with a new empty object carrying a HeroActorPreviewModel, at
    /// the old slot's parent, position and rotation, and destroys the old object. It then fills
    /// slots 0..n−1 from the list; characters past the fourth are ignored, and remaining slots keep
    /// null model entries.
    /// </summary>
    private void SetCharacters(List<Constants.LobbyCharacterInfo> characters, int vip)
    {
        if (_playerSlots != null && _playerSlots.Length > 0)
        {
            //새롭게 생성
            for (int i = 0; i < _playerSlots.Length; i++)
            {
                GameObject slotGameObject = _playerSlots[i].gameObject;

                GameObject newObject = new GameObject(_playerSlots[i].gameObject.name);
                newObject.AddComponent<HeroActorPreviewModel>();
                newObject.transform.parent = slotGameObject.transform.parent;
                // Fixed uniform scale, independent of the old slot object's scale.
                newObject.transform.localScale = new Vector3(1.327206f, 1.327206f, 1.327206f);
                newObject.transform.localPosition = slotGameObject.transform.localPosition;
                newObject.transform.localRotation = slotGameObject.transform.localRotation;

                _playerSlots[i] = newObject.transform;

                //기존 오브젝트 정리
                SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(slotGameObject);
            }

            _previewModels = new HeroActorPreviewModel[_playerSlots.Length];

            for (int i = 0; i < _playerSlots.Length; i++)
            {
                if (characters != null && characters.Count > 0 && i < characters.Count)
                {
                    //캐릭터 보여주기
                    _previewModels[i] = _playerSlots[i].gameObject.GetComponent<HeroActorPreviewModel>();
                    _previewModels[i].SetActorLayer("Default");

                    _previewModels[i].Init(characters[i]._Sequence, characters[i]._HeroClassCode, vip, false);
                    _previewModels[i].SetEquipItemList(characters[i]._EquipItemList, characters[i]._ForgeLevelList);

                    CostumeItemBase CostumeBase = null;
                    // Indexed by the EquipmentParts value; Armor, Helmet or Weapon entries missing
                    // from the character's lobby costume list stay null.
                    CostumeItemBase[] costume = new CostumeItemBase[3];

                    if (characters[i]._costumeLobbyList.ContainsKey(Constants.EquipmentParts.Armor))
                    {
                        CostumeBase = new CostumeItemBase(characters[i]._costumeLobbyList[Constants.EquipmentParts.Armor]);
                        costume[(int)Constants.EquipmentParts.Armor] = CostumeBase;
                    }
                    if (characters[i]._costumeLobbyList.ContainsKey(Constants.EquipmentParts.Helmet))
                    {
                        CostumeBase = new CostumeItemBase(characters[i]._costumeLobbyList[Constants.EquipmentParts.Helmet]);
                        costume[(int)Constants.EquipmentParts.Helmet] = CostumeBase;
                    }
                    if (characters[i]._costumeLobbyList.ContainsKey(Constants.EquipmentParts.Weapon))
                    {
                        CostumeBase = new CostumeItemBase(characters[i]._costumeLobbyList[Constants.EquipmentParts.Weapon]);
                        costume[(int)Constants.EquipmentParts.Weapon] = CostumeBase;
                    }

                    _previewModels[i]._PartsController.SetCostumeList(costume);
                    _previewModels[i]._PartsController.SetCostumeVisibleList(characters[i]._costumeVisibleList);

                    GameUtil.SetAllChildShadowSetting(_playerSlots[i], true);

                    if (characters[i]._HeroClassCode == (int)Constants.HeroClassCode.Archer)
                    {
                        // Taken after the fixed scale was set above; if several archers are shown,
                        // the last one's scale is kept.
                        _originalArcherScale = _playerSlots[i].transform.localScale;
                    }

                    _previewModels[i].Spawn("Default");
                }
            }
        }
    }

    /// <summary>
    /// Works in create mode only, re-dressing the current model with an equipment set. Nothing
    /// happens unless the model's object code equals classCode and its creation is complete.
    /// Deselect runs first, then the equip list and meshes are rebuilt and shadows reapplied to the
    /// new meshes.
    /// </summary>
    public void SetPreviewEquip(int classCode, int equipSetCode)
    {
        if (_isSelectMode == false)
        {
            if (_previewModels[_currentIndex] != null && _previewModels[_currentIndex]._ObjectCode == classCode && _previewModels[_currentIndex]._IsCompleteCreate == true)
            {
                _previewModels[_currentIndex].Deselect();
                _previewModels[_currentIndex].SetEquipItemList(equipSetCode);
                _previewModels[_currentIndex]._PartsController.SetMeshObject();

                if (_playerSlots[_currentIndex] != null)
                {
                    GameUtil.SetAllChildShadowSetting(_playerSlots[_currentIndex].transform, true);
                }
            }
        }
    }

    /// <summary>
    /// Turns the current model's animation root about Y by three degrees per unit of delta, in the
    /// opposite sign: delta 10 from 30° gives 0°. Rotate resets this to zero when the slot changes.
    /// </summary>
    public void RotateCharacter(float rotateDelta)
    {
        if (_previewModels.GetLength(0) > _currentIndex && _previewModels[_currentIndex] != null && _previewModels[_currentIndex]._AnimationController != null && _previewModels[_currentIndex]._AnimationController.transform != null)
        {
            Vector3 rotate = _previewModels[_currentIndex]._AnimationController.transform.localEulerAngles;
            rotate.y -= rotateDelta * 3.0f;
            
            _previewModels[_currentIndex]._AnimationController.transform.localRotation = Quaternion.Euler(rotate);
        }
    }

    /// <summary>
    /// Hides an archer model at zero scale before the creation sequence; SelectAnimation or
    /// RotateComplete restores the saved archer scale. A sequence missing from the lobby list gives
    /// a negative index and does nothing.
    /// </summary>
    public void SelectPrepareAnimation(int characterSequence)
    {
        int index = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterIndex(characterSequence);

        if (index > -1)
        {
            index %= _playerSlots.Length;

            if (_playerSlots != null && index < _playerSlots.Length)
            {
                if (_previewModels[index] != null && _previewModels[index]._ObjectCode == (int)Constants.HeroClassCode.Archer)
                {
                    _previewModels[index].transform.localScale = new Vector3(0f, 0f, 0f);
                }
            }
        }
    }

    /// <summary>
    /// Wraps index onto a slot, runs the model's select action with the optional completion
    /// callback, and restores an archer's saved scale.
    /// </summary>
    public void SelectAnimation(int index, System.Action selectCompleteEvent = null)
    {
        if (index > -1)
        {
            index %= _playerSlots.Length;

            if (_playerSlots != null && index < _playerSlots.Length)
            {
                if (_previewModels[index] != null)
                {
                    _previewModels[index].Select(selectCompleteEvent);

                    if (_previewModels[index]._ObjectCode == (int)Constants.HeroClassCode.Archer)
                    {
                        _previewModels[index].transform.localScale = _originalArcherScale;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Wraps index onto a slot (6 gives 2) and does nothing if that slot is already current.
    /// Otherwise it tweens the selector to index × 90° and keeps the old and new models on the
    /// Default layer while it turns. The new model's equipment (create mode), spin and archer scale
    /// are reset, and it goes idle; RotateComplete finishes the selection.
    /// </summary>
    public void Rotate(int index)
    {
        index %= _playerSlots.Length;

        if (_currentIndex != index)
        {
            int prevCurrentIndex = _currentIndex;
            _prevIndex = _currentIndex;
            _currentIndex = index;

            // Measured from the selector's live Y angle, so an interrupted turn restarts from
            // where it stopped. Example: from 0° to slot 3 the distance is 270°, factor 3,
            // duration 0.34·3 − 2·0.35 = 0.32 s.
            float durationFactor = Mathf.Abs(_selectorRoot.localEulerAngles.y - _currentIndex * 90f) / 90f;
            float duration = (_rotateDuration * durationFactor) - ((durationFactor - 1) * _durationFactor);

            HOTween.Kill(_selectorRoot);
            // PlugVector3Y with false sets an absolute angle; RotateComplete runs only when the
            // tween reaches its end.
            HOTween.To(_selectorRoot, duration, new TweenParms().Prop("localEulerAngles", new PlugVector3Y(_currentIndex * 90f, false)).Ease(_rotateEaseType).OnComplete(RotateComplete));

            if (_currentIndex > -1 && _currentIndex < _playerSlots.Length)
            {
                for (int i = 0; i < _previewModels.Length; i++)
                {
                    if (_previewModels[i] != null)
                    {
                        if (_currentIndex == i || prevCurrentIndex == i)
                        {
                            _previewModels[i].SetActorLayer("Default");
                        }
                        else
                        {
                            _previewModels[i].SetActorLayer("Background");
                        }
                    }
                }

                if (_previewModels[index] != null)
                {
                    //생성에선 다른 장비셋이 보여지므로 선택에선 다시 초기화
                    if (_isSelectMode == false)
                    {
                        // Only when the slot has a positive default group code and currently shows
                        // a different set, as after previewing another set.
                        if (_defaultEquipCodes[index] > 0 && _previewModels[index]._EquipSetCode != _defaultEquipCodes[index])
                        {
                            SetPreviewEquip(_previewModels[index]._ObjectCode, _defaultEquipCodes[index]);
                        }
                    }

                    //현재 회전 값 초기화
                    if (_previewModels[index]._AnimationController != null)
                    {
                        _previewModels[_currentIndex]._AnimationController.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    }

                    if (_previewModels[index]._ObjectCode == (int)Constants.HeroClassCode.Archer)
                    {
                        // The archer stays hidden while the selector turns, until RotateComplete
                        // restores its scale.
                        _previewModels[index].transform.localScale = new Vector3(0f, 0f, 0f);
                    }

                    _previewModels[index].Idle();
                }
            }
        }
    }

    /// <summary>
    /// Tween completion: only the current model stays on the Default layer and only the current
    /// slot effect is active. The previous model is deselected and the current one selected, with
    /// archer scale restored.
    /// </summary>
    private void RotateComplete()
    {
        if (_currentIndex > -1 && _currentIndex < _playerSlots.Length)
        {
            for (int i = 0; i < _previewModels.Length; i++)
            {
                if (_previewModels[i] != null)
                {
                    if (_currentIndex == i)
                    {
                        _previewModels[i].SetActorLayer("Default");
                    }
                    else
                    {
                        _previewModels[i].SetActorLayer("Background");
                    }
                }
            }

            for (int i = 0; i < _slotEffects.Length; i++)
            {
                _slotEffects[i].gameObject.SetActive(_currentIndex == i);
            }

            if (_previewModels[_currentIndex] != null)
            {
                if (_prevIndex > -1 && _prevIndex < _playerSlots.Length && _previewModels[_prevIndex] != null)
                {
                    _previewModels[_prevIndex].Deselect();
                }

                _previewModels[_currentIndex].Select();
                if (_previewModels[_currentIndex]._ObjectCode == (int)Constants.HeroClassCode.Archer)
                {
                    _previewModels[_currentIndex].transform.localScale = _originalArcherScale;
                }
            }
        }
    }

    /// <summary>
    /// For each model whose hero sequence matches, puts an empty placeholder at the model's parent,
    /// position and rotation into that slot, then destroys the model and its game object.
    /// </summary>
    public void DestroyCharacterModel(int sequence)
    {
        for (int i = 0; i < _previewModels.Length; i++)
        {
            if (_previewModels[i] != null && _previewModels[i]._HeroSeq == sequence)
            {
                GameObject slotGameObject = _previewModels[i].gameObject;
                GameObject newObject = new GameObject(slotGameObject.name);
                newObject.transform.parent = slotGameObject.transform.parent;
                newObject.transform.localPosition = slotGameObject.transform.localPosition;
                newObject.transform.localRotation = slotGameObject.transform.localRotation;
                _playerSlots[i] = newObject.transform;

                _previewModels[i].Destroy();
                SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_previewModels[i].gameObject);
            }
        }
    }
}
