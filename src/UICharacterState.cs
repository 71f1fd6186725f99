/*
 * Drives the character status window. It shows the hero's equipped gear in fixed slots, a 3D
 * preview of the hero that the player can rotate, the level and name, and columns of stat text,
 * with a bag and an optional storage panel beside it. Create builds the container and calls Setup,
 * which fills every section and then starts a coroutine that builds the preview model over several
 * frames. Closing is held until that preview reports it is fully created, and Update polls the
 * pending close each frame. SavePlayerInfo takes a snapshot of stats before a gear change, and
 * ShowPlayerInfo later animates one popup for each stat that differs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

using Constants;
using SimpleJSON;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UICharacterState : UIContainerBase
{
	/// <summary>
	/// Side panel state. SetLeftState only stores it. SetSelectSlot and Refresh act on ShowStorage
	/// by forwarding to the storage panel.
	/// </summary>
	public enum LeftState : int
	{
		None = 0,
		ShowStorage,
		HideStorage,
		Hide,
	}

	/// <summary>
	/// Member order matters. Each member's value is its slot's index in _uiEquip, its name builds
	/// the slot's child name, and equipped parts map onto it by offset. HpPotion and MpPotion must
	/// stay adjacent because SetCharacterPotion fills them as HpPotion + i. Count sizes the array.
	/// </summary>
	public enum CharacterEquip : int
	{
		Weapon = 0,
		SubWeapon,

		Head,
		Armor,
		Glove,
		Shoes,
		Ring,
		EarRing, // 귀걸이
		Necklace,
		Medal,

		HpPotion,
		MpPotion,

		Count,
	}

	#region attribute
	protected PackedSprite	_imgCharacterBg		= null;

	protected PackedSprite _imgAvatarBg = null;
	protected UIButton _btnRotation = null;

	protected PackedSprite _imgGsBg = null;
	protected SpriteText _txtGs = null;

	protected PackedSprite _imgNameBg = null;
	protected SpriteText _txtName = null;

	protected GameObject _heroModel = null;
	protected HeroActorPreviewModel _heroActorUIModel = null;
	protected Camera _heroCamera = null;

	protected PackedSprite _imgDetailBg = null;
	protected SpriteText _txtCharacterDetail = null;
	protected SpriteText _txtVipGrade = null;

	protected UIButton _btnVip = null;
	protected SpriteText _txtVip = null;

	protected SpriteText _txtDetailStatus = null;
	protected SpriteText _txtDetailStatusValue = null;

	protected SpriteText _txtClass = null;
	protected SpriteText _txtClassValue = null;

	protected UIButton _btnPetInfo = null;
	protected SpriteText _txtPetInfo = null;

	protected UIButton _btnRuneInfo = null;
	protected SpriteText _txtRuneInfo = null;

	/// <summary>
	/// Holds one UIItem per CharacterEquip member, indexed by enum value. SetChild builds it, so it
	/// is null before that runs.
	/// </summary>
	private UIItem[] _uiEquip = null;

	protected PackedSprite _imgEquipLeft = null;
	protected PackedSprite _imgEquipPotion = null;
	protected PackedSprite _imgEquipRight = null;

	protected int _evolveCount = 3;
	/// <summary>
	/// Set when Refresh runs while the window is inactive, so OnEnable performs the redraw later.
	/// </summary>
	private bool _isRefresh = false;
	/// <summary>
	/// True once the level at index 0 reaches the threshold read in Setup. It adds the second level
	/// to the name and an extra line to both stat columns.
	/// </summary>
	private bool _isParagon = false;


	public LeftState			_curState			= LeftState.None;

	public UIBag _uiBag = null;
	public UIStorage _uiStorage = null;

	/// <summary>
	/// The last item passed to SetSelectSlot.
	/// </summary>
	public ItemBase				_curItem			= null;

	/// <summary>
	/// True only once the preview model exists and reports _IsCompleteCreate. Closing is held back
	/// until then because CloseProccess destroys that model.
	/// </summary>
	bool _IsAbleClose
	{
		get
		{
            if (_heroActorUIModel != null)
                return _heroActorUIModel._IsCompleteCreate;
            return false;
		}
	}

	/// <summary>
	/// Command bound to each equipment slot's left-button-down. It keeps the slot index and
	/// forwards it to SelectItem on the owning window.
	/// </summary>
	private class CmdEquipSelectItem : CommandPattern
	{
		private int _idx;

		private UICharacterState _wnd;
		public CmdEquipSelectItem(UICharacterState wnd, int idx)
		{
			_idx = idx;
			_wnd = wnd;
		}

		public override void execute()
		{
			if (_wnd != null)
				_wnd.SelectItem(_idx);
		}
	}

	public UIBtnUpgradePopup _uiUpgradePopup = null;

    /// <summary>
    /// Highlight effect, created on the first non-direct SetSelectSlot and reparented under
    /// whichever slot is selected.
    /// </summary>
    public UIParticleController    _imgSelect    = null;
    /// <summary>
    /// Stat change popup. CreateEquipChange creates it lazily, and the tweens built in AddSequence
    /// move it.
    /// </summary>
    public UIImgEquipChange _imgEquipChange = null;

	// 이전 데이터
	private float _prevMaxAtk = 0;
	/// <summary>
	/// SavePlayerInfo writes these stat snapshots and ShowPlayerInfo compares against them. Each
	/// value must be computed the same way in both places, or an unchanged stat would show as
	/// changed.
	/// </summary>
	private float _prevDef = 0;
    private float _prevAddConstAtk = 0; // 스킬공격 증가
    private float _prevDefConstAtk = 0; // 피해감소
    private float _prevSkillAtk = 0; // 스킬공격력
    private float _prevCriPer = 0; // 치명타확률
    private float _prevCriDmg = 0; // 치명타공격
    private float _prevAtkSpd = 0; // 공격속도
    private float _prevMovSpd = 0; // 이동속도
	/// <summary>
	/// Set by SavePlayerInfo and cleared by ShowPlayerInfo, so change popups play only after a
	/// snapshot was taken.
	/// </summary>
	private bool _isEquipChange = false;

    protected Camera _uiCamera = null;

    #endregion

    #region system

    #region constructor

    public static string GetDefaultName()
	{
		return "UICharacterState";
	}

	public static UICharacterState Create(UICharacterState.LeftState curLeftState = LeftState.None, InventoryCategory tabState = InventoryCategory.Equip)
	{
		return Create(curLeftState, string.Empty, tabState);
	}

	/// <summary>
	/// Opens the window with the bag focused on the item with this serial.
	/// </summary>
	public static UICharacterState Create(string itemSerial)
	{
		return Create(LeftState.None, itemSerial, InventoryCategory.Equip);
	}

    /// <summary>
    /// Shared factory behind both public overloads. It creates the container under the default name
    /// and runs Setup with the side state, the item serial (empty means open by tab) and the bag
    /// tab.
    /// </summary>
    protected static UICharacterState Create(UICharacterState.LeftState curLeftState = LeftState.None, string itemSerial = "", InventoryCategory tabState = InventoryCategory.Equip)
	{
        UICharacterState ret = UIContainerBase.Create<UICharacterState>(GetDefaultName(), 351067, false, null);
        ret.Setup(curLeftState, itemSerial, tabState);
        return ret;
	}
	#endregion


	protected UICommonBase _uiTitle = null;

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	/// <summary>
	/// A back input first closes an active upgrade popup and stops. Only a later back press goes on
	/// to close the window.
	/// </summary>
	public override void OnInputBack()
	{
		// 강화팝업이 열려있으면?
		if (_uiUpgradePopup != null && _uiUpgradePopup.gameObject.activeInHierarchy)
		{
			CloseUpgradePopup();
			return;
		}
		CheckClose();
	}

	protected override void _Awake()
	{
		BackStepUI();
	}

	protected bool _isWaitClose = false;


	/// <summary>
	/// Completes a deferred close: once a close was requested and the preview model is ready, it
	/// hides the loading indicator and runs the real close.
	/// </summary>
	protected void Update()
	{
		if (_isWaitClose && _IsAbleClose)
		{
			UILoadingIndicator.Hide();
			CloseProccess();
		}
	}

	/// <summary>
	/// Clears any pending close so that Update does not tear down a reopened window right away.
	/// </summary>
	protected override void OpenProccess()
	{
		_isWaitClose = false;

	}

	/// <summary>
	/// When the preview is ready, this closes the bag and title, refreshes the world map container,
	/// destroys the preview model and its host object, then destroys this container. Otherwise it
	/// shows the loading indicator and lets Update retry each frame.
	/// </summary>
	protected override void CloseProccess()
	{
		if (_IsAbleClose)
		{
            _uiBag.Close();
            _uiTitle.Close();
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIWorldmap.GetDefaultName());
			_heroActorUIModel.Destroy();
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_heroModel);
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
		}
		else
		{
			UILoadingIndicator.Show();
			_isWaitClose = true;
		}
	}

	#endregion
	/// <summary>
	/// Looks up the child widgets by name and wires the buttons. Each lookup result is used
	/// directly, so every name must exist under the expected parent.
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();

		_imgCharacterBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgCharacterBg");

		_imgAvatarBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgCharacterBg.transform, "_imgAvatarBg");
		_btnRotation = UIContainerRoot.AddInputDelegate<UIButton>(_imgAvatarBg.transform, "_btnRotation", new EZInputDelegate(this.OnClickRotation));

		_imgGsBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgCharacterBg.transform, "_imgGsBg");
		_txtGs = UIContainerRoot.FindChildComponent<SpriteText>(_imgGsBg.transform, "_txtGs");

		_imgNameBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgCharacterBg.transform, "_imgNameBg");
		_txtName = UIContainerRoot.FindChildComponent<SpriteText>(_imgNameBg.transform, "_txtName");

		_imgDetailBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgDetailBg");

		_txtCharacterDetail = UIContainerRoot.FindChildComponent<SpriteText>(_imgDetailBg.transform, "_txtCharacterDetail");
		_txtVipGrade = UIContainerRoot.FindChildComponent<SpriteText>(_imgDetailBg.transform, "_txtVipGrade");

		_btnVip = UIContainerRoot.AddInputDelegate<UIButton>(_imgDetailBg.transform, "_btnVip", new EZInputDelegate(this.OnClickVip));
		_txtVip = UIContainerRoot.FindChildComponent<SpriteText>(_btnVip.transform, "_txtVip");

		_btnPetInfo = UIContainerRoot.AddInputDelegate<UIButton>(_imgDetailBg.transform, "_btnPetInfo", new EZInputDelegate(this.OnClickPetInfo));
		_txtPetInfo = UIContainerRoot.FindChildComponent<SpriteText>(_btnPetInfo.transform, "_txtPetInfo");

		_btnRuneInfo = UIContainerRoot.AddInputDelegate<UIButton>(_imgDetailBg.transform, "_btnRuneInfo", new EZInputDelegate(this.OnClickRuneInfo));
		_txtRuneInfo = UIContainerRoot.FindChildComponent<SpriteText>(_btnRuneInfo.transform, "_txtRuneInfo");

		_txtDetailStatus = UIContainerRoot.FindChildComponent<SpriteText>(_imgDetailBg.transform, "_txtDetailStatus");
		_txtClassValue = UIContainerRoot.FindChildComponent<SpriteText>(_imgDetailBg.transform, "_txtClassValue");
		_txtDetailStatusValue = UIContainerRoot.FindChildComponent<SpriteText>(_imgDetailBg.transform, "_txtDetailStatusValue");
		_txtClass = UIContainerRoot.FindChildComponent<SpriteText>(_imgDetailBg.transform, "_txtClass");

		_imgEquipLeft = UIContainerRoot.FindChildComponent<PackedSprite>(_imgCharacterBg.transform, "_imgEquipLeft");
		_imgEquipPotion = UIContainerRoot.FindChildComponent<PackedSprite>(_imgCharacterBg.transform, "_imgEquipPotion");
		_imgEquipRight = UIContainerRoot.FindChildComponent<PackedSprite>(_imgCharacterBg.transform, "_imgEquipRight");

		StringBuilder sb = new StringBuilder();

		// Each slot child is named "_slot" plus the enum member name, e.g. "_slotWeapon" or
		// "_slotHpPotion". The builder is emptied at the end of each pass so names do not run
		// together.
		_uiEquip = new UIItem[(int)CharacterEquip.Count];
		for (int i = 0; i < (int)CharacterEquip.Count; i++)
		{
			sb.Append("_slot");
			sb.Append((CharacterEquip)i);

			Transform uiTm = UIContainerRoot.FindChildComponent<Transform>(_imgCharacterBg.transform, sb.ToString());
			_uiEquip[i] = UIItem.Create(uiTm.transform, Vector2.zero, 0.9f);
			_uiEquip[i].SetCmdLBtnDown(new CmdEquipSelectItem(this, i));
			
			sb.Length = 0;
		}

        _uiCamera = transform.FindChild("_uiCamera").GetComponent<Camera>();
    }

	/// <summary>
	/// When the window is already open, only the bag tab and side state change. Otherwise the title
	/// bar, bag, stats, slots and preview are all built here.
	/// </summary>
	public void Setup(UICharacterState.LeftState curLeftState, string itemSerial, InventoryCategory tabState)
	{
		if (_isOpened)
		{
			_uiBag.ChangeTab(tabState, false);
			SetLeftState(curLeftState);

            return;
		}


		// The title bar is created once. Its close action routes through CheckClose, so closing
		// from the title also waits for the preview model.
		if (_uiTitle == null)
		{
			_uiTitle = UICommonBase.Create(UIConstants.TitleUI.UICharacterState,
		  UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.HeroCoin, UIConstants.Property.Stamina,
		new System.Action(CheckClose));
		}

		_uiTitle.SetLayer("UICONCOM2");
        int comlayer = LayerMask.NameToLayer("UICONCOM2");
        _imgCharacterBg.gameObject.layer = comlayer;
        _imgAvatarBg.gameObject.layer = comlayer;

        SetHs();
        // A non-empty serial opens the bag focused on that item; otherwise the bag opens on the
        // requested tab.
        if (itemSerial != string.Empty)
        {
            _uiBag = UIBag.Create(transform, UIBag.BagState.UICharacterState, itemSerial);
        }
        else
        {
            _uiBag = UIBag.Create(transform, UIBag.BagState.UICharacterState, tabState);
        }

        // When the bag opens storage, the panel is kept and the state becomes ShowStorage. When
        // storage closes, the state becomes HideStorage.
        _uiBag.AttachStorageAction((UIStorage ui) =>
		{
			_uiStorage = ui;
			SetLeftState(UICharacterState.LeftState.ShowStorage);
		},
		() => { SetLeftState(UICharacterState.LeftState.HideStorage); });

		// The comparison is inclusive: with a threshold of 60, a level of exactly 60 already
		// counts as paragon.
		int paragonMinLevel = Convert.ToInt32(LocalizationUtil.GetValue(800204011));
		_isParagon = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value >= paragonMinLevel;

		SetLevelNameTxt();

		_txtPetInfo.Text = LocalizationUtil.GetMent(920248217);
		_txtRuneInfo.Text = LocalizationUtil.GetMent(920248218);

		SetCharacterStatus();

        SetCharacterEquip();
        SetCharacterPotion();

        SetLeftState(curLeftState);

        // An orthographic size of half the screen height gives this UI camera one world unit per
        // screen pixel vertically.
        _uiCamera.orthographicSize = SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight * 0.5f;
        _uiCamera.farClipPlane = 11000.0f;
        Open();

		// The preview model is built afterwards in a coroutine. The window is therefore open
		// before the model exists, and _IsAbleClose stays false until the model is done.
		StartCoroutine(SetPreviewModel());
	}

	/// <summary>
	/// Ignores out-of-range indices and empty slots. An accumulating item opens a popup whose
	/// confirm action starts the consumable shop. Any other item shows its tooltip through the bag.
	/// </summary>
	public void SelectItem(int idx)
	{
		if (idx < 0 || idx >= _uiEquip.Length) return;
		if (_uiEquip[idx]._item == null) return;
		if (_uiEquip[idx]._item._ItemTableInfo.IsAccumulateItem)
		{
            UISystemPopUp.Show(new SystemPopupInfo(920848103, () =>
			{
				SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ConsumableItemShop);
			}));
			return;
		}
		_uiBag.SetItemToolTip(_uiEquip[idx]._item);
	}

	/// <summary>
	/// With levels 70 and 12 and paragon on, the text is "[#FFD146]Lv. 70[#DE62F4](12) [#FFD146]
	/// Name". Without paragon, the bracketed level and its color tags are left out.
	/// </summary>
	public void SetLevelNameTxt()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("[#FFD146]Lv. ");
		sb.Append(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value.ToString("N0"));

		if (_isParagon)
		{
			sb.Append("[#DE62F4](");
			sb.Append(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[1]._Value.ToString("N0"));
			sb.Append(") [#FFD146]");
		}

		sb.Append("  ");
		sb.Append(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name);
		_txtName.Text = sb.ToString();

		sb.Length = 0;
	}

    /// <summary>
    /// A call made while no close is pending never closes. It shows the loading indicator and sets
    /// the wait flag, and Update then runs CloseProccess once the preview is ready. A call made
    /// while waiting, with the preview ready, closes at once.
    /// </summary>
    public void CheckClose()
    {
        if (_isWaitClose && _IsAbleClose)
        {
            UILoadingIndicator.Hide();
            Close();
        }
        else
        {
            UILoadingIndicator.Show();
            _isWaitClose = true;
        }
    }

    /// <summary>
    /// Only records the state; nothing here shows or hides a panel.
    /// </summary>
    public void SetLeftState(UICharacterState.LeftState curState)
	{
		if (_curState != curState)
		{
			_curState = curState;
		}
	}

	#region ui

	/// <summary>
	/// Builds the preview in stages: host object, then camera, then hero model. Each stage is
	/// null-guarded, so a repeated call only builds the missing parts. It yields to the end of the
	/// frame between stages.
	/// </summary>
	protected IEnumerator CreateCharacterModel()
	{
		if (_heroModel == null)
		{
			_heroModel = new GameObject("HeroActorPreviewModel");
		}
		// The camera clears only depth, renders only the UI3D layer and has depth 2, so the hero
		// draws over the already rendered UI. Its 0.01 to 0.5 clip range must contain the 0.45
		// distance used to place the model below.
		if (_heroCamera == null)
		{
			GameObject heroCamera = new GameObject("heroCamera");
			heroCamera.transform.parent = _heroModel.transform;
			heroCamera.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			heroCamera.transform.localPosition = Vector3.zero;
			_heroCamera = heroCamera.AddComponent<Camera>();
			_heroCamera.clearFlags = CameraClearFlags.Depth;
			_heroCamera.cullingMask = 1 << LayerMask.NameToLayer("UI3D");
			_heroCamera.depth = 2.0f;
            _heroCamera.fieldOfView = 10.0f;
			_heroCamera.nearClipPlane = 0.01f;
			_heroCamera.farClipPlane = 0.5f;
			yield return new WaitForEndOfFrame();
		}
		if (_heroActorUIModel == null)
		{
			GameObject heroObject = new GameObject("heroObject");
			heroObject.transform.parent = _heroModel.transform;
			// The model scale follows the camera aspect; e.g. a 3:2 view gives a scale of 1.5.
			heroObject.transform.localScale = Vector3.one * _heroCamera.aspect;

			
            // character shot
            _heroActorUIModel = heroObject.AddComponent<HeroActorPreviewModel>();
			_heroActorUIModel.transform.localRotation = Quaternion.Euler(Vector3.up *180f);
			_heroActorUIModel.Init(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode
				, SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel);

			// Places the model over the _characterSlot widget. The slot's position is taken to
			// screen space through the UI camera, then back into the hero camera's space at
			// distance 0.45.
			Transform characterSlot = _imgAvatarBg.transform.FindChild("_characterSlot");
			Vector3 screenPos = SingletonGameObjectBase<UIControlManager>.Instance._uiCamera.WorldToScreenPoint(characterSlot.position);
            screenPos.z = 0.45f;
			Vector3 worldPos = _heroCamera.ScreenToWorldPoint(screenPos);
			heroObject.transform.position = worldPos;

            //수치 설정해서 가져감
            Dictionary<EquipmentParts, EquipmentItem> equipItemList = ItemManager.Instance.GetCharacterEquipItems(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
			// The equipment list is handed over before Spawn so the model spawns wearing the
			// current gear.
			_heroActorUIModel.SetEquipItemList(equipItemList);
			yield return new WaitForEndOfFrame();
			_heroActorUIModel.Spawn();
			yield return new WaitForEndOfFrame();
		}
    }

    /// <summary>
    /// The first call starts creation without waiting for it to finish. Later calls reload the
    /// equipped items into the existing model and rebuild its meshes one frame later.
    /// </summary>
    public IEnumerator SetPreviewModel()
    {
        if (_heroActorUIModel == null)
        {
            StartCoroutine(CreateCharacterModel());
            yield return new WaitForEndOfFrame();
        }
        else
        {
            Dictionary<EquipmentParts, EquipmentItem> equipItemList = ItemManager.Instance.GetCharacterEquipItems(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
			_heroActorUIModel.SetEquipItemList(equipItemList);

            yield return new WaitForEndOfFrame();
            _heroActorUIModel._PartsController.SetMeshObject();
            yield return new WaitForEndOfFrame();
        }
    }

	/// <summary>
	/// Longer numbers get the smaller font. With comma grouping, 12,345,678 is 10 characters and
	/// uses 20, while 123,456 is 7 characters and uses 24.
	/// </summary>
	public void SetHs()
	{
		_txtGs.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value.ToString("N0");
		if (_txtGs.Text.Length > 8)
		{
			_txtGs.SetCharacterSize(20.0f);
		}
		else
		{
			_txtGs.SetCharacterSize(24.0f);
		}

	}

	#region onclick ui


	/// <summary>
	/// Records the item and passes it to the storage panel while storage is shown. A direct
	/// selection hides the highlight. Otherwise the highlight moves onto the slot holding an
	/// equipped item with the same sequence, and is hidden when no equipped item matches.
	/// </summary>
	public void SetSelectSlot(ItemBase item, bool isDirect = false)
	{
		_curItem = item;

		if (_curState == UICharacterState.LeftState.ShowStorage && _uiStorage != null)
		{
			_uiStorage.SetSelectSlot(item, isDirect);
		}

		if (isDirect)
		{
			if (_imgSelect != null)
				_imgSelect.gameObject.SetActive(false);
		}
		else
		{
			if (_imgSelect == null)
			{
                CreateSelectImg();
			}

			bool selectEffect = false;

            Dictionary<EquipmentParts, EquipmentItem> equipItemList = ItemManager.Instance.GetCharacterEquipItems(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
            using (Dictionary<EquipmentParts, EquipmentItem>.Enumerator itr = equipItemList.GetEnumerator())
			{
				while (itr.MoveNext())
				{
					if (item._ItemSequence == itr.Current.Value._ItemSequence)
					{
						EquipmentParts key = itr.Current.Value._ItemTableInfo.EquipParts;
						// The slot index is the part value minus 120000001. A part value of
						// 120000003 therefore maps to index 2, the Head slot in CharacterEquip
						// order.
						int index = (int)key - 120000001;
						SetSelectImg(_uiEquip[index].transform);

						selectEffect = true;
					}
				}
			}

			if (!selectEffect && _imgSelect != null)
			{
				_imgSelect.gameObject.SetActive(false);
			}
		}
	}

    /// <summary>
    /// The effect is registered with its resource key in _UnloadPathKeyParticle and resized to 190.
    /// </summary>
    protected void CreateSelectImg()
    {
        _imgSelect = UIContainerRoot.CreateChild<UIParticleController>(transform, 567709, "UIBtnBagSelectEffect", new Vector3(0, 0, 0));
        if (_imgSelect != null)
        {
            _UnloadPathKeyParticle.Add(_imgSelect, 567709);
        }
		_imgSelect.SetResize(190.0f);
	}

    protected void SetSelectImg(Transform target)
    {
        // Parenting to the slot makes the highlight follow it, placed with a z offset of -80 in
        // the slot's local space.
        _imgSelect.transform.parent = target;
        _imgSelect.transform.localScale = new Vector3(1, 1, 1);
        _imgSelect.transform.localPosition = new Vector3(0, 0, -80.0f);
        _imgSelect.gameObject.SetActive(true);
        _imgSelect.Play();
    }

	/// <summary>
	/// Acts only on TAP. It clears the other input targets, plays the click action and sound, then
	/// asks ContentsExcuteManager to open its content. OnClickPetInfo and OnClickRuneInfo follow
	/// the same steps.
	/// </summary>
	protected void OnClickVip(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Vip, null, null, -1);
		}
	}

	protected void OnClickPetInfo(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PetWindow);
		}
	}

	protected void OnClickRuneInfo(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ManageRune);
		}
	}

	/// <summary>
	/// Only DRAG events rotate the model. Its yaw drops by 3 degrees per unit of horizontal drag,
	/// so a drag of 10 to the right turns it by -30 degrees.
	/// </summary>
	protected void OnClickRotation(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			Vector3 currentEulerAngles = _heroActorUIModel.transform.localEulerAngles;
			currentEulerAngles.y -= ptr.inputDelta.x * 3.0f;
			_heroActorUIModel.transform.localRotation = Quaternion.Euler(currentEulerAngles);
		}
	}

	/// <summary>
	/// Fills two label and value column pairs whose lines must stay aligned. The first pair covers
	/// class, HP, MP and experience, plus a paragon experience line on both sides when _isParagon
	/// is set. The second pair has nine detail labels matched by nine values. Nothing is updated
	/// while the hero has no actor.
	/// </summary>
	public void SetCharacterStatus()
	{
		Player pc = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
		if (pc != null)
		{
			_txtCharacterDetail.Text = LocalizationUtil.GetMent(920248201);
			_txtVipGrade.Text = LocalizationUtil.GetMent(920248202);
			StringBuilder sb = new StringBuilder();
			sb.Append(LocalizationUtil.GetMent(920248203));
			sb.Append("\n");
			sb.Append(LocalizationUtil.GetMent(920248204));
			sb.Append("\n");
			sb.Append(LocalizationUtil.GetMent(920248205));
			sb.Append("\n");
			sb.Append(LocalizationUtil.GetMent(920248206));

			if (_isParagon)
			{
				sb.Append("\n");
				sb.Append(LocalizationUtil.GetMent(920248216));
			}

			_txtClass.Text = sb.ToString();

			sb.Length = 0;
			int classId = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
			sb.Append(LocalizationUtil.FindName(classId));
			sb.Append("\n");
			sb.Append(pc._MaxHp.ToString("N0"));
			sb.Append("\n");
			sb.Append(pc._MaxMp.ToString("N0"));
			sb.Append("\n");
			int curExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentExp;
			// Negative experience is shown as 0.
			if (curExp < 0)
			{
				curExp = 0;
			}
			int needExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentNeedExp;
			sb.Append(curExp.ToString("N0"));
			sb.Append(" / ");
			sb.Append(needExp.ToString("N0"));

			if (_isParagon)
			{
				sb.Append("\n");
				int curParagonExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Paragon]._CurrentExp;
				if (curParagonExp < 0)
				{
					curParagonExp = 0;
				}
				int needParagonExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Paragon]._CurrentNeedExp;
				sb.Append(curParagonExp.ToString("N0"));
				sb.Append(" / ");
				sb.Append(needParagonExp.ToString("N0"));
			}

			_txtClassValue.Text = sb.ToString();

			sb.Length = 0;
			sb.Append(LocalizationUtil.GetMent(920248207));
			sb.Append("\n");
			sb.Append(LocalizationUtil.GetMent(920248208));
			sb.Append("\n");
			sb.Append(LocalizationUtil.GetMent(920248209));
			sb.Append("\n");
			sb.Append(LocalizationUtil.GetMent(920248210));
			sb.Append("\n");
			sb.Append(LocalizationUtil.GetMent(920248211));
			sb.Append("\n");
			sb.Append(LocalizationUtil.GetMent(920248212));
			sb.Append("\n");
			sb.Append(LocalizationUtil.GetMent(920248213));
			sb.Append("\n");
			sb.Append(LocalizationUtil.GetMent(920248214));
			sb.Append("\n");
			sb.Append(LocalizationUtil.GetMent(920248215));
			_txtDetailStatus.Text = sb.ToString();

			// The "0.00#" format used below keeps two to three decimals, so 12.3456 prints as
			// 12.346 and 5 as 5.00.
			sb.Length = 0;
			float minAtk = pc._MinNormalAtk;
			float maxAtk = pc._MaxNormalAtk;
			sb.Append(minAtk.ToString("N0"));
			sb.Append(" ~ ");
			sb.Append(maxAtk.ToString("N0"));
			sb.Append("\n");
			
			float def = pc._NormalDef;
			sb.Append(def.ToString("N0"));
			// Skill attack, attack speed and move speed add 1 before scaling by 100, so 0.25 shows
			// as 125.00%. Critical damage is the ratio times 100, while damage reduction and
			// critical chance print as stored.
			sb.Append("\n");

            // 스킬공격력 증가
            sb.Append(pc._TrueDamage.ToString("N0"));
			sb.Append("\n");

            // 피해감소
            sb.Append(pc._DamageReduction.ToString("0.00#"));
			sb.Append("%");
			sb.Append("\n");

            // 스킬공격력
            sb.Append(((1 + pc._SkillAttackAddPercent) * 100.0f).ToString("0.00#"));
			sb.Append("%");
			sb.Append("\n");

            // 치명타확률
            float criPer = pc._CriProbability;
			sb.Append(criPer.ToString("0.00#"));
			sb.Append("%");
			sb.Append("\n");

            // 치명타공격
            float criDmg = pc._CriAtkAddRatio * 100F;
			sb.Append(criDmg.ToString("0.00#"));
			sb.Append("%");
			sb.Append("\n");

            // 공격속도
            sb.Append(((1 + pc._AddAtkSpeed) * 100.0f).ToString("0.00#"));
			sb.Append("%");
			sb.Append("\n");

            // 이동속도
			sb.Append(((1 + pc._AddMoveSpeed) * 100.0f).ToString("0.00#"));
			sb.Append("%");

			_txtDetailStatusValue.Text = sb.ToString();

			sb.Length = 0;

			// The VIP level is zero-padded to two digits, e.g. 5 shows as 05.
			_txtVip.Text = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel.ToString("00");
		}
	}

	/// <summary>
	/// Fills each slot from the equipped items, using the same part offset as SetSelectSlot. Slots
	/// with no equipped item are not touched here.
	/// </summary>
	public void SetCharacterEquip()
	{
        Dictionary<EquipmentParts, EquipmentItem> equipItemList = ItemManager.Instance.GetCharacterEquipItems(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        using (Dictionary<EquipmentParts, EquipmentItem>.Enumerator itr = equipItemList.GetEnumerator())
        {
            while (itr.MoveNext())
            {
                int idx;
                EquipmentParts key = itr.Current.Value._ItemTableInfo.EquipParts;
                idx = (int)key - 120000001;
                _uiEquip[idx].SetData(itr.Current.Value);  
            }
        }
    }

    /// <summary>
    /// The two codes fill HpPotion and MpPotion in that order. A potion the hero does not own is
    /// shown from its code with a count of 0.
    /// </summary>
    public void SetCharacterPotion()
    {
        ItemBase item;
        int[] potionCodes = new int[] { 100210008, 100210009 };
        for (int i = 0; i < potionCodes.Length; i++)
        {
            item = ItemManager.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, potionCodes[i]);
            if (item != null)
            {
                _uiEquip[(int)CharacterEquip.HpPotion + i].SetData(item);
            }
            else
            {
                _uiEquip[(int)CharacterEquip.HpPotion + i].SetData(potionCodes[i], 0);
            }
        }
    }

	#endregion

	/// <summary>
	/// While active, it redraws every section, the storage panel when shown, the preview model, the
	/// upgrade popup and the bag. While inactive, it only marks the redraw as pending.
	/// </summary>
	public override void Refresh()
	{
		if (this.gameObject.activeInHierarchy)
		{
			SetHs();
			SetCharacterEquip();
            SetCharacterPotion();
            SetCharacterStatus();
			SetLevelNameTxt();

            switch (_curState)
            {
                case LeftState.ShowStorage:
                    _uiStorage.Refresh();
                    break;
            }

            SetCharacterPotion();
            StartCoroutine(SetPreviewModel());
            
			if (_uiUpgradePopup != null)
			{
                _uiUpgradePopup.Refresh();
			}
            
			if (_uiBag != null)
			{
				_uiBag.Refresh();
			}		
		}
		else
		{
			_isRefresh = true;
		}
	}
	
	/// <summary>
	/// A pending Refresh runs on re-enable. Otherwise only the preview meshes removed in OnDisable
	/// are rebuilt.
	/// </summary>
	void OnEnable()
	{
		if (_isRefresh)
		{
			Refresh();
		}
		
		else if (_heroActorUIModel != null && _heroActorUIModel._PartsController != null)
		{
			_heroActorUIModel._PartsController.SetMeshObject();
		}
	}
	
	/// <summary>
	/// Preview meshes are destroyed while the window is hidden and rebuilt by OnEnable.
	/// </summary>
	void OnDisable()
	{
		if (_heroActorUIModel != null && _heroActorUIModel._PartsController != null)
		{
			_heroActorUIModel._PartsController.DestroyMeshObject();
		}
	}
	
	/// <summary>
	/// Reuses an existing upgrade popup by reactivating it and setting it up for the new target.
	/// CloseUpgradePopup clears the reference, so the next call after a close creates a fresh one.
	/// </summary>
	public void SetUpgradePopup(EquipmentItem target)
	{
        if (_uiUpgradePopup == null)
        {
            _uiUpgradePopup = UIBtnUpgradePopup.Create(transform, target);
        }
        else
        {
			_uiUpgradePopup.gameObject.SetActive(true);
			_uiUpgradePopup.Setup(transform, target);
        }
	}

	/// <summary>
	/// Static entry point: refreshes the bag only when this window is currently registered, and
	/// does nothing otherwise. CallSavePlayerInfo works the same way.
	/// </summary>
	public static void CallBagRefresh()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			UICharacterState uiBase = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UICharacterState;
			if (uiBase != null)
			{
				uiBase.BagRefresh();
			}
		}
	}

	public void BagRefresh()
	{
		_uiBag.Refresh();
	}

	/// <summary>
	/// Expects an existing popup. Clearing the reference makes SetUpgradePopup create a new one
	/// next time.
	/// </summary>
	public void CloseUpgradePopup()
	{
		_uiUpgradePopup.DestroyContainer();
		_uiUpgradePopup = null;
	}

    #endregion

    #region change equip

    /// <summary>
    /// Created once at local position (-10, 250, -10), the resting point that the tweens in
    /// AddSequence return it to.
    /// </summary>
    public void CreateEquipChange()
    {
        if (_imgEquipChange == null)
        {
            _imgEquipChange = UIContainerRoot.CreateChild<UIImgEquipChange>(_imgAvatarBg.transform,
                567903,
                "UIImgEquipChange", new Vector3(-10, 250, -10));

        }
    }



    public static void CallSavePlayerInfo()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UICharacterState uiBase = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UICharacterState;
            if (uiBase != null)
            {
                uiBase.SavePlayerInfo();
            }
        }
    }

    /// <summary>
    /// Call this before equipment changes. Attack speed is stored times 100. Move speed is measured
    /// against the class value from the data table: a run speed of 0.55 against a table value of 50
    /// gives 100 + (55 - 50) * 10 = 150. Without a class code it stays 100.
    /// </summary>
    public void SavePlayerInfo()
    {
        Player pc = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
        _prevMaxAtk = pc._MaxNormalAtk;
        _prevDef = pc._NormalDef;
        _prevAddConstAtk = pc._TrueDamage;
        _prevDefConstAtk = pc._DamageReduction;
        _prevSkillAtk = pc._SkillAttackAddPercent;
        _prevCriPer = pc._CriProbability;
        _prevCriDmg = pc._CriAtkAddRatio;
        _prevAtkSpd = pc._AtkSpeed * 100.0f;
        _prevMovSpd = 100f;

		//현재 무브스피드 비교치를 구하기 위해 필요함
		int classId = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
		if (classId > 0)
		{
			float data = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(classId, "move_spd");
			_prevMovSpd = 100f + ((pc._RunSpeed * 100f - data) * 10f);
		}
        _isEquipChange = true;
    }

    /// <summary>
    /// Does nothing unless SavePlayerInfo ran since the last call. It stops tweens running on the
    /// popup, hides the popup, queues one popup for each changed stat in label order, plays them,
    /// then clears the flag.
    /// </summary>
    public void ShowPlayerInfo()
    {
        if( _isEquipChange )
        {
            if (_imgEquipChange != null)
            {
                HOTween.Kill(_imgEquipChange);
            }

            if (_imgEquipChange == null)
            {
                CreateEquipChange();
            }

            _imgEquipChange.gameObject.SetActive(false);

            Player pc = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
            Sequence s = new Sequence();

            float maxAtk = pc._MaxNormalAtk;
            AddSequence(s, 920248207, _prevMaxAtk, maxAtk);

            float def = pc._NormalDef;
            AddSequence(s, 920248208, _prevDef, def);

            float addConstAtk = pc._TrueDamage;
            AddSequence(s, 920248209, _prevAddConstAtk, addConstAtk);

            float defConstAtk = pc._DamageReduction;
            AddSequence(s, 920248210, _prevDefConstAtk, defConstAtk);

            float skillAtk = pc._SkillAttackAddPercent;
            AddSequence(s, 920248211, _prevSkillAtk, skillAtk);

            float criPer = pc._CriProbability;
            AddSequence(s, 920248212, _prevCriPer, criPer);

            float criDmg = pc._CriAtkAddRatio;
            AddSequence(s, 920248213, _prevCriDmg, criDmg);

            float atkSpd = pc._AtkSpeed * 100.0f;
            AddSequence(s, 920248214, _prevAtkSpd, atkSpd);

            // Must match the computation in SavePlayerInfo so that an unchanged move speed is
            // skipped.
            float movSpd = 100f;
			//현재 무브스피드 비교치를 구하기 위해 필요함
			int classId = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
			if (classId > 0)
			{
				float data = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(classId, "move_spd");
				movSpd = 100f + ((pc._RunSpeed * 100f - data) * 10f);
			}
			AddSequence(s, 920248215, _prevMovSpd, movSpd);



            s.Play();

            _isEquipChange = false;
        }
    }

    /// <summary>
    /// Adds nothing when the two values are exactly equal. Otherwise it appends a tween that waits
    /// 1 second, shows the popup with the stat's label and old and new values, moves it to y 320
    /// over 0.5 seconds, then hides it. A zero-length tween follows that snaps the popup back to y
    /// 250 for the next stat. Three changed stats give the sequence six tweens.
    /// </summary>
    void AddSequence(Sequence target, int mentCode, float prev, float cur)
    {
        if (prev != cur)
        {
            var tw = HOTween.To(_imgEquipChange.transform, 0.5f, new TweenParms()
                .Prop("localPosition", new Vector3(-10, 320, -10)) // 위치이동
                .OnStart(() =>
                {
                    _imgEquipChange.Setup(mentCode, prev, cur);
                    _imgEquipChange.gameObject.SetActive(true);
                })
                .OnComplete(() =>
                {
                    _imgEquipChange.gameObject.SetActive(false);
                })
                .Delay(1.0f)
            );

            target.Append(tw);
            _hotweenList.Add(tw);

            tw = HOTween.To(_imgEquipChange.transform, 0.0f, new TweenParms()
                .Prop("localPosition", new Vector3(-10, 250, -10)) // 위치이동
            );

            target.Append(tw);
            _hotweenList.Add(tw);
        }
    }

    #endregion
}
