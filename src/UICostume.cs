/*
 * Runs the costume screen: a list of costume sets on one tab, weapon, head and body collection
 * lists on another, three quick slots with visibility toggles, and a 3D hero preview drawn by its
 * own camera over the UI. Create or PopupCostume opens it, and Setup or ReSetup then fills the
 * lists through SwitchTab. Slot clicks call ShowPopupAssortMentSlot or ShowPopupClothesSlot, which
 * record per-part preview codes in _previewEquipCostumeList and call RefreshCostumeProcess. That
 * keeps the return button, the preview marks, the CostumeItemManager attachments and the model
 * mesh in step. Closing restores the original equips and destroys the preview model.
 */
using Constants;
using OBTARIX;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using UnityEngine;

public partial class UICostume : UIContainerBase
{
	/// <summary>
	/// Title bar. Setup and ReSetup create it when a title is wanted and destroy it when not, and
	/// CloseProccess closes it.
	/// </summary>
	private UICommonBase _uiTitle;
	protected Transform _middleCenterContainer;//미들 센터 컨테이너
	protected Transform _leftCenterContainer;//레프트 센터 컨테이너
	protected Transform _rightCenterContainer;//라이트 센터 컨테이너
	protected Transform _tabCostumeContainer;//탭 원소 컨테이너
	protected Transform _tabClothesContainer;//탭 도감 컨테이너
	protected Transform _tabCoreContainer;//탭 뺏지 컨테이너
	/// <summary>
	/// Widget references for the set list tab. SetChild fills them, and SwitchTab, ClearList and
	/// the popup handlers read them.
	/// </summary>
	private TabListCostume _costumeAssortmentList;
	/// <summary>
	/// Widget references for the clothes tab: one scroll list each for weapon, head and body, plus
	/// the class icon.
	/// </summary>
	private TabListClothes _costumeCollectionList;
	protected UIButton _alphaBack;//캐릭터 백그라운드 버튼
	protected BTButton _imgBg;//백그라운드 이미지
	protected Transform _weaponSlotContainer;//무기 슬롯 컨테이너
	protected UIButton _btnWeaponCostumeVisible;//무기 코스튬 토글 버튼
	protected PackedSprite _imgWeaponCostumeToggle;//무기 코스튬 토글 러그
	/// <summary>
	/// Icon in the weapon quick slot, created by SetChild. SetToggleWeponSlot fills it, and
	/// ClearWeponSlot and SetQuickVisibleSlotClear empty it.
	/// </summary>
	private UIItem _uiItemWeapon;
	protected PackedSprite _imgWeaponPreviewMark;//프리뷰 마크
	protected Transform _headSlotContainer;//머리 슬롯 컨테이너
	protected UIButton _btnHeadCostumeVisible;//머리 코스튬 토글 버튼
	protected PackedSprite _imgHeadCostumeToggle;//머리 코스튬 토글 러그
	private UIItem _uiItemHead;
	protected PackedSprite _imgHeadPreviewMark;//프리뷰 마크
	protected Transform _bodySlotContainer;//갑옷 슬롯 컨테이너
	protected UIButton _btnBodyCostumeVisible;//갑옷 코스튬 토글 버튼
	protected PackedSprite _imgBodyCostumeToggle;//갑옷 코스튬 토글 러그
	private UIItem _uiItemBody;
	protected PackedSprite _imgBodyPreviewMark;//프리뷰 마크
	/// <summary>
	/// Per-part visibility flags for the three quick slots. RefreshQuickSlot,
	/// RefreshInstancePreviewModel and SetQuickVisibleSlotClear write them, and SetupToggleState
	/// copies them onto the toggle images.
	/// </summary>
	protected EquiptCostumeSlotToggle _equiptCostumeToggleState;
	protected PackedSprite _imgHsBg;//하드캡 백그라운드 이미지
	protected SpriteText _txtHs;//하드캡 텍스트
	protected UIButton _btnCostumeReturn;//원소 변경 초기화 버튼
	protected PackedSprite _imgStageGroundBg;//캐릭터 백그라운드
	protected SpriteText _txtDiscription;//치장 교체 가능!
	protected UIButton _btnSubscrptionCancle;//정기 구독을 취소하시려면 GPPlay 스토어에 있는 계정설정으로 들어가세요.
	protected SpriteText _txtSubDiscription;//정기 구독을 취소하시려면 GooglePlay 스토어에 있는 계정설정으로 들어가세요.
	protected SpriteText _txtSubDiscriptionEx;//iOS경우~
	//원소
	private CostumeCharacterViewContainer _CostumeCharacterViewContainer;
	/// <summary>
	/// One entry per CostumeTabType below End, indexed by the tab's integer value, so Costume is 0,
	/// Clothes 1 and Core 2.
	/// </summary>
	private CostumeTab[] _uiTab;//3개
	private System.Action _buyAction;//구매 액션
	private System.Action _equipAction;//장착 액션
	/// <summary>
	/// Called once from CloseProccess when it is not null. SetCloseCallback replaces any earlier
	/// callback.
	/// </summary>
	private System.Action _closeAction;
	/// <summary>
	/// References into the set details popup, filled by InitCostumeAssortmentInfoPopup and written
	/// each time ShowPopupAssortMentSlot runs.
	/// </summary>
	public CostumeAssortMentSlotInfo _popupPartsInfo;
	/// <summary>
	/// References into the clothes details popup, filled by InitCostumeClothesInfoPopup and written
	/// by ShowPopupClothesSlot.
	/// </summary>
	public CostumeCollectionSlotInfo _popupClothInfo;

	/// <summary>
	/// Root object that holds the preview camera and the hero object as children. CloseProccess
	/// destroys it, which takes both children with it.
	/// </summary>
	protected GameObject _heroModel;
	/// <summary>
	/// Stays null until CreateCharacterModel runs, which takes several frames. RefreshPreviewModel
	/// and SetPreviewModel check for null before using it.
	/// </summary>
	protected HeroActorPreviewModel _heroActorUIModel;
	protected Camera _heroCamera;
	protected Camera _uiCamera;//ui 전용 카메라.
	/// <summary>
	/// SwitchTab resets this to false. RefreshQuickVisibleSlot resets it only when it is true.
	/// </summary>
	protected bool _isRequestEquiped = false;
	/// <summary>
	/// ShowPopupClothesSlot stores the code, sequence and part of the item shown in the clothes
	/// popup. OnClickEquip and OnClickDisarmaMent send them to the server. A code of 0 means no
	/// item was chosen.
	/// </summary>
	protected Constants.ProtectedInt _requestCostumeCode = new Constants.ProtectedInt();//장착요청한 원소코드
	protected Constants.ProtectedInt _requestCostumeSeq = new Constants.ProtectedInt();//장착요청한 원소시퀀스
	protected Constants.EquipmentParts _requestCostumeEquipedType = EquipmentParts.Weapon;//장착요청한 원소의 타입
	/// <summary>
	/// Set only when the set popup opens in the Buy state, and zeroed by every SwitchTab. After a
	/// tab switch, OnClickBuy therefore matches no set until a popup is opened again.
	/// </summary>
	protected Constants.ProtectedInt _requestBuyCostumeSet = new Constants.ProtectedInt();//구매요청한 원소 세트
	/// <summary>
	/// True while the set popup is open. Background taps, the three popup buttons and a switch to
	/// the clothes tab set it back to false.
	/// </summary>
	protected bool _isShowAssortMentPopup = false;//특가상품 팝업창 검사

	/// <summary>
	/// Per-part preview item codes, indexed by CostumeParts, so Weapon is 0, Head 1 and Body 2. A
	/// value of 0 means that part shows no preview. Any other value is compared against the
	/// original equip to drive the marks and the return button.
	/// </summary>
	protected Constants.ProtectedInt[] _previewEquipCostumeList;

	/// <summary>
	/// The tab currently shown. SwitchTab writes it only after clearing the old tab's lists, so
	/// inside SwitchTab it still names the tab being left.
	/// </summary>
	public UICostume.CostumeTabType _curTabType
	{
		get;
		protected set;
	}

	/// <summary>
	/// Name of the single container instance. Create and PopupCostume both use it to find an open
	/// screen before making a new one.
	/// </summary>
	public static string GetDefaultName()
	{
		return "UICostume";
	}

	public static UICostume.CostumeTabType GetDefaultTapType()
	{
		return UICostume.CostumeTabType.Costume;
	}

	/// <summary>
	/// When the screen already exists it is only switched to the default tab, without being
	/// reactivated or getting a title. Otherwise a new one is created on that tab.
	/// </summary>
	public static void PopupCostume()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICostume.GetDefaultName()))
		{
			UIContainerBase uIContainerBase = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICostume.GetDefaultName());
			UICostume uICostume = uIContainerBase as UICostume;
			uICostume.SwitchTab(UICostume.GetDefaultTapType(), false);
		}
		else
		{
			UICostume.Create(UICostume.GetDefaultTapType(), null);
		}
	}

	/// <summary>
	/// An existing container is reused through ReSetup, which reactivates it. A new container gets
	/// the full Setup instead, so only a first open runs the quick slot and text setup.
	/// </summary>
	public static UICostume Create(UICostume.CostumeTabType tabType, System.Action buyAction = null)
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICostume.GetDefaultName()))

		{

			UIContainerBase uIContainerBase2 = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICostume.GetDefaultName());

			UICostume uICostume2 = uIContainerBase2 as UICostume;

			uICostume2.ReSetup(tabType, true);

			return uICostume2;

		}

		UICostume uICostume = UIContainerBase.Create<UICostume>(UICostume.GetDefaultName(), 351206, false, null);
		uICostume.Setup(tabType, true);
		return uICostume;
	}

	/// <summary>
	/// Resets the request state, empties the lists of the tab being left, fills the new tab's
	/// lists, then marks the new tab as selected. For example, going from Costume to Clothes clears
	/// the set scroll list, inserts weapon, head and body slots, then plays the Clothes tab's
	/// selected frame.
	/// </summary>
	public void SwitchTab(UICostume.CostumeTabType tabType, bool isRefresh = false)
	{
		if (isRefresh)
		{
			switch (tabType)
			{
				case UICostume.CostumeTabType.Costume:
					break;
				case UICostume.CostumeTabType.Clothes:
					break;
				case UICostume.CostumeTabType.Core:
					break;
			}
		}
		_isRequestEquiped = false;
		_requestBuyCostumeSet._Value = 0;
		// Uses the old _curTabType. When Refresh or BuyCallBack call this with the same tab,
		// ResetScroll has already cleared it, so the lists are rebuilt rather than appended to.
		this.ClearList(this._curTabType);
		this.SetTabEnable(this._curTabType);
		switch (tabType)
		{
			case UICostume.CostumeTabType.Costume:
				// The set tab goes through the delegate overload, which gathers every set code
				// first. The clothes tab reads the part lists directly.
				this.InsertSlot(tabType, new Action<List<int>>(this.InsertCostumeAssortMentSlot));
				break;
			case UICostume.CostumeTabType.Clothes:
				this.InsertSlot(tabType);
				break;
			case UICostume.CostumeTabType.Core:
				break;
		}
		// Assigned only after the slots are inserted, so SetTabSelect and every later ClearList
		// use the new tab.
		this._curTabType = tabType;
		this.SetTabSelect(this._curTabType);
	}

	/// <summary>
	/// Full first-time setup: title, anchor, tab lists, quick slots, fixed texts and hidden preview
	/// marks, then Open. SwitchTab must run before InitQuickSlot because it resets the request
	/// state that the slots use.
	/// </summary>
	public void Setup(UICostume.CostumeTabType tabType, bool isSetTitle = true)
	{
		if (isSetTitle)
		{
			if (this._uiTitle == null)
			{
				this._uiTitle = UICommonBase.Create(UIConstants.TitleUI.UICostume, UIConstants.Property.None, UIConstants.Property.None, UIConstants.Property.None, UIConstants.Property.None, null);
				this._uiTitle.SetLayer("UICONCOM2");
			}
		}
		else if (this._uiTitle != null)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this._uiTitle.gameObject, 0f);
			this._uiTitle = null;
		}
		UIContainerBase.SetAnchorPosition(this._middleCenterContainer, UIConstants.Anchor.Middle_Center);
		this.SwitchTab(tabType, false);
		// Fills the three quick slots from the originally equipped costumes without clearing empty
		// parts.
		this.InitQuickSlot();
		this._txtSubDiscription.Text = LocalizationUtil.GetMent(920281102);
		this._txtSubDiscriptionEx.Text = LocalizationUtil.GetMent(920281107);
		this._txtDiscription.Text = LocalizationUtil.GetMent(920281004);
		// All three marks start hidden. RefreshPreviewMark later shows a mark only where a preview
		// differs from the original equip.
		this.SetToggleWeponSlotPreviewMark(false);
		this.SetToggleHeadSlotPreviewMark(false);
		this.SetToggleBodySlotPreviewMark(false);
		this.Open();
	}
	public void SetCloseCallback(System.Action callback)
	{
		this._closeAction = callback;

	}
	/// <summary>
	/// Used when the container already exists. It reactivates the object and rebuilds the title and
	/// tab, but leaves the quick slots, texts and open state as they were.
	/// </summary>
	public void ReSetup(UICostume.CostumeTabType tabType, bool isSetTitle = true)
	{
		base.gameObject.SetActive(true);
		if (isSetTitle)
		{
			if (this._uiTitle == null)
			{
				this._uiTitle = UICommonBase.Create(UIConstants.TitleUI.UICostume, UIConstants.Property.None, UIConstants.Property.None, UIConstants.Property.None, UIConstants.Property.None, null);
			}
		}
		else if (this._uiTitle != null)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this._uiTitle.gameObject, 0f);
			this._uiTitle = null;
		}
		this.SwitchTab(tabType, false);
	}

	/// <summary>
	/// Enables the button of the given tab. SwitchTab passes the tab being left, so that button
	/// stays usable after leaving it.
	/// </summary>
	private void SetTabEnable(UICostume.CostumeTabType tabType)
	{
		this._uiTab[(int)tabType]._btnTab.controlIsEnabled = true;
	}

	/// <summary>
	/// Every tab image is first set to frame "0", so only the chosen tab ends up on frame "1".
	/// </summary>
	private void SetTabSelect(UICostume.CostumeTabType tabType)
	{
		this.AllTabEnable();
		
		this._uiTab[(int)tabType]._imgTab.PlayAnim("1");
		this._uiTab[(int)tabType]._btnTab.controlIsEnabled = true;
		this.SetTabContainerSelect(tabType);
	}

	/// <summary>
	/// On Costume, the set list is shown and the clothes list and its popup are hidden. On Clothes,
	/// the reverse happens, the set popup is closed and the class icon is chosen. Core changes
	/// nothing.
	/// </summary>
	private void SetTabContainerSelect(UICostume.CostumeTabType tabType)
	{
		UICostume.CostumeTabType costumeTabType = tabType;
		if (costumeTabType != UICostume.CostumeTabType.Costume)
		{
			if (costumeTabType == UICostume.CostumeTabType.Clothes)
			{
				this._costumeAssortmentList._tabCostume.gameObject.SetActive(false);
				this._popupPartsInfo._transform.gameObject.SetActive(false);
				this._isShowAssortMentPopup = false;
				this._costumeCollectionList._tabClothesContainer.gameObject.SetActive(true);
				// The four class codes map in order to icon frames "0" to "3". Any other class
				// code leaves the frame as it was.
				if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode == 300000001)
				{
					this._costumeCollectionList._iconCharacterClassType.PlayAnim("0");
				}
				else if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode == 300000002)
				{
					this._costumeCollectionList._iconCharacterClassType.PlayAnim("1");
				}
				else if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode == 300000003)
				{
					this._costumeCollectionList._iconCharacterClassType.PlayAnim("2");
				}
				else if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode == 300000004)
				{
					this._costumeCollectionList._iconCharacterClassType.PlayAnim("3");
				}
			}
		}
		else
		{
			this._costumeAssortmentList._tabCostume.gameObject.SetActive(true);
			this._costumeCollectionList._tabClothesContainer.gameObject.SetActive(false);
			this._popupClothInfo._transform.gameObject.SetActive(false);
		}
	}

	private void SetTabDisable(UICostume.CostumeTabType tabType)
	{
		UICostume.CostumeTabType costumeTabType = tabType;
		if (costumeTabType != UICostume.CostumeTabType.Costume)
		{
			if (costumeTabType != UICostume.CostumeTabType.Clothes)
			{
				if (costumeTabType == UICostume.CostumeTabType.Core)
				{
				}
			}
		}
	}

	/// <summary>
	/// Tabs whose image was not found are skipped, so a missing image does not stop the others
	/// being reset.
	/// </summary>
	private void AllTabEnable()
	{
		for (int i = 0; i < this._uiTab.Length; i++)
		{
			if (!(this._uiTab[i]._imgTab == null))
			{
				this._uiTab[i]._imgTab.PlayAnim("0");
			}
		}
	}

	/// <summary>
	/// Rebuilds the current tab, then reloads each quick slot that has no preview code from the
	/// original equip. A slot with a preview code keeps its preview icon. RefreshCostumeProcess
	/// then syncs the model, and the HS text is recomputed.
	/// </summary>
	public override void Refresh()
	{
		this.ResetScroll();
		this.SwitchTab(this._curTabType, true);
		// Returns true only when this part has a nonzero preview code. The clear and reload below
		// therefore run just for parts without a preview.
		if (!RefreshInstancePreviewModel(EquipmentParts.Weapon))
		{
			SetQuickVisibleSlotClear(EquipmentParts.Weapon);
			RefreshQuickSlot(EquipmentParts.Weapon);
		}
		if (!RefreshInstancePreviewModel(EquipmentParts.Helmet))
		{
			SetQuickVisibleSlotClear(EquipmentParts.Helmet);
			RefreshQuickSlot(EquipmentParts.Helmet);
		}
		if (!RefreshInstancePreviewModel(EquipmentParts.Armor))
		{
			SetQuickVisibleSlotClear(EquipmentParts.Armor);
			RefreshQuickSlot(EquipmentParts.Armor);
		}
		this.RefreshCostumeProcess();
		int num = 0;
		// The value is taken from the hero's actor root and shown with group separators for the
		// current culture, for example 1234567 as "1,234,567" under an English culture.
		num = GameUtil.PlayerHS(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);
		this.SetHS(num.ToString("N0"));
	}

	/// <summary>
	/// Same rebuild as the start of Refresh, without touching the quick slots or model. The
	/// isSuccess argument does not change what happens.
	/// </summary>
	public void BuyCallBack(bool isSuccess = true)
	{
		this.ResetScroll();
		this.SwitchTab(this._curTabType, true);
	}

	protected override void SetActivatedInputBack()
	{
		this._IsActivatedInputBack = true;
	}

	/// <summary>
	/// The back input closes the screen, and with it the preview model, through CloseProccess.
	/// </summary>
	public override void OnInputBack()
	{

		Close();
	}

	protected override void _Awake()
	{
		this.BackStepUI();
	}

	/// <summary>
	/// Finds every child widget by name under the container, hooks the input handlers, creates the
	/// quick slot icons and popup references, then sets up the initial preview state. The lookups
	/// must come before the refresh calls at the end, because those write into the buttons, marks
	/// and toggle images found here.
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();
		this._middleCenterContainer = UIContainerRoot.FindChildComponent<Transform>(base.transform, "_middleContainer");
		this._leftCenterContainer = UIContainerRoot.FindChildComponent<Transform>(this._middleCenterContainer.transform, "_leftCenterContainer");
		this._rightCenterContainer = UIContainerRoot.FindChildComponent<Transform>(this._middleCenterContainer.transform, "_rightCenterContainer");
		this._uiTab = new UICostume.CostumeTab[3];
		StringBuilder stringBuilder = new StringBuilder();
		// Child names are built from the enum name. For i = 0 this gives "_imgTabCostume" and
		// "_btnTabCostume", the same names OnClickTabBg matches. Setting Length to 0 empties the
		// builder between names.
		for (int i = 0; i < this._uiTab.Length; i++)
		{
			this._uiTab[i] = default(UICostume.CostumeTab);
			stringBuilder.Append("_imgTab");
			stringBuilder.Append((UICostume.CostumeTabType)i);
			this._uiTab[i]._imgTab = UIContainerRoot.FindChildComponent<PackedSprite>(this._rightCenterContainer, stringBuilder.ToString());
			stringBuilder.Length = 0;
			stringBuilder.Append("_btnTab");
			stringBuilder.Append((UICostume.CostumeTabType)i);
			this._uiTab[i]._btnTab = UIContainerRoot.AddInputDelegate<UIButton>(this._uiTab[i]._imgTab.transform, stringBuilder.ToString(), new EZInputDelegate(this.OnClickTabBg));
			this._uiTab[i]._txtTab = UIContainerRoot.FindChildComponent<SpriteText>(this._uiTab[i]._imgTab.transform, "_txtTab");
			stringBuilder.Length = 0;
		}
		this._uiTab[0]._txtTab.Text = LocalizationUtil.GetMent(920281101);
		this._uiTab[1]._txtTab.Text = LocalizationUtil.GetMent(920281301);
		this._uiTab[2]._txtTab.Text = LocalizationUtil.GetMent(920281501);//준비중
		// The third tab starts on frame "2". SetTabSelect later resets every tab image to "0" and
		// the selected one to "1".
		this._uiTab[2]._imgTab.PlayAnim("2");
		//1
		this._costumeAssortmentList._tabCostume = UIContainerRoot.FindChildComponent<Transform>(this._rightCenterContainer.transform, "_tabCostumeContainer");
		this._costumeAssortmentList._imgBg = UIContainerRoot.FindChildComponent<BTButton>(this._costumeAssortmentList._tabCostume.transform, "_imgBg");
		this._costumeAssortmentList._imgFrame = UIContainerRoot.FindChildComponent<BTButton>(this._costumeAssortmentList._imgBg.transform, "_imgFrame");
		this._costumeAssortmentList._scrollList = UIContainerRoot.FindChildComponent<UIScrollList>(this._costumeAssortmentList._imgFrame.transform, "_srcList");
		// The transparent area behind the hero takes the drag input that OnClickRotation turns
		// into model rotation.
		this._alphaBack = UIContainerRoot.AddInputDelegate<UIButton>(this._leftCenterContainer.transform, "_alphaBack", new EZInputDelegate(this.OnClickRotation));
		this._btnSubscrptionCancle = UIContainerRoot.AddInputDelegate<UIButton>(this._costumeAssortmentList._imgBg.transform, "_btnSubscriptionCancle", new EZInputDelegate(this.OnClickSubscriptionCancle));
		_txtSubDiscription = UIContainerRoot.FindChildComponent<SpriteText>(_btnSubscrptionCancle.transform, "_txtDiscription");
		_txtSubDiscriptionEx = UIContainerRoot.FindChildComponent<SpriteText>(_btnSubscrptionCancle.transform, "_txtDiscriptionEx");
		this._uiCamera = transform.FindChild("_uiCamera").GetComponent<Camera>();
		// An orthographic size of half of _ScreenHeight makes the camera's vertical view span
		// exactly _ScreenHeight world units.
		this._uiCamera.orthographicSize = SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight * 0.5f;
		this._uiCamera.farClipPlane = 11000f;
		this._imgBg = UIContainerRoot.FindChildComponent<BTButton>(this._alphaBack.transform, "_imgBg");
		this._weaponSlotContainer = UIContainerRoot.FindChildComponent<Transform>(this._imgBg.transform, "_weaponSlotContainer");
		this._btnWeaponCostumeVisible = UIContainerRoot.AddInputDelegate<UIButton>(this._weaponSlotContainer.transform, "_btnVisible", new EZInputDelegate(this.OnClickWeaponToggle));
		// Each quick slot gets a UIItem at scale 1 under its "_imgBg" sprite. The popups use 0.7
		// for their part icons.
		PackedSprite uiItemParent = UIContainerRoot.FindChildComponent<PackedSprite>(this._weaponSlotContainer.transform, "_imgBg");
		_uiItemWeapon = UIItem.Create(uiItemParent.transform, Vector2.zero, 1f);
		this._imgWeaponPreviewMark = UIContainerRoot.FindChildComponent<PackedSprite>(this._weaponSlotContainer.transform, "_imgPreviewMark");
		this._imgWeaponCostumeToggle = UIContainerRoot.FindChildComponent<PackedSprite>(this._btnWeaponCostumeVisible.transform, "_imgToggle");
		this._headSlotContainer = UIContainerRoot.FindChildComponent<Transform>(this._imgBg.transform, "_headSlotContainer");
		this._btnHeadCostumeVisible = UIContainerRoot.AddInputDelegate<UIButton>(this._headSlotContainer.transform, "_btnVisible", new EZInputDelegate(this.OnClickHeadToggle));
		uiItemParent = UIContainerRoot.FindChildComponent<PackedSprite>(this._headSlotContainer.transform, "_imgBg");
		_uiItemHead = UIItem.Create(uiItemParent.transform, Vector2.zero, 1f);
		this._imgHeadPreviewMark = UIContainerRoot.FindChildComponent<PackedSprite>(this._headSlotContainer.transform, "_imgPreviewMark");
		this._imgHeadCostumeToggle = UIContainerRoot.FindChildComponent<PackedSprite>(this._btnHeadCostumeVisible.transform, "_imgToggle");
		this._bodySlotContainer = UIContainerRoot.FindChildComponent<Transform>(this._imgBg.transform, "_bodySlotContainer");
		this._btnBodyCostumeVisible = UIContainerRoot.AddInputDelegate<UIButton>(this._bodySlotContainer.transform, "_btnVisible", new EZInputDelegate(this.OnClickBodyToggle));
		uiItemParent = UIContainerRoot.FindChildComponent<PackedSprite>(this._bodySlotContainer.transform, "_imgBg");
		_uiItemBody = UIItem.Create(uiItemParent.transform, Vector2.zero, 1f);
		this._imgBodyPreviewMark = UIContainerRoot.FindChildComponent<PackedSprite>(this._bodySlotContainer.transform, "_imgPreviewMark");
		this._imgBodyCostumeToggle = UIContainerRoot.FindChildComponent<PackedSprite>(this._btnBodyCostumeVisible.transform, "_imgToggle");
		this._imgHsBg = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgBg.transform, "_imgHsBg");
		this._txtHs = UIContainerRoot.FindChildComponent<SpriteText>(this._imgHsBg.transform, "_txtHs");
		this._btnCostumeReturn = UIContainerRoot.AddInputDelegate<UIButton>(this._imgBg.transform, "_btnReturnSlot", new EZInputDelegate(this.OnClickCostumeReturn));
		this._imgStageGroundBg = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgBg.transform, "_imgStageGroundBg");
		this._txtDiscription = UIContainerRoot.FindChildComponent<SpriteText>(this._imgBg.transform, "_txtDiscription");
		//2
		this._costumeCollectionList._tabClothesContainer = UIContainerRoot.FindChildComponent<Transform>(this._rightCenterContainer.transform, "_tabClothesContainer");
		this._costumeCollectionList._btnListContainer = UIContainerRoot.FindChildComponent<BTButton>(this._costumeCollectionList._tabClothesContainer.transform, "_imgBg");
		this._costumeCollectionList._btnWeapon = UIContainerRoot.FindChildComponent<BTButton>(this._costumeCollectionList._btnListContainer.transform, "_imgWeaponFrame");
		this._costumeCollectionList._btnHead = UIContainerRoot.FindChildComponent<BTButton>(this._costumeCollectionList._btnListContainer.transform, "_imgHeadFrame");
		this._costumeCollectionList._btnBody = UIContainerRoot.FindChildComponent<BTButton>(this._costumeCollectionList._btnListContainer.transform, "_imgBodyFrame");
		this._costumeCollectionList._iconCharacterClassType = UIContainerRoot.FindChildComponent<PackedSprite>(this._costumeCollectionList._btnWeapon.transform, "_iconWeapon");
		this._costumeCollectionList._scrollWeaponList = UIContainerRoot.FindChildComponent<UIScrollList>(this._costumeCollectionList._btnWeapon.transform, "_srcList");
		this._costumeCollectionList._scrollHeadList = UIContainerRoot.FindChildComponent<UIScrollList>(this._costumeCollectionList._btnHead.transform, "_srcList");
		this._costumeCollectionList._scrollBodyList = UIContainerRoot.FindChildComponent<UIScrollList>(this._costumeCollectionList._btnBody.transform, "_srcList");
		//3
		_previewEquipCostumeList = new Constants.ProtectedInt[(int)CostumeParts.End];
		_previewEquipCostumeList[(int)CostumeParts.Weapon]._Value = 0;
		_previewEquipCostumeList[(int)CostumeParts.Head]._Value = 0;
		_previewEquipCostumeList[(int)CostumeParts.Body]._Value = 0;
		// The toggle struct is still at its default here, with every flag false, so all three
		// toggle images start on frame "1".
		this.SetupToggleState();
		int num = 0;
		num = GameUtil.PlayerHS(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);
		this.SetHS(num.ToString("N0"));
		// Both popup setups need the tab containers found above. The three refresh calls after
		// them read _previewEquipCostumeList, which was just zeroed, so they start from "no
		// preview".
		InitCostumeAssortmentInfoPopup();
		InitCostumeClothesInfoPopup();
		RefreshEquipedReturn();
		RefreshPreviewMark();
		RefreshInstancePreviewModel();
		// The model is built by a coroutine over several frames, so _heroActorUIModel is still
		// null when SetChild returns.
		StartCoroutine(SetPreviewModel());
	}

	/// <summary>
	/// Only taps count. The tapped button's name picks the tab: Costume and Clothes switch, and
	/// Core does nothing. Tapping the tab already shown switches to it again, which rebuilds its
	/// lists.
	/// </summary>
	protected void OnClickTabBg(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction(ptr.targetObj.transform, null);
			PlayUISound(UIConstants.UISound.select_basic);
			string name = ptr.targetObj.name;
			if (name != null)
			{
				if (!(name == "_btnTabCostume"))
				{
					if (!(name == "_btnTabClothes"))
					{
						if (name == "_btnTabCore")
						{
						}
					}
					else
					{
						this.SwitchTab(UICostume.CostumeTabType.Clothes, false);
					}
				}
				else
				{
					this.SwitchTab(UICostume.CostumeTabType.Costume, false);
				}
			}
		}
	}

	protected override void OpenProccess()
	{
		base.OpenProccess();
		SingletonGameObjectBase<PurchaseManager>.Instance.QueryPurchaseFinished();
	}
	
	/// <summary>
	/// Runs in order: base close, title close, the close callback, then EquipRestore to undo the
	/// preview attachments. The container, the model component and the model root are destroyed
	/// after that.
	/// </summary>
	protected override void CloseProccess()
	{
		base.CloseProccess();
		if (_uiTitle != null)
		{
			_uiTitle.Close();
		}
		if (_closeAction != null)
			_closeAction();

		SingletonBase<CostumeItemManager>.Instance.EquipRestore();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
		// The model component is destroyed before the root it sits under is destroyed.
		this._heroActorUIModel.Destroy();
		SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_heroModel, 0f);
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
	}
	
	/// <summary>
	/// Only drags rotate the model. Each unit of horizontal drag lowers the yaw by 3 degrees, so a
	/// drag with inputDelta.x of 10 turns the model by -30 degrees about its vertical axis.
	/// </summary>
	protected void OnClickRotation(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			Vector3 vector = this._heroActorUIModel.transform.localEulerAngles;
			vector.y -= ptr.inputDelta.x * 3f;
			this._heroActorUIModel.transform.localRotation = Quaternion.Euler(vector);
		}
	}
	

	/// <summary>
	/// Builds the preview in three steps, creating the root, the camera and the hero each only if
	/// it is missing. Running it again therefore adds only what is still absent. The end-of-frame
	/// waits give each step a frame before the next one uses it.
	/// </summary>
	protected IEnumerator CreateCharacterModel()
	{
		if (null == this._heroModel)
		{
			this._heroModel = new GameObject("HeroActorPreviewModel");
		}
		if (null == this._heroCamera)
		{
			GameObject heroCamera = new GameObject("heroCamera");
			heroCamera.transform.parent = this._heroModel.transform;
			heroCamera.transform.localScale = new Vector3(1f, 1f, 1f);
			heroCamera.transform.localPosition = Vector3.zero;
			this._heroCamera = heroCamera.AddComponent<Camera>();
			// Clearing only depth lets the hero draw over the UI already on screen. The culling
			// mask limits this camera to the UI3D layer, and depth 2 orders it after cameras with
			// a lower depth.
			this._heroCamera.clearFlags = CameraClearFlags.Depth;
			this._heroCamera.cullingMask = 1 << LayerMask.NameToLayer("UI3D");
			this._heroCamera.depth = 2;
			this._heroCamera.fieldOfView = 10;//ui, 유닛에 비례해서 카메라에 잡히는 사이즈 고정.
			this._heroCamera.nearClipPlane = 0.01f;//줄이면 끝 부분 잘림.
			// The clip range is 0.01 to 0.5. The hero is placed at depth 0.45 below, which keeps
			// it inside that range.
			this._heroCamera.farClipPlane = 0.5f;
			yield return new WaitForEndOfFrame();
		}
		if (null == this._heroActorUIModel)
		{

			GameObject heroObject = new GameObject("heroObject");
			heroObject.transform.parent = this._heroModel.transform;
			// Scaling by the camera aspect keeps the model the same size relative to the frame as
			// the screen's shape changes.
			heroObject.transform.localScale = Vector3.one * this._heroCamera.aspect;

			this._heroActorUIModel = heroObject.AddComponent<HeroActorPreviewModel>();

			// A 180-degree yaw turns the model toward the camera, which sits at the root's origin
			// looking along the root's forward axis.
			_heroActorUIModel.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			_heroActorUIModel.Init(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode, SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel, false);

			//character position
			Transform characterSlot = _imgStageGroundBg.transform;
			// The stage sprite's position is projected to screen space by the UI camera. It is
			// then unprojected by the hero camera at depth 0.45, which puts the hero over the
			// stage sprite on screen.
			Vector3 screenPos = SingletonGameObjectBase<UIControlManager>.Instance._uiCamera.WorldToScreenPoint(characterSlot.position);
			screenPos.z = 0.45f;
			Vector3 worldPos = this._heroCamera.ScreenToWorldPoint(screenPos);
			// A small downward shift in hero camera world units.
			worldPos.y += -0.0023f;
			heroObject.transform.position = worldPos;

			// Gear, then costumes, then per-part visibility are set before Spawn, so the model
			// spawns already dressed.
			Dictionary<EquipmentParts, EquipmentItem> equipItemList = SingletonBase<ItemManager>.Instance.GetCharacterEquipItems(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
			this._heroActorUIModel.SetEquipItemList(equipItemList);
			this._heroActorUIModel._PartsController.SetCostumeList(SingletonBase<CostumeItemManager>.Instance.GetAllEquipItem());

			this._heroActorUIModel._PartsController.SetCostumeVisibleList(SingletonBase<CostumeItemManager>.Instance.GetEquipVisible());

			yield return new WaitForEndOfFrame();
			// Spawns on the UI3D layer, the only layer the hero camera renders.
			this._heroActorUIModel.Spawn("UI3D", null);
			yield return new WaitForEndOfFrame();
		}
		yield break;
	}
	/// <summary>
	/// Creates the model when it is missing, waiting only one frame while creation runs in its own
	/// coroutine. Otherwise it reloads the gear and rebuilds the meshes.
	/// </summary>
	public IEnumerator SetPreviewModel()
	{
		if (this._heroActorUIModel == null)
		{
			StartCoroutine(CreateCharacterModel());
			yield return new WaitForEndOfFrame();
		}
		else
		{
			Dictionary<EquipmentParts, EquipmentItem> equipItemList = SingletonBase<ItemManager>.Instance.GetCharacterEquipItems(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
			_heroActorUIModel.SetEquipItemList(equipItemList);

			yield return new WaitForEndOfFrame();
			this._heroActorUIModel._PartsController.SetMeshObject();
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Pushes the manager's current costumes and visibility to the model and rebuilds its meshes.
	/// It does nothing while the model has not been created yet.
	/// </summary>
	public void RefreshPreviewModel()
	{
		if(_heroActorUIModel != null)
		{
			this._heroActorUIModel._PartsController.SetCostumeList(SingletonBase<CostumeItemManager>.Instance.GetAllEquipItem());
			this._heroActorUIModel._PartsController.SetCostumeVisibleList(SingletonBase<CostumeItemManager>.Instance.GetEquipVisible());
			this._heroActorUIModel._PartsController.SetMeshObject();
		}
	}

	/// <summary>
	/// A null list inserts nothing. Each code gets its own slot root in the set scroll list, and
	/// the slot fills itself from the code.
	/// </summary>
	private void InsertCostumeAssortMentSlot(List<int> insertCodes)
	{
		if (insertCodes == null)
		{
			return;
		}
		for (int i = 0; i < insertCodes.Count; i++)
		{
			UICostumeSlotRoot uICostumeSlotRoot = UICostumeSlotRoot.Create(this._costumeAssortmentList._scrollList, UICostumeSlotRoot.SlotType.Costume);
			UICostumeAssortmentSlotBase uICostumeAssortmentSlotBase = uICostumeSlotRoot.GetEmptySlot() as UICostumeAssortmentSlotBase;
			this.InsertAssortMentSlot(uICostumeAssortmentSlotBase, insertCodes[i]);
		}
	}

	/// <summary>
	/// One clothes slot per weapon costume in the manager's list, in list order. The head and body
	/// methods below do the same with their own list and part type.
	/// </summary>
	private void InsertCostumeCollectWeaponSlot()
	{
		List<CostumeItemBase> weaponList = SingletonBase<CostumeItemManager>.Instance.WeaponList;
		for (int i = 0; i < weaponList.Count; i++)
		{
			UICostumeClothSlotRoot uICostumeSlotRoot = UICostumeClothSlotRoot.Create(this._costumeCollectionList._scrollWeaponList);
			UICostumeClothSlotBase emptySlot = uICostumeSlotRoot.GetEmptySlot();
			this.InsertCollectionSlot(emptySlot, weaponList[i]._ItemCode,  HeroCostumePartsType.Weapon);
		}
	}

	private void InsertCostumeCollectHeadSlot()
	{
		List<CostumeItemBase> headList = SingletonBase<CostumeItemManager>.Instance.HeadList;
		for (int i = 0; i < headList.Count; i++)
		{
			UICostumeClothSlotRoot uICostumeSlotRoot = UICostumeClothSlotRoot.Create(this._costumeCollectionList._scrollHeadList);
			UICostumeClothSlotBase emptySlot = uICostumeSlotRoot.GetEmptySlot();
			this.InsertCollectionSlot(emptySlot, headList[i]._ItemCode,HeroCostumePartsType.Head);
		}
	}

	private void InsertCostumeCollectBodySlot()
	{
		List<CostumeItemBase> armorList = SingletonBase<CostumeItemManager>.Instance.ArmorList;
		for (int i = 0; i < armorList.Count; i++)
		{
			UICostumeClothSlotRoot uICostumeSlotRoot = UICostumeClothSlotRoot.Create(this._costumeCollectionList._scrollBodyList);
			UICostumeClothSlotBase emptySlot = uICostumeSlotRoot.GetEmptySlot();
			this.InsertCollectionSlot(emptySlot, armorList[i]._ItemCode,  HeroCostumePartsType.Body);
		}
	}

	private void InsertAssortMentSlot(UICostumeSlotBase slotBase, int tableCode)
	{
		slotBase.InsertSlot(tableCode);
	}

	private void InsertCollectionSlot(UICostumeClothSlotBase slotBase, int tableCode,HeroCostumePartsType type)
	{
		slotBase.InsertSlot(tableCode,type);
	}

	/// <summary>
	/// A null action inserts nothing, and only the Costume tab is handled. Every set code from
	/// SetCostumeItemManager is collected in order and passed to the action in one call.
	/// </summary>
	private void InsertSlot(UICostume.CostumeTabType tabType, System.Action<List<int>> insertAction)
	{
		if (insertAction == null)
		{
			return;
		}
		if (tabType == CostumeTabType.Costume)
		{
			List<int> list = new List<int>();
			List<SetCostumeItemBase> setItemList = SingletonBase<SetCostumeItemManager>.Instance.SetItemList;
			for (int i = 0; i < setItemList.Count; i++)
			{
				list.Add(setItemList[i]._ItemCode);
			}
			insertAction(list);
		}
	}

	/// <summary>
	/// Only the Clothes tab is handled: weapon, head and body slots are inserted into their three
	/// lists in that order.
	/// </summary>
	private void InsertSlot(UICostume.CostumeTabType tabType)
	{
		if(tabType == CostumeTabType.Clothes)
		{
			InsertCostumeCollectWeaponSlot();
			InsertCostumeCollectHeadSlot();
			InsertCostumeCollectBodySlot();
		}
	}

	/// <summary>
	/// Opens the set popup for one set and previews its parts on the hero. A table code of 0 or
	/// less returns at once. The code's "get_costume_check" value is split into part item codes.
	/// The i-th code fills the i-th parts block and the i-th quick slot, and is recorded as the
	/// preview for index i.
	/// </summary>
	public void ShowPopupAssortMentSlot(int tableCode, AssortmentSlotIconState iconState, AssortmentSlotButtonState buttonState)
	{
		if (tableCode <= 0)
		{
			return;
		}
		// The value is a comma-separated list of item codes, so a value with two commas yields
		// three codes.
		string text = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(tableCode, "get_costume_check");
		string[] collectionCodes = text.Split(new char[]
		{
			','
		});
		string itemName = ItemTableInfo.GetItemInfo(tableCode).ItemName;
		int iconPathKey = ItemTableInfo.GetItemInfo(tableCode).IconPathKey;
		this._popupPartsInfo._targetInfo._txtCostumeName.Text = itemName;
		// An able_time of -1 writes two joined texts into the expiration field and hides the date
		// container. Any other value leaves both as they were.
		int ableTime = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(tableCode, "able_time");
		if (ableTime == -1)
		{
			StringBuilder dateBuilder = new StringBuilder();
			dateBuilder.Append(LocalizationUtil.GetMent(920281201));
			dateBuilder.Append(" ");
			dateBuilder.Append(LocalizationUtil.GetMent(920281203));
			this._popupPartsInfo._targetInfo._txtDateExpiration.Text = dateBuilder.ToString();
			this._popupPartsInfo._costumeDateExpirationContainer.gameObject.SetActive(false);
			dateBuilder.Length = 0;
		}
		// All three parts blocks are hidden first, then the first N are shown, where N is the
		// number of codes. A count outside 1 to 3 leaves all three hidden.
		this._popupPartsInfo._targetInfo._partsInfo1._costumePartsContainer.gameObject.SetActive(false);
		this._popupPartsInfo._targetInfo._partsInfo2._costumePartsContainer.gameObject.SetActive(false);
		this._popupPartsInfo._targetInfo._partsInfo3._costumePartsContainer.gameObject.SetActive(false);
		int num = collectionCodes.Length;
		if (num != 1)
		{
			if (num != 2)
			{
				if (num == 3)
				{
					this._popupPartsInfo._targetInfo._partsInfo1._costumePartsContainer.gameObject.SetActive(true);
					this._popupPartsInfo._targetInfo._partsInfo2._costumePartsContainer.gameObject.SetActive(true);
					this._popupPartsInfo._targetInfo._partsInfo3._costumePartsContainer.gameObject.SetActive(true);
				}
			}
			else
			{
				this._popupPartsInfo._targetInfo._partsInfo1._costumePartsContainer.gameObject.SetActive(true);
				this._popupPartsInfo._targetInfo._partsInfo2._costumePartsContainer.gameObject.SetActive(true);
			}
		}
		else
		{
			this._popupPartsInfo._targetInfo._partsInfo1._costumePartsContainer.gameObject.SetActive(true);
		}
		// All three buttons are hidden here, and the switch below shows only the one matching
		// buttonState.
		this._popupPartsInfo._targetInfo._btnBuy.gameObject.SetActive(false);
		this._popupPartsInfo._targetInfo._btnMaintain.gameObject.SetActive(false);
		this._popupPartsInfo._targetInfo._btnSoldOut.gameObject.SetActive(false);
		PlayUISound(UIConstants.UISound.button_basic);
		this._popupPartsInfo._transform.gameObject.SetActive(true);
		_isShowAssortMentPopup = true;
		// Loads the set image from the icon path key at 200 by 308.
		ChangeSimpleSprite(this._popupPartsInfo._targetInfo._imgCostumeSet, iconPathKey, 200, 308, false, null, true);
		switch (buttonState)
		{
			case UICostume.AssortmentSlotButtonState.Buy:
				{
					this._popupPartsInfo._targetInfo._btnBuy.gameObject.SetActive(true);
					float num2 = 0f;
					string value = string.Empty;
					// The price is appended after the backslash-space prefix, and SetPriceText
					// gets the prefix length so the separators stay after it. The set code is kept
					// so OnClickBuy can find the set later.
					num2 = this.GetCostumeAssortmentList(tableCode).PriceCashAos;
					string text2 = "\\ " + num2;
					this.SetPriceText(ref value, text2, "\\ ".Length);
					this._popupPartsInfo._targetInfo._txtAssortMentsSellState.Text = value;
					this._requestBuyCostumeSet._Value = tableCode;
					break;
				}
			case UICostume.AssortmentSlotButtonState.Maintain:
				this._popupPartsInfo._targetInfo._btnMaintain.gameObject.SetActive(true);
				this._popupPartsInfo._targetInfo._txtAssortMentsSellState.Text = LocalizationUtil.GetMent(920281103);
				break;
			case UICostume.AssortmentSlotButtonState.SoldOut:
				this._popupPartsInfo._targetInfo._btnSoldOut.gameObject.SetActive(true);
				this._popupPartsInfo._targetInfo._txtAssortMentsSellState.Text = LocalizationUtil.GetMent(920281105);
				break;
		}
		// Three entries, one per part index, matching the three parts blocks and the three preview
		// entries.
		CostumeEquipInfo[] array = new CostumeEquipInfo[3];
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < collectionCodes.Length; i++)
		{
			// Each entry must be a decimal integer, since Convert.ToInt32 throws FormatException
			// on any other text.
			int num3 = System.Convert.ToInt32(collectionCodes[i]);
			ItemTableInfo itemInfo = new ItemTableInfo(num3);
			string itemName2 = itemInfo.ItemName;
			int gradeInt = itemInfo.GradeInt;
			int equipParts = (int)itemInfo.EquipParts;
			int iconPathKey2 = itemInfo.IconPathKey;
            // For each of the three options, a kind above 0 means it exists. FindName gives a text
            // template for the kind, and StringReplace puts the option value into it. A kind of 0
            // or less leaves the text empty.
            int num4 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(num3, "opt1_kind");
            string text3 = string.Empty;
			if (num4 > 0)
			{
                int num5 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(num3, "opt1_value");
				text3 = LocalizationUtil.FindName(num4);
                StringReplace stringReplace = new StringReplace(text3, new string[]
				{
					num5.ToString()
				});
				stringBuilder.Append(stringReplace._NewText);
				text3 = stringBuilder.ToString();
				stringBuilder.Length = 0;
			}
            int num6 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(num3, "opt2_kind");
			string text4 = string.Empty;
			if (num6 > 0)
			{
                int num7 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(num3, "opt2_value");
				text4 = LocalizationUtil.FindName(num6);
				StringReplace stringReplace2 = new StringReplace(text4, new string[]
				{
					num7.ToString()
				});
				stringBuilder.Append(stringReplace2._NewText);
				text4 = stringBuilder.ToString();
				stringBuilder.Length = 0;
			}
            int num8 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(num3, "opt3_kind");
			string text5 = string.Empty;
			if (num8 > 0)
			{
                int num9 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(num3, "opt3_value");
                text5 = LocalizationUtil.FindName(num8);
				StringReplace stringReplace3 = new StringReplace(text5, new string[]
				{
					num9.ToString()
				});
				stringBuilder.Append(stringReplace3._NewText);
				text5 = stringBuilder.ToString();
				stringBuilder.Length = 0;
			}
			// Parts are placed by position in the code list, not by their EquipParts. Code 0 goes
			// to the weapon quick slot, code 1 to head and code 2 to body.
			if (i == 0)
			{
				this._popupPartsInfo._targetInfo._partsInfo1._txtAssortMentPartsName.Text = itemName2;
				this._popupPartsInfo._targetInfo._partsInfo1._itemSlotInfo._uiItem.SetData(iconPathKey2, 0, gradeInt,null);
				SetToggleWeponSlot(gradeInt, iconPathKey2);
				this._popupPartsInfo._targetInfo._partsInfo1._coreSlotInfo1._coreSlotContainer.gameObject.SetActive(false);
				this._popupPartsInfo._targetInfo._partsInfo1._coreSlotInfo2._coreSlotContainer.gameObject.SetActive(false);
				this._popupPartsInfo._targetInfo._partsInfo1._partsDiscriptionInfo1._txtOption.Text = text3.ToString();
				this._popupPartsInfo._targetInfo._partsInfo1._partsDiscriptionInfo2._txtOption.Text = text4.ToString();
				this._popupPartsInfo._targetInfo._partsInfo1._partsDiscriptionInfo3._txtOption.Text = text5.ToString();
				this._popupPartsInfo._targetInfo._partsInfo1._partsDiscriptionInfo1._discriptionContainer.gameObject.SetActive(false);
				this._popupPartsInfo._targetInfo._partsInfo1._partsDiscriptionInfo2._discriptionContainer.gameObject.SetActive(false);
				this._popupPartsInfo._targetInfo._partsInfo1._partsDiscriptionInfo3._discriptionContainer.gameObject.SetActive(false);
				// Only one description container is shown: the first of options 1, 2 and 3 whose
				// kind is above 0. The other texts are still written but stay hidden.
				if (num4 > 0)
				{
					this._popupPartsInfo._targetInfo._partsInfo1._partsDiscriptionInfo1._discriptionContainer.gameObject.SetActive(true);
				}
				else if (num6 > 0)
				{
					this._popupPartsInfo._targetInfo._partsInfo1._partsDiscriptionInfo2._discriptionContainer.gameObject.SetActive(true);
				}
				else if (num8 > 0)
				{
					this._popupPartsInfo._targetInfo._partsInfo1._partsDiscriptionInfo3._discriptionContainer.gameObject.SetActive(true);
				}
			}
			else if (i == 1)
			{
				this._popupPartsInfo._targetInfo._partsInfo2._txtAssortMentPartsName.Text = itemName2;
				this._popupPartsInfo._targetInfo._partsInfo2._itemSlotInfo._uiItem.SetData(iconPathKey2, 0, gradeInt, null);
				SetToggleHeadSlot(gradeInt, iconPathKey2);
				this._popupPartsInfo._targetInfo._partsInfo2._coreSlotInfo1._coreSlotContainer.gameObject.SetActive(false);
				this._popupPartsInfo._targetInfo._partsInfo2._coreSlotInfo2._coreSlotContainer.gameObject.SetActive(false);
				this._popupPartsInfo._targetInfo._partsInfo2._partsDiscriptionInfo1._txtOption.Text = text3.ToString();
				this._popupPartsInfo._targetInfo._partsInfo2._partsDiscriptionInfo2._txtOption.Text = text4.ToString();
				this._popupPartsInfo._targetInfo._partsInfo2._partsDiscriptionInfo3._txtOption.Text = text5.ToString();
				this._popupPartsInfo._targetInfo._partsInfo2._partsDiscriptionInfo1._discriptionContainer.gameObject.SetActive(false);
				this._popupPartsInfo._targetInfo._partsInfo2._partsDiscriptionInfo2._discriptionContainer.gameObject.SetActive(false);
				this._popupPartsInfo._targetInfo._partsInfo2._partsDiscriptionInfo3._discriptionContainer.gameObject.SetActive(false);
				if (num4 > 0)
				{
					this._popupPartsInfo._targetInfo._partsInfo2._partsDiscriptionInfo1._discriptionContainer.gameObject.SetActive(true);
				}
				else if (num6 > 0)
				{
					this._popupPartsInfo._targetInfo._partsInfo2._partsDiscriptionInfo2._discriptionContainer.gameObject.SetActive(true);
				}
				else if (num8 > 0)
				{
					this._popupPartsInfo._targetInfo._partsInfo2._partsDiscriptionInfo3._discriptionContainer.gameObject.SetActive(true);
				}
			}
			else if (i == 2)
			{
				this._popupPartsInfo._targetInfo._partsInfo3._txtAssortMentPartsName.Text = itemName2;
				this._popupPartsInfo._targetInfo._partsInfo3._itemSlotInfo._uiItem.SetData(iconPathKey2, 0, gradeInt, null);
				SetToggleBodySlot(gradeInt, iconPathKey2);
				this._popupPartsInfo._targetInfo._partsInfo3._coreSlotInfo1._coreSlotContainer.gameObject.SetActive(false);
				this._popupPartsInfo._targetInfo._partsInfo3._coreSlotInfo2._coreSlotContainer.gameObject.SetActive(false);
				this._popupPartsInfo._targetInfo._partsInfo3._partsDiscriptionInfo1._txtOption.Text = text3.ToString();
				this._popupPartsInfo._targetInfo._partsInfo3._partsDiscriptionInfo2._txtOption.Text = text4.ToString();
				this._popupPartsInfo._targetInfo._partsInfo3._partsDiscriptionInfo3._txtOption.Text = text5.ToString();
				this._popupPartsInfo._targetInfo._partsInfo3._partsDiscriptionInfo1._discriptionContainer.gameObject.SetActive(false);
				this._popupPartsInfo._targetInfo._partsInfo3._partsDiscriptionInfo2._discriptionContainer.gameObject.SetActive(false);
				this._popupPartsInfo._targetInfo._partsInfo3._partsDiscriptionInfo3._discriptionContainer.gameObject.SetActive(false);
				if (num4 > 0)
				{
					this._popupPartsInfo._targetInfo._partsInfo3._partsDiscriptionInfo1._discriptionContainer.gameObject.SetActive(true);
				}
				else if (num6 > 0)
				{
					this._popupPartsInfo._targetInfo._partsInfo3._partsDiscriptionInfo2._discriptionContainer.gameObject.SetActive(true);
				}
				else if (num8 > 0)
				{
					this._popupPartsInfo._targetInfo._partsInfo3._partsDiscriptionInfo3._discriptionContainer.gameObject.SetActive(true);
				}
			}
			// Each part is passed with its item code and equip part, and its code becomes the
			// preview for index i.
			array[i] = new CostumeEquipInfo(0, num3, equipParts);
			_previewEquipCostumeList[i]._Value = num3;
		}
		// Attaches every part through the manager, then RefreshCostumeProcess updates the marks,
		// the return button and the model. The set list is disabled while the popup is open, and
		// the background and popup buttons enable it again.
		SingletonBase<CostumeItemManager>.Instance.CheatAttachItemList(array);
		RefreshCostumeProcess();
		this._costumeAssortmentList._imgBg.controlIsEnabled = false;
	}

	/// <summary>
	/// Finds the set popup's widgets by name. The three parts blocks share one layout under
	/// "_costumePartsContainer0" to "2", each with two core slot groups, a 0.7-scale icon and three
	/// option rows. Taps on the input block go to OnClickBackGround.
	/// </summary>
	private void InitCostumeAssortmentInfoPopup()
	{
		this._popupPartsInfo._transform = UIContainerRoot.FindChildComponent<Transform>(this._costumeAssortmentList._tabCostume.transform, "_imgCostumeInfoPopup");
		this._popupPartsInfo._topCenterContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._transform, "_topCenterContainer");
		this._popupPartsInfo._bottomCenterContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._transform, "_bottomCenterContainer");
		this._popupPartsInfo._leftCenterContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._transform, "_leftCenterContainer");
		this._popupPartsInfo._rightCenterContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._transform, "_rightCenterContainer");
		this._popupPartsInfo._btnCostumeSetBuyContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._bottomCenterContainer, "_btnCostumeSetBuyContainer");
		this._popupPartsInfo._costumeDateExpirationContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._bottomCenterContainer, "_costumeDateExpirationContainer");
		this._popupPartsInfo._targetInfo._txtCostumeName = UIContainerRoot.FindChildComponent<SpriteText>(this._popupPartsInfo._topCenterContainer.transform, "_txtCostumeName");
		this._popupPartsInfo._targetInfo._txtDateExpiration = UIContainerRoot.FindChildComponent<SpriteText>(this._popupPartsInfo._topCenterContainer.transform, "_txtDateExpiration");
		this._popupPartsInfo._targetInfo._imgCostumeSet = UIContainerRoot.FindChildComponent<SimpleSprite>(this._popupPartsInfo._leftCenterContainer.transform, "_imgCostumeSet");
		this._popupPartsInfo._targetInfo._btnInputBlock = UIContainerRoot.AddInputDelegate<UIButton>(this._popupPartsInfo._transform, "_btnInputBlock", new EZInputDelegate(this.OnClickBackGround));
		this._popupPartsInfo._targetInfo._btnBuy = UIContainerRoot.AddInputDelegate<UIButton>(this._popupPartsInfo._btnCostumeSetBuyContainer.transform, "_btnBuy", new EZInputDelegate(this.OnClickBuy));
		this._popupPartsInfo._targetInfo._btnMaintain = UIContainerRoot.AddInputDelegate<UIButton>(this._popupPartsInfo._btnCostumeSetBuyContainer.transform, "_btnMaintain", new EZInputDelegate(this.OnClickMaintain));
		this._popupPartsInfo._targetInfo._btnSoldOut = UIContainerRoot.AddInputDelegate<UIButton>(this._popupPartsInfo._btnCostumeSetBuyContainer.transform, "_btnSoldOut", new EZInputDelegate(this.OnClickSoldOut));
		this._popupPartsInfo._targetInfo._txtAssortMentsSellState = UIContainerRoot.FindChildComponent<SpriteText>(this._popupPartsInfo._btnCostumeSetBuyContainer.transform, "_txtPrice");
		this._popupPartsInfo._targetInfo._txtAssortMentsLimited = UIContainerRoot.FindChildComponent<SpriteText>(this._popupPartsInfo._costumeDateExpirationContainer.transform, "_txtFromDateExpiration");
		this._popupPartsInfo._targetInfo._txtFromAssortMentsLimited = UIContainerRoot.FindChildComponent<SpriteText>(this._popupPartsInfo._costumeDateExpirationContainer.transform, "_txtToDateExpiration");
		this._popupPartsInfo._targetInfo._txtAssortMentsLimitedCountDown = UIContainerRoot.FindChildComponent<SpriteText>(this._popupPartsInfo._costumeDateExpirationContainer.transform, "_txtRemainingSale");
		// Container names are numbered from 0, while the parts fields are numbered from 1.
		this._popupPartsInfo._targetInfo._partsInfo1._costumePartsContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._rightCenterContainer, "_costumePartsContainer0");
		this._popupPartsInfo._targetInfo._partsInfo2._costumePartsContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._rightCenterContainer, "_costumePartsContainer1");
		this._popupPartsInfo._targetInfo._partsInfo3._costumePartsContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._rightCenterContainer, "_costumePartsContainer2");
		this._popupPartsInfo._targetInfo._partsInfo1._leftContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo1._costumePartsContainer.transform, "_leftContainer");
		this._popupPartsInfo._targetInfo._partsInfo1._rightContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo1._costumePartsContainer.transform, "_rightContainer");
		this._popupPartsInfo._targetInfo._partsInfo2._leftContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo2._costumePartsContainer.transform, "_leftContainer");
		this._popupPartsInfo._targetInfo._partsInfo2._rightContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo2._costumePartsContainer.transform, "_rightContainer");
		this._popupPartsInfo._targetInfo._partsInfo3._leftContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo3._costumePartsContainer.transform, "_leftContainer");
		this._popupPartsInfo._targetInfo._partsInfo3._rightContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo3._costumePartsContainer.transform, "_rightContainer");
		this._popupPartsInfo._targetInfo._partsInfo1._coreSlotInfo1._coreSlotContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo1._leftContainer.transform, "_coreSlotContainer1");
		this._popupPartsInfo._targetInfo._partsInfo1._coreSlotInfo2._coreSlotContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo1._leftContainer.transform, "_coreSlotContainer2");
		this._popupPartsInfo._targetInfo._partsInfo1._itemSlotInfo._iconSlotContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo1._leftContainer.transform, "_iconSlotContainer");
		this._popupPartsInfo._targetInfo._partsInfo1._coreSlotInfo1._coreSlot1 = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo1._coreSlotInfo1._coreSlotContainer.transform, "_coreSlot1");
		this._popupPartsInfo._targetInfo._partsInfo1._coreSlotInfo1._imgItem1 = UIContainerRoot.FindChildComponent<SimpleSprite>(this._popupPartsInfo._targetInfo._partsInfo1._coreSlotInfo1._coreSlot1.transform, "_imgItem");
		this._popupPartsInfo._targetInfo._partsInfo1._coreSlotInfo2._coreSlot1 = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo1._coreSlotInfo2._coreSlotContainer.transform, "_coreSlot1");
		this._popupPartsInfo._targetInfo._partsInfo1._coreSlotInfo2._imgItem1 = UIContainerRoot.FindChildComponent<SimpleSprite>(this._popupPartsInfo._targetInfo._partsInfo1._coreSlotInfo2._coreSlot1.transform, "_imgItem");
		this._popupPartsInfo._targetInfo._partsInfo1._coreSlotInfo2._coreSlot2 = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo1._coreSlotInfo2._coreSlotContainer.transform, "_coreSlot2");
		this._popupPartsInfo._targetInfo._partsInfo1._coreSlotInfo2._imgItem2 = UIContainerRoot.FindChildComponent<SimpleSprite>(this._popupPartsInfo._targetInfo._partsInfo1._coreSlotInfo2._coreSlot2.transform, "_imgItem");
		PackedSprite packedSprite = UIContainerRoot.FindChildComponent<PackedSprite>(this._popupPartsInfo._targetInfo._partsInfo1._itemSlotInfo._iconSlotContainer, "_imgSlotBg");
		// Each part icon is created at scale 0.7 under its slot background.
		this._popupPartsInfo._targetInfo._partsInfo1._itemSlotInfo._uiItem = UIItem.Create(packedSprite.transform, Vector2.zero, 0.7f);
		this._popupPartsInfo._targetInfo._partsInfo1._partsDiscriptionInfo1._discriptionContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo1._rightContainer.transform, "_discriptionContainer1");
		this._popupPartsInfo._targetInfo._partsInfo1._partsDiscriptionInfo2._discriptionContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo1._rightContainer.transform, "_discriptionContainer2");
		this._popupPartsInfo._targetInfo._partsInfo1._partsDiscriptionInfo3._discriptionContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo1._rightContainer.transform, "_discriptionContainer3");
		this._popupPartsInfo._targetInfo._partsInfo1._partsDiscriptionInfo1._txtOption = UIContainerRoot.FindChildComponent<SpriteText>(this._popupPartsInfo._targetInfo._partsInfo1._partsDiscriptionInfo1._discriptionContainer, "_txtOption");
		this._popupPartsInfo._targetInfo._partsInfo1._partsDiscriptionInfo2._txtOption = UIContainerRoot.FindChildComponent<SpriteText>(this._popupPartsInfo._targetInfo._partsInfo1._partsDiscriptionInfo2._discriptionContainer, "_txtOption");
		this._popupPartsInfo._targetInfo._partsInfo1._partsDiscriptionInfo3._txtOption = UIContainerRoot.FindChildComponent<SpriteText>(this._popupPartsInfo._targetInfo._partsInfo1._partsDiscriptionInfo3._discriptionContainer, "_txtOption");
		this._popupPartsInfo._targetInfo._partsInfo1._txtAssortMentPartsName = UIContainerRoot.FindChildComponent<SpriteText>(this._popupPartsInfo._targetInfo._partsInfo1._rightContainer.transform, "_txtCostumeName");
		this._popupPartsInfo._targetInfo._partsInfo2._coreSlotInfo1._coreSlotContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo2._leftContainer.transform, "_coreSlotContainer1");
		this._popupPartsInfo._targetInfo._partsInfo2._coreSlotInfo2._coreSlotContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo2._leftContainer.transform, "_coreSlotContainer2");
		this._popupPartsInfo._targetInfo._partsInfo2._itemSlotInfo._iconSlotContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo2._leftContainer.transform, "_iconSlotContainer");
		this._popupPartsInfo._targetInfo._partsInfo2._coreSlotInfo1._coreSlot1 = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo2._coreSlotInfo1._coreSlotContainer.transform, "_coreSlot1");
		this._popupPartsInfo._targetInfo._partsInfo2._coreSlotInfo1._imgItem1 = UIContainerRoot.FindChildComponent<SimpleSprite>(this._popupPartsInfo._targetInfo._partsInfo2._coreSlotInfo1._coreSlot1.transform, "_imgItem");
		this._popupPartsInfo._targetInfo._partsInfo2._coreSlotInfo2._coreSlot1 = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo2._coreSlotInfo2._coreSlotContainer.transform, "_coreSlot1");
		this._popupPartsInfo._targetInfo._partsInfo2._coreSlotInfo2._imgItem1 = UIContainerRoot.FindChildComponent<SimpleSprite>(this._popupPartsInfo._targetInfo._partsInfo2._coreSlotInfo2._coreSlot1.transform, "_imgItem");
		this._popupPartsInfo._targetInfo._partsInfo2._coreSlotInfo2._coreSlot2 = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo2._coreSlotInfo2._coreSlotContainer.transform, "_coreSlot2");
		this._popupPartsInfo._targetInfo._partsInfo2._coreSlotInfo2._imgItem2 = UIContainerRoot.FindChildComponent<SimpleSprite>(this._popupPartsInfo._targetInfo._partsInfo2._coreSlotInfo2._coreSlot2.transform, "_imgItem");
		packedSprite = UIContainerRoot.FindChildComponent<PackedSprite>(this._popupPartsInfo._targetInfo._partsInfo2._itemSlotInfo._iconSlotContainer, "_imgSlotBg");
		this._popupPartsInfo._targetInfo._partsInfo2._itemSlotInfo._uiItem = UIItem.Create(packedSprite.transform, Vector2.zero, 0.7f);
		this._popupPartsInfo._targetInfo._partsInfo2._partsDiscriptionInfo1._discriptionContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo2._rightContainer.transform, "_discriptionContainer1");
		this._popupPartsInfo._targetInfo._partsInfo2._partsDiscriptionInfo2._discriptionContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo2._rightContainer.transform, "_discriptionContainer2");
		this._popupPartsInfo._targetInfo._partsInfo2._partsDiscriptionInfo3._discriptionContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo2._rightContainer.transform, "_discriptionContainer3");
		this._popupPartsInfo._targetInfo._partsInfo2._partsDiscriptionInfo1._txtOption = UIContainerRoot.FindChildComponent<SpriteText>(this._popupPartsInfo._targetInfo._partsInfo2._partsDiscriptionInfo1._discriptionContainer, "_txtOption");
		this._popupPartsInfo._targetInfo._partsInfo2._partsDiscriptionInfo2._txtOption = UIContainerRoot.FindChildComponent<SpriteText>(this._popupPartsInfo._targetInfo._partsInfo2._partsDiscriptionInfo2._discriptionContainer, "_txtOption");
		this._popupPartsInfo._targetInfo._partsInfo2._partsDiscriptionInfo3._txtOption = UIContainerRoot.FindChildComponent<SpriteText>(this._popupPartsInfo._targetInfo._partsInfo2._partsDiscriptionInfo3._discriptionContainer, "_txtOption");
		this._popupPartsInfo._targetInfo._partsInfo2._txtAssortMentPartsName = UIContainerRoot.FindChildComponent<SpriteText>(this._popupPartsInfo._targetInfo._partsInfo2._rightContainer.transform, "_txtCostumeName");
		this._popupPartsInfo._targetInfo._partsInfo3._coreSlotInfo1._coreSlotContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo3._leftContainer.transform, "_coreSlotContainer1");
		this._popupPartsInfo._targetInfo._partsInfo3._coreSlotInfo2._coreSlotContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo3._leftContainer.transform, "_coreSlotContainer2");
		this._popupPartsInfo._targetInfo._partsInfo3._itemSlotInfo._iconSlotContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo3._leftContainer.transform, "_iconSlotContainer");
		this._popupPartsInfo._targetInfo._partsInfo3._coreSlotInfo1._coreSlot1 = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo3._coreSlotInfo1._coreSlotContainer.transform, "_coreSlot1");
		this._popupPartsInfo._targetInfo._partsInfo3._coreSlotInfo1._imgItem1 = UIContainerRoot.FindChildComponent<SimpleSprite>(this._popupPartsInfo._targetInfo._partsInfo3._coreSlotInfo1._coreSlot1.transform, "_imgItem");
		this._popupPartsInfo._targetInfo._partsInfo3._coreSlotInfo2._coreSlot1 = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo3._coreSlotInfo2._coreSlotContainer.transform, "_coreSlot1");
		this._popupPartsInfo._targetInfo._partsInfo3._coreSlotInfo2._imgItem1 = UIContainerRoot.FindChildComponent<SimpleSprite>(this._popupPartsInfo._targetInfo._partsInfo3._coreSlotInfo2._coreSlot1.transform, "_imgItem");
		this._popupPartsInfo._targetInfo._partsInfo3._coreSlotInfo2._coreSlot2 = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo3._coreSlotInfo2._coreSlotContainer.transform, "_coreSlot2");
		this._popupPartsInfo._targetInfo._partsInfo3._coreSlotInfo2._imgItem2 = UIContainerRoot.FindChildComponent<SimpleSprite>(this._popupPartsInfo._targetInfo._partsInfo3._coreSlotInfo2._coreSlot2.transform, "_imgItem");
		packedSprite = UIContainerRoot.FindChildComponent<PackedSprite>(this._popupPartsInfo._targetInfo._partsInfo3._itemSlotInfo._iconSlotContainer, "_imgSlotBg");
		this._popupPartsInfo._targetInfo._partsInfo3._itemSlotInfo._uiItem = UIItem.Create(packedSprite.transform, Vector2.zero, 0.7f);
		this._popupPartsInfo._targetInfo._partsInfo3._partsDiscriptionInfo1._discriptionContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo3._rightContainer.transform, "_discriptionContainer1");
		this._popupPartsInfo._targetInfo._partsInfo3._partsDiscriptionInfo2._discriptionContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo3._rightContainer.transform, "_discriptionContainer2");
		this._popupPartsInfo._targetInfo._partsInfo3._partsDiscriptionInfo3._discriptionContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupPartsInfo._targetInfo._partsInfo3._rightContainer.transform, "_discriptionContainer3");
		this._popupPartsInfo._targetInfo._partsInfo3._partsDiscriptionInfo1._txtOption = UIContainerRoot.FindChildComponent<SpriteText>(this._popupPartsInfo._targetInfo._partsInfo3._partsDiscriptionInfo1._discriptionContainer, "_txtOption");
		this._popupPartsInfo._targetInfo._partsInfo3._partsDiscriptionInfo2._txtOption = UIContainerRoot.FindChildComponent<SpriteText>(this._popupPartsInfo._targetInfo._partsInfo3._partsDiscriptionInfo2._discriptionContainer, "_txtOption");
		this._popupPartsInfo._targetInfo._partsInfo3._partsDiscriptionInfo3._txtOption = UIContainerRoot.FindChildComponent<SpriteText>(this._popupPartsInfo._targetInfo._partsInfo3._partsDiscriptionInfo3._discriptionContainer, "_txtOption");
		this._popupPartsInfo._targetInfo._partsInfo3._txtAssortMentPartsName = UIContainerRoot.FindChildComponent<SpriteText>(this._popupPartsInfo._targetInfo._partsInfo3._rightContainer.transform, "_txtCostumeName");
	}

	/// <summary>
	/// Finds the clothes popup's widgets by name. It has one container for items without core slots
	/// and one for items with them, and ShowPopupClothesSlot shows exactly one of the two.
	/// </summary>
	private void InitCostumeClothesInfoPopup()
	{
		this._popupClothInfo._transform = UIContainerRoot.FindChildComponent<Transform>(this._costumeCollectionList._tabClothesContainer.transform, "_costumeClothesPopup");
		this._popupClothInfo._collectionInfo._collectionEmtpy._coreEmptyContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupClothInfo._transform.transform, "_coreEmptyContainer");
		this._popupClothInfo._collectionInfo._collectionNotEmpty._coreNotEmptyContainer = UIContainerRoot.FindChildComponent<Transform>(this._popupClothInfo._transform.transform, "_coreNotEmptyContainer");
		this._popupClothInfo._txtItemName = UIContainerRoot.FindChildComponent<SpriteText>(this._popupClothInfo._transform, "_txtItemName");
		this._popupClothInfo._txtItemTimeCount = UIContainerRoot.FindChildComponent<SpriteText>(this._popupClothInfo._transform, "_txtItemTimeCount");
		this._popupClothInfo._btnDisarmament = UIContainerRoot.AddInputDelegate<UIButton>(this._popupClothInfo._transform.transform, "_btnDisarmament", new EZInputDelegate(this.OnClickDisarmaMent));
		this._popupClothInfo._txtDiarmament = UIContainerRoot.FindChildComponent<SpriteText>(this._popupClothInfo._btnDisarmament.transform, "_txtDisarmament");
		this._popupClothInfo._btnEquip = UIContainerRoot.AddInputDelegate<UIButton>(this._popupClothInfo._transform.transform, "_btnEquip", new EZInputDelegate(this.OnClickEquip));
		this._popupClothInfo._txtEquip = UIContainerRoot.FindChildComponent<SpriteText>(this._popupClothInfo._btnEquip.transform, "_txtEquip");
		this._popupClothInfo._btnBlockInput = UIContainerRoot.AddInputDelegate<UIButton>(this._popupClothInfo._transform, "_btnBlockInput", new EZInputDelegate(this.OnClickBackGround));
		this._popupClothInfo._collectionInfo._collectionEmtpy._imgItemSlotBg = UIContainerRoot.FindChildComponent<PackedSprite>(this._popupClothInfo._collectionInfo._collectionEmtpy._coreEmptyContainer, "_imgItemSlotBg");
		this._popupClothInfo._collectionInfo._collectionEmtpy._uiItem = UIItem.Create(this._popupClothInfo._collectionInfo._collectionEmtpy._imgItemSlotBg.transform, Vector2.zero, 1f);
		this._popupClothInfo._collectionInfo._collectionEmtpy._txtItemName = UIContainerRoot.FindChildComponent<SpriteText>(this._popupClothInfo._collectionInfo._collectionEmtpy._coreEmptyContainer.transform, "_txtItemName");
		this._popupClothInfo._collectionInfo._collectionEmtpy._imgItemOption1 = UIContainerRoot.FindChildComponent<PackedSprite>(this._popupClothInfo._collectionInfo._collectionEmtpy._coreEmptyContainer.transform, "_imgItemOption1");
		this._popupClothInfo._collectionInfo._collectionEmtpy._imgItemOption2 = UIContainerRoot.FindChildComponent<PackedSprite>(this._popupClothInfo._collectionInfo._collectionEmtpy._coreEmptyContainer.transform, "_imgItemOption2");
		this._popupClothInfo._collectionInfo._collectionEmtpy._imgItemOption3 = UIContainerRoot.FindChildComponent<PackedSprite>(this._popupClothInfo._collectionInfo._collectionEmtpy._coreEmptyContainer.transform, "_imgItemOption3");
		this._popupClothInfo._collectionInfo._collectionEmtpy._txtItemOption1 = UIContainerRoot.FindChildComponent<SpriteText>(this._popupClothInfo._collectionInfo._collectionEmtpy._coreEmptyContainer.transform, "_txtItemOption1");
		this._popupClothInfo._collectionInfo._collectionEmtpy._txtItemOption2 = UIContainerRoot.FindChildComponent<SpriteText>(this._popupClothInfo._collectionInfo._collectionEmtpy._coreEmptyContainer.transform, "_txtItemOption2");
		this._popupClothInfo._collectionInfo._collectionEmtpy._txtItemOption3 = UIContainerRoot.FindChildComponent<SpriteText>(this._popupClothInfo._collectionInfo._collectionEmtpy._coreEmptyContainer.transform, "_txtItemOption3");
		this._popupClothInfo._collectionInfo._collectionNotEmpty._collectionCoreSlot1Group._coreSlot1Group = UIContainerRoot.FindChildComponent<Transform>(this._popupClothInfo._collectionInfo._collectionNotEmpty._coreNotEmptyContainer, "_coreSlot1Group");
		this._popupClothInfo._collectionInfo._collectionNotEmpty._collectionCoreSlot2Group._coreSlot2Group = UIContainerRoot.FindChildComponent<Transform>(this._popupClothInfo._collectionInfo._collectionNotEmpty._coreNotEmptyContainer, "_coreSlot2Group");
		this._popupClothInfo._collectionInfo._collectionNotEmpty._collectionItemSlotGroup._itemSlotGroup = UIContainerRoot.FindChildComponent<Transform>(this._popupClothInfo._collectionInfo._collectionNotEmpty._coreNotEmptyContainer, "_itemSlotGroup");
		this._popupClothInfo._collectionInfo._collectionNotEmpty._imgItemOption1 = UIContainerRoot.FindChildComponent<PackedSprite>(this._popupClothInfo._collectionInfo._collectionNotEmpty._coreNotEmptyContainer, "_imgItemOption1");
		this._popupClothInfo._collectionInfo._collectionNotEmpty._imgItemOption2 = UIContainerRoot.FindChildComponent<PackedSprite>(this._popupClothInfo._collectionInfo._collectionNotEmpty._coreNotEmptyContainer, "_imgItemOption2");
		this._popupClothInfo._collectionInfo._collectionNotEmpty._imgItemOption3 = UIContainerRoot.FindChildComponent<PackedSprite>(this._popupClothInfo._collectionInfo._collectionNotEmpty._coreNotEmptyContainer, "_imgItemOption3");
		this._popupClothInfo._collectionInfo._collectionNotEmpty._imgCoreOption1 = UIContainerRoot.FindChildComponent<PackedSprite>(this._popupClothInfo._collectionInfo._collectionNotEmpty._coreNotEmptyContainer, "_imgCoreOption1");
		this._popupClothInfo._collectionInfo._collectionNotEmpty._imgCoreOption1 = UIContainerRoot.FindChildComponent<PackedSprite>(this._popupClothInfo._collectionInfo._collectionNotEmpty._coreNotEmptyContainer, "_imgCoreOption2");
		this._popupClothInfo._collectionInfo._collectionNotEmpty._txtCoreOption1 = UIContainerRoot.FindChildComponent<SpriteText>(this._popupClothInfo._collectionInfo._collectionNotEmpty._coreNotEmptyContainer, "_txtCoreOption1");
		this._popupClothInfo._collectionInfo._collectionNotEmpty._txtCoreOption2 = UIContainerRoot.FindChildComponent<SpriteText>(this._popupClothInfo._collectionInfo._collectionNotEmpty._coreNotEmptyContainer, "_txtCoreOption2");
		this._popupClothInfo._collectionInfo._collectionNotEmpty._txtItemName = UIContainerRoot.FindChildComponent<SpriteText>(this._popupClothInfo._collectionInfo._collectionNotEmpty._coreNotEmptyContainer, "_txtItemName");
		this._popupClothInfo._collectionInfo._collectionNotEmpty._txtItemOption1 = UIContainerRoot.FindChildComponent<SpriteText>(this._popupClothInfo._collectionInfo._collectionNotEmpty._coreNotEmptyContainer, "_txtItemOption1");
		this._popupClothInfo._collectionInfo._collectionNotEmpty._txtItemOption2 = UIContainerRoot.FindChildComponent<SpriteText>(this._popupClothInfo._collectionInfo._collectionNotEmpty._coreNotEmptyContainer, "_txtItemOption2");
		this._popupClothInfo._collectionInfo._collectionNotEmpty._txtItemOption3 = UIContainerRoot.FindChildComponent<SpriteText>(this._popupClothInfo._collectionInfo._collectionNotEmpty._coreNotEmptyContainer, "_txtItemOption3");
		this._popupClothInfo._collectionInfo._collectionNotEmpty._collectionCoreSlot1Group._imgSlot1 = UIContainerRoot.FindChildComponent<SimpleSprite>(this._popupClothInfo._collectionInfo._collectionNotEmpty._collectionCoreSlot1Group._coreSlot1Group.transform, "_imgSlot1");
		this._popupClothInfo._collectionInfo._collectionNotEmpty._collectionCoreSlot2Group._imgSlot1 = UIContainerRoot.FindChildComponent<SimpleSprite>(this._popupClothInfo._collectionInfo._collectionNotEmpty._collectionCoreSlot2Group._coreSlot2Group.transform, "_imgSlot1");
		this._popupClothInfo._collectionInfo._collectionNotEmpty._collectionCoreSlot2Group._imgSlot2 = UIContainerRoot.FindChildComponent<SimpleSprite>(this._popupClothInfo._collectionInfo._collectionNotEmpty._collectionCoreSlot2Group._coreSlot2Group.transform, "_imgSlot1");
		this._popupClothInfo._collectionInfo._collectionNotEmpty._collectionItemSlotGroup._imgItem = UIContainerRoot.FindChildComponent<SimpleSprite>(this._popupClothInfo._collectionInfo._collectionNotEmpty._collectionItemSlotGroup._itemSlotGroup.transform, "_imgItem");
		this._popupClothInfo._collectionInfo._collectionNotEmpty._collectionItemSlotGroup._imgItemGrade = UIContainerRoot.FindChildComponent<PackedSprite>(this._popupClothInfo._collectionInfo._collectionNotEmpty._collectionItemSlotGroup._itemSlotGroup.transform, "_imgItemGrade");
	}

	/// <summary>
	/// Sends a visibility toggle for the weapon costume. When the weapon is currently hidden
	/// (visibility 0 or less) and an original weapon costume exists, its code is first recorded as
	/// the weapon preview, so it counts as shown once the toggle turns it on.
	/// </summary>
	protected void OnClickWeaponToggle(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayUISound(UIConstants.UISound.button_basic);
			if (SingletonBase<CostumeItemManager>.Instance.GetEquipVisible(EquipmentParts.Weapon) <= 0)
			{
				CostumeItemBase[] allOriEquipItem = SingletonBase<CostumeItemManager>.Instance.GetAllOriEquipItem();
				if (allOriEquipItem[(int)CostumeParts.Weapon] != null)
				{
					_previewEquipCostumeList[(int)CostumeParts.Weapon]._Value = allOriEquipItem[(int)CostumeParts.Weapon]._ItemCode;
				}
			}
			// No callback is passed, so this handler itself does not change the quick slot or the
			// model.
			ProtocolManager.Instance.costumeProtocol.RequestEquipVisible(EquipmentParts.Weapon, null);
		}
	}

	protected void OnClickHeadToggle(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayUISound(UIConstants.UISound.button_basic);
			if (SingletonBase<CostumeItemManager>.Instance.GetEquipVisible(EquipmentParts.Helmet) <= 0)
			{
				CostumeItemBase[] allOriEquipItem = SingletonBase<CostumeItemManager>.Instance.GetAllOriEquipItem();
				if (allOriEquipItem[(int)CostumeParts.Head] != null)
				{
					_previewEquipCostumeList[(int)CostumeParts.Head]._Value = allOriEquipItem[(int)CostumeParts.Head]._ItemCode;
				}
			}
			ProtocolManager.Instance.costumeProtocol.RequestEquipVisible(EquipmentParts.Helmet, null);
		}
	}

	protected void OnClickBodyToggle(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayUISound(UIConstants.UISound.button_basic);
			
			if (SingletonBase<CostumeItemManager>.Instance.GetEquipVisible(EquipmentParts.Armor) <= 0)
			{
				CostumeItemBase[] allOriEquipItem = SingletonBase<CostumeItemManager>.Instance.GetAllOriEquipItem();
				if (allOriEquipItem[(int)CostumeParts.Body] != null)
				{
					_previewEquipCostumeList[(int)CostumeParts.Body]._Value = allOriEquipItem[(int)CostumeParts.Body]._ItemCode;
				}
			}
			ProtocolManager.Instance.costumeProtocol.RequestEquipVisible(EquipmentParts.Armor, null);
		}
	}

	/// <summary>
	/// Undoes every preview: EquipRestore restores the manager and the preview list is zeroed.
	/// RefreshCostumeProcess then resyncs the screen. With every preview code now 0, each part's
	/// quick slot is reloaded from its original equip, and a part with no original is cleared.
	/// </summary>
	protected void OnClickCostumeReturn(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayUISound(UIConstants.UISound.button_basic);
			SingletonBase<CostumeItemManager>.Instance.EquipRestore();
			this.ClearPreviewEquipCostumeList();
			this.RefreshCostumeProcess();
			// Always false here, because the preview list was just cleared, so each of the three
			// reloads runs.
			if (!RefreshInstancePreviewModel(EquipmentParts.Weapon))
			{
				RefreshQuickSlot(EquipmentParts.Weapon, true);
			}
			if (!RefreshInstancePreviewModel(EquipmentParts.Helmet))
			{
				RefreshQuickSlot(EquipmentParts.Helmet, true);
			}
			if (!RefreshInstancePreviewModel(EquipmentParts.Armor))
			{
				RefreshQuickSlot(EquipmentParts.Armor, true);
			}
		}
	}

	/// <summary>
	/// A visible part plays frame "0" and a hidden part plays "1". Any other part value changes
	/// nothing.
	/// </summary>
	protected void ToggleImgChangeOfCostumeParts(CostumeParts type, bool visible)
	{
		
		switch (type)
		{
			case CostumeParts.Weapon:
				this._imgWeaponCostumeToggle.PlayAnim(visible ? "0" : "1");
				break;
			case CostumeParts.Head:
				this._imgHeadCostumeToggle.PlayAnim(visible ? "0" : "1");
				break;
			case CostumeParts.Body:
				this._imgBodyCostumeToggle.PlayAnim(visible ? "0" : "1");
				break;
		}
	}

	/// <summary>
	/// The text shrinks to size 20 once it is longer than 8 characters. For example, "12,345,678"
	/// (10 characters) gets 20, and "123,456" (7 characters) gets 24.
	/// </summary>
	protected void SetHS(string value)
	{
		this._txtHs.Text = value;
		if (_txtHs.Text.Length > 8)
		{
			this._txtHs.SetCharacterSize(20f);
		}
		else
		{
			this._txtHs.SetCharacterSize(24f);
		}
	}

	/// <summary>
	/// Copies the three stored flags onto the toggle images. Call it after changing
	/// _equiptCostumeToggleState, or the images keep the old state.
	/// </summary>
	protected void SetupToggleState()
	{
		this.ToggleImgChangeOfCostumeParts(CostumeParts.Weapon, this._equiptCostumeToggleState._wpCostumeToggleVisible);
		this.ToggleImgChangeOfCostumeParts(CostumeParts.Head, this._equiptCostumeToggleState._hdCostumeToggleVisible);
		this.ToggleImgChangeOfCostumeParts(CostumeParts.Body, this._equiptCostumeToggleState._bdCostumeToggleVisible);
	}

	/// <summary>
	/// Empties the scroll lists of one tab: one list for Costume, three for Clothes, none for Core.
	/// </summary>
	private void ClearList(UICostume.CostumeTabType type)
	{
		switch (type)
		{
			case CostumeTabType.Costume:
				this._costumeAssortmentList._scrollList.ClearList(true);
				break;
			case CostumeTabType.Clothes:
				this._costumeCollectionList._scrollWeaponList.ClearList(true);
				this._costumeCollectionList._scrollHeadList.ClearList(true);
				this._costumeCollectionList._scrollBodyList.ClearList(true);
				break;
			case CostumeTabType.Core:
				break;
		}
	}

	protected void OnClickBackGround(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayUISound(UIConstants.UISound.button_basic);
			// A background tap closes both popups and turns the set list back on.
			this._popupPartsInfo._transform.gameObject.SetActive(false);
			this._costumeAssortmentList._imgBg.controlIsEnabled = true;
			this._popupClothInfo._transform.gameObject.SetActive(false);
			this._isShowAssortMentPopup = false;
		}
	}

	/// <summary>
	/// Closes the set popup and looks up the set saved when the popup opened. On a match it shows a
	/// confirm popup with the set name and formatted price. Confirming asks the server to create
	/// one costume item per item in the set. When nothing matches, for example after a tab switch
	/// zeroed the code, nothing else happens.
	/// </summary>
	protected void OnClickBuy(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayUISound(UIConstants.UISound.button_basic);
			
			this._popupPartsInfo._transform.gameObject.SetActive(false);
			this._costumeAssortmentList._imgBg.controlIsEnabled = true;
			this._isShowAssortMentPopup = false;
			List<SetCostumeItemBase> setList = SingletonBase<SetCostumeItemManager>.Instance.SetItemList;
			for (int i = 0; i < setList.Count; i++)
			{
				if (setList[i]._ItemCode == this._requestBuyCostumeSet._Value)
				{
					float num = 0f;
					string empty = string.Empty;
					num = setList[i].PriceCashAos;
					string text = "\\ " + num;
					this.SetPriceText(ref empty, text, "\\ ".Length);
					string[] iconInfoKeys = new string[]
					{
						ItemTableInfo.GetItemInfo(setList[i]._ItemCode).ItemName,
						empty
					};
					// The delegate captures the loop variable i. The break right after Show keeps
					// i at the matched index, so the delegate later reads the right set.
					SystemPopupInfo info = new SystemPopupInfo(920881004, delegate
					{
						List<CostumeItemBase> list = new List<CostumeItemBase>();
						for (int j = 0; j < setList[i].ItemListInSet.Count; j++)
						{
							CostumeItemBase item = new CostumeItemBase(setList[i].ItemListInSet[j]);
							list.Add(item);
						}
						// Success is passed on as SUCCESS and failure as LAUNCH_FAILED, so a
						// failed request closes the screen through PurchaseCompletedCallback.
						ProtocolManager.Instance.costumeProtocol.RequestCreateCostume(list, string.Empty, delegate (bool isSuccess)
						{
							this.PurchaseCompletedCallback(isSuccess ? PurchaseManager.RESULT.SUCCESS : PurchaseManager.RESULT.LAUNCH_FAILED);
						});
					}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, iconInfoKeys);
					UISystemPopUp.Show(info, false);
					break;
				}
			}
		}
	}

	protected void OnClickMaintain(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayUISound(UIConstants.UISound.button_basic);
			
			this._popupPartsInfo._transform.gameObject.SetActive(false);
			this._costumeAssortmentList._imgBg.controlIsEnabled = true;
			this._isShowAssortMentPopup = false;
		}
	}

	protected void OnClickSoldOut(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayUISound(UIConstants.UISound.button_basic);
			
			this._popupPartsInfo._transform.gameObject.SetActive(false);
			this._costumeAssortmentList._imgBg.controlIsEnabled = true;
			this._isShowAssortMentPopup = false;
		}
	}

	/// <summary>
	/// Linear search of the set list by item code. It returns the first match, or null when no set
	/// has that code.
	/// </summary>
	protected SetCostumeItemBase GetCostumeAssortmentList(int _tableCode)
	{
		List<SetCostumeItemBase> setItemList = SingletonBase<SetCostumeItemManager>.Instance.SetItemList;
		for (int i = 0; i < setItemList.Count; i++)
		{
			if (setItemList[i]._ItemCode == _tableCode)
			{
				return setItemList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Hides the clothes popup and drops the shown item from every preview entry that holds its
	/// code. It then sends an equip request for the stored sequence and code with 1 as the third
	/// argument, where OnClickEquip passes the part instead.
	/// </summary>
	protected void OnClickDisarmaMent(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayUISound(UIConstants.UISound.button_basic);
			this._popupClothInfo._transform.gameObject.SetActive(false);
			SetClearPreviewItem(_requestCostumeCode._Value);
			ProtocolManager.Instance.costumeProtocol.RequestEquipCostume(this._requestCostumeSeq._Value, this._requestCostumeCode._Value, 1, null);
		}
	}

	/// <summary>
	/// Sends the sequence, code and part stored by the last ShowPopupClothesSlot, then hides the
	/// popup.
	/// </summary>
	protected void OnClickEquip(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayUISound(UIConstants.UISound.button_basic);
			ProtocolManager.Instance.costumeProtocol.RequestEquipCostume(this._requestCostumeSeq._Value, this._requestCostumeCode._Value, (int)_requestCostumeEquipedType, null);
			this._popupClothInfo._transform.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Opens the clothes popup for an owned costume and previews it on the hero. A code of 0 or
	/// less only clears the stored request code. The original equip for the part decides the
	/// button: no original or a different one shows Equip, and the same code shows Disarm. The rest
	/// runs only when the code is found in the part's list.
	/// </summary>
	public void ShowPopupClothesSlot(int _haveItemCode, HeroCostumePartsType _haveType)
	{
		if (_haveItemCode <= 0)
		{
			_requestCostumeCode._Value = 0;
			return;
		}
		// The part type's integer value indexes the original equip array, in the same weapon,
		// head, body order used elsewhere.
		CostumeItemBase[] allOriEquipItem = SingletonBase<CostumeItemManager>.Instance.GetAllOriEquipItem();
		CostumeItemBase costumeItemBase = allOriEquipItem[(int)_haveType];
		
		if(costumeItemBase == null)
		{
            this._popupClothInfo._btnDisarmament.gameObject.SetActive(false);
            this._popupClothInfo._btnEquip.gameObject.SetActive(true);
			this._popupClothInfo._txtEquip.Text = LocalizationUtil.GetMent(920281408);
        }
        else if(costumeItemBase._ItemCode == _haveItemCode)
        {
            this._popupClothInfo._btnDisarmament.gameObject.SetActive(true);
			this._popupClothInfo._btnEquip.gameObject.SetActive(false);
            this._popupClothInfo._txtDiarmament.Text = LocalizationUtil.GetMent(920281409);

		}
        else
        {
            this._popupClothInfo._btnDisarmament.gameObject.SetActive(false);
			this._popupClothInfo._btnEquip.gameObject.SetActive(true);
			this._popupClothInfo._txtEquip.Text = LocalizationUtil.GetMent(920281408);
		}
		// The part type picks which owned-costume list is searched for the code.
		List<CostumeItemBase> targetList = null;
		switch (_haveType)
		{
			case HeroCostumePartsType.Weapon:
				targetList = SingletonBase<CostumeItemManager>.Instance.WeaponList;
				break;
			case HeroCostumePartsType.Head:
				targetList = SingletonBase<CostumeItemManager>.Instance.HeadList;
				break;
			case HeroCostumePartsType.Body:
				targetList = SingletonBase<CostumeItemManager>.Instance.ArmorList;
				break;
		}
		CostumeItemBase targetCostumeItemBase = null;
		for (int i = 0; i < targetList.Count; i++)
		{
			if (targetList[i]._ItemCode == _haveItemCode)
			{
				targetCostumeItemBase = targetList[i];
				break;
			}
		}
		// When no owned costume has this code, only the buttons set above change, and the stored
		// request fields keep their earlier values.
		if (targetCostumeItemBase != null)
		{
			ItemTableInfo itemInfo = new ItemTableInfo(targetCostumeItemBase._ItemCode);
			PlayUISound(UIConstants.UISound.button_basic);
			this._popupClothInfo._transform.gameObject.SetActive(true);
			this._popupClothInfo._txtItemName.Text = itemInfo.ItemName;
			// Records the item as this part's preview and attaches or detaches it according to the
			// part's visibility, before the quick slot and the refresh below.
			PreviewItemAttachItem(itemInfo.EquipParts, targetCostumeItemBase._ItemCode);
			switch (itemInfo.EquipParts)
			{
				case EquipmentParts.Weapon:
					SetToggleWeponSlot(itemInfo.GradeInt, itemInfo.IconPathKey);
					break;
				case EquipmentParts.Helmet:
					SetToggleHeadSlot(itemInfo.GradeInt, itemInfo.IconPathKey);
					break;
				case EquipmentParts.Armor:
					SetToggleBodySlot(itemInfo.GradeInt, itemInfo.IconPathKey);
					break;
			}
			this.RefreshCostumeProcess();
			int gradeInt = itemInfo.GradeInt;
			StringBuilder stringBuilder = new StringBuilder();
			if (targetCostumeItemBase._remainTime == -1)
			{
				stringBuilder.Append(LocalizationUtil.GetMent(920281201));
				stringBuilder.Append(" ");
				stringBuilder.Append(LocalizationUtil.GetMent(920281203));
				this._popupClothInfo._txtItemTimeCount.Text = stringBuilder.ToString();
				stringBuilder.Length = 0;
			}
			// Items with core slots use the not-empty container, showing one core group for one
			// slot and two for two. Items without core slots use the empty container with a plain
			// icon. In both cases the three option rows are hidden.
			if (targetCostumeItemBase.SlotNum > 0)
			{
				this._popupClothInfo._collectionInfo._collectionNotEmpty._coreNotEmptyContainer.gameObject.SetActive(true);
				this._popupClothInfo._collectionInfo._collectionEmtpy._coreEmptyContainer.gameObject.SetActive(false);
				if (targetCostumeItemBase.SlotNum == 1)
				{
					this._popupClothInfo._collectionInfo._collectionNotEmpty._collectionCoreSlot1Group._coreSlot1Group.gameObject.SetActive(true);
					this._popupClothInfo._collectionInfo._collectionNotEmpty._collectionCoreSlot2Group._coreSlot2Group.gameObject.SetActive(false);
					this._popupClothInfo._collectionInfo._collectionNotEmpty._txtCoreOption1.gameObject.SetActive(true);
					this._popupClothInfo._collectionInfo._collectionNotEmpty._txtCoreOption2.gameObject.SetActive(false);
				}
				else if (targetCostumeItemBase.SlotNum == 2)
				{
					this._popupClothInfo._collectionInfo._collectionNotEmpty._collectionCoreSlot1Group._coreSlot1Group.gameObject.SetActive(false);
					this._popupClothInfo._collectionInfo._collectionNotEmpty._collectionCoreSlot2Group._coreSlot2Group.gameObject.SetActive(true);
					this.ChangeSimpleSprite(this._popupClothInfo._collectionInfo._collectionNotEmpty._collectionItemSlotGroup._imgItem, targetCostumeItemBase.ItemImg, 80, 80, false, null, true);
					this._popupClothInfo._collectionInfo._collectionNotEmpty._txtCoreOption1.gameObject.SetActive(true);
					this._popupClothInfo._collectionInfo._collectionNotEmpty._txtCoreOption2.gameObject.SetActive(true);
				}
				this._popupClothInfo._collectionInfo._collectionNotEmpty._collectionItemSlotGroup._imgItemGrade.PlayAnim(gradeInt.ToString());
				this._popupClothInfo._collectionInfo._collectionNotEmpty._txtItemName.Text = itemInfo.ItemName;
				this._popupClothInfo._collectionInfo._collectionNotEmpty._imgItemOption1.gameObject.SetActive(false);
				this._popupClothInfo._collectionInfo._collectionNotEmpty._txtItemOption1.gameObject.SetActive(false);
				this._popupClothInfo._collectionInfo._collectionNotEmpty._imgItemOption2.gameObject.SetActive(false);
				this._popupClothInfo._collectionInfo._collectionNotEmpty._txtItemOption2.gameObject.SetActive(false);
				this._popupClothInfo._collectionInfo._collectionNotEmpty._imgItemOption3.gameObject.SetActive(false);
				this._popupClothInfo._collectionInfo._collectionNotEmpty._txtItemOption3.gameObject.SetActive(false);
				
			}
			else
			{

				this._popupClothInfo._collectionInfo._collectionNotEmpty._coreNotEmptyContainer.gameObject.SetActive(false);
				this._popupClothInfo._collectionInfo._collectionEmtpy._coreEmptyContainer.gameObject.SetActive(true);
				this._popupClothInfo._collectionInfo._collectionEmtpy._uiItem.SetData(targetCostumeItemBase.ItemImg, 0, gradeInt,null);
				this._popupClothInfo._collectionInfo._collectionEmtpy._txtItemName.Text = itemInfo.ItemName;
				this._popupClothInfo._collectionInfo._collectionEmtpy._imgItemOption1.gameObject.SetActive(false);
				this._popupClothInfo._collectionInfo._collectionEmtpy._txtItemOption1.gameObject.SetActive(false);
				this._popupClothInfo._collectionInfo._collectionEmtpy._imgItemOption2.gameObject.SetActive(false);
				this._popupClothInfo._collectionInfo._collectionEmtpy._txtItemOption2.gameObject.SetActive(false);
				this._popupClothInfo._collectionInfo._collectionEmtpy._imgItemOption3.gameObject.SetActive(false);
				this._popupClothInfo._collectionInfo._collectionEmtpy._txtItemOption3.gameObject.SetActive(false);


			}
			// Saved for OnClickEquip and OnClickDisarmaMent.
			_requestCostumeCode._Value = targetCostumeItemBase._ItemCode;
			_requestCostumeSeq._Value = targetCostumeItemBase._ItemSequence;

			
			_requestCostumeEquipedType = itemInfo.EquipParts;
		}
	}

	/// <summary>
	/// Reloads one quick slot from the original equip at index 0, 1 or 2. When an original exists,
	/// its icon is shown and the toggle flag follows the server visibility. When none exists, the
	/// slot is cleared only if _clear is true. The toggle images are reapplied at the end.
	/// </summary>
	protected void RefreshQuickSlot(EquipmentParts _type,bool _clear = false)
	{
		int grad = 0;
		CostumeItemBase[] costumeItem = SingletonBase<CostumeItemManager>.Instance.GetAllOriEquipItem();
		switch (_type)
		{
			
			case EquipmentParts.Weapon:
				CostumeItemBase weaponCostumeItem = costumeItem[0];
				if(weaponCostumeItem != null)
				{
					grad = ItemTableInfo.GetItemInfo(weaponCostumeItem._ItemCode).GradeInt;
					SetToggleWeponSlot(grad, weaponCostumeItem.ItemImg);
					// A visibility of -1 or 0 means hidden. Any other value, for example 1, means
					// shown.
					int my = SingletonBase<CostumeItemManager>.Instance.GetEquipVisible(EquipmentParts.Weapon);
					if (my == -1 || my == 0)
					{
						_equiptCostumeToggleState._wpCostumeToggleVisible = false;
					}
					else
					{
						_equiptCostumeToggleState._wpCostumeToggleVisible = true;
					}
				}
				else if(_clear)
				{
					ClearWeponSlot();
				}
				break;
			case EquipmentParts.Helmet:
				CostumeItemBase headCostumeItem = costumeItem[1];
				if(headCostumeItem != null)
				{
					grad = ItemTableInfo.GetItemInfo(headCostumeItem._ItemCode).GradeInt;
					this.SetToggleHeadSlot(grad, headCostumeItem.ItemImg);
					int my = SingletonBase<CostumeItemManager>.Instance.GetEquipVisible(EquipmentParts.Helmet);
					if (my == -1 || my == 0)
					{
						_equiptCostumeToggleState._hdCostumeToggleVisible = false;
					}
					else
					{
						_equiptCostumeToggleState._hdCostumeToggleVisible = true;
					}
				}
				else if(_clear)
				{
					ClearHeadSlot();
				}
				break;
			case EquipmentParts.Armor:
				CostumeItemBase armorCostumeItem = costumeItem[2];
				if(armorCostumeItem != null)
				{
					grad = ItemTableInfo.GetItemInfo(armorCostumeItem._ItemCode).GradeInt;
					SetToggleBodySlot(grad, armorCostumeItem.ItemImg);
					int my = SingletonBase<CostumeItemManager>.Instance.GetEquipVisible(EquipmentParts.Armor);
					if (my == -1 || my == 0)
					{
						_equiptCostumeToggleState._bdCostumeToggleVisible = false;
					}
					else
					{
						_equiptCostumeToggleState._bdCostumeToggleVisible = true;
					}
				}
				else if(_clear)
				{
					ClearBodySlot();
				}
				break;
		}
		// Applied even when nothing changed, so the images always match the stored flags.
		this.SetupToggleState();
	}

	protected void RefreshQuickVisibleSlot(EquipmentParts _type)
	{
		if (this._isRequestEquiped)
		{
			switch (_type)
			{
				case EquipmentParts.Weapon:
					
					break;
				case EquipmentParts.Helmet:
					
					break;
				case EquipmentParts.Armor:
					
					break;
			}
			this._isRequestEquiped = false;
		}
	}

	/// <summary>
	/// Empties one quick slot icon and marks its toggle as hidden. The images change only on the
	/// next SetupToggleState.
	/// </summary>
	protected void SetQuickVisibleSlotClear(EquipmentParts _type)
	{
		switch(_type)
		{
			case EquipmentParts.Weapon:
				_uiItemWeapon.Clear();
				this._equiptCostumeToggleState._wpCostumeToggleVisible = false;
				break;
			case EquipmentParts.Helmet:
				_uiItemHead.Clear();
				this._equiptCostumeToggleState._hdCostumeToggleVisible = false;
				break;
			case EquipmentParts.Armor:
				_uiItemBody.Clear();
				this._equiptCostumeToggleState._bdCostumeToggleVisible = false;
				break;
		}
	}

	/// <summary>
	/// Clears the lists of the current tab only.
	/// </summary>
	protected void ResetScroll()
	{
		this.ClearList(this._curTabType);
	}

	/// <summary>
	/// Passes _clear as false, so parts with no original costume keep whatever their slot already
	/// shows.
	/// </summary>
	protected void InitQuickSlot()//최초 중앙 슬롯 갱신.
	{
		this.RefreshQuickSlot(EquipmentParts.Weapon);
		this.RefreshQuickSlot(EquipmentParts.Helmet);
		this.RefreshQuickSlot(EquipmentParts.Armor);
	}

	/// <summary>
	/// Removes focus from every slot in one list. The Costume tab uses the set list. The Clothes
	/// tab uses the list for the given part, and any other part changes nothing there.
	/// </summary>
	public void ClearFocus(CostumeTabType _tabType, EquipmentParts _partsType)
	{
		switch (_tabType)
		{
			case CostumeTabType.Costume:
				for (int i = 0; i < this._costumeAssortmentList._scrollList.Count; i++)
				{
					IUIListObject item = this._costumeAssortmentList._scrollList.GetItem(i);
					if (item != null)
					{
						UICostumeSlotRoot component = item.gameObject.GetComponent<UICostumeSlotRoot>();
						if (!(component == null))
						{
							UICostumeSlotBase uIAssortmentSlotBase = component._Slot;
							uIAssortmentSlotBase.SetFocus(false);
						}
					}
				}
				break;
			case CostumeTabType.Clothes:
				if (_partsType == EquipmentParts.Weapon)
				{
					for (int i = 0; i < this._costumeCollectionList._scrollWeaponList.Count; i++)
					{
						IUIListObject item = this._costumeCollectionList._scrollWeaponList.GetItem(i);
						if (item != null)
						{
							UICostumeClothSlotRoot component = item.gameObject.GetComponent<UICostumeClothSlotRoot>();
							if (!(component == null))
							{
								UICostumeClothSlotBase uICollectionSlotBase = component._Slot;
								uICollectionSlotBase.SetFocus(false);
							}
						}
					}
				}
				else if(_partsType == EquipmentParts.Helmet)
				{
					for (int i = 0; i < this._costumeCollectionList._scrollHeadList.Count; i++)
					{
						IUIListObject item = this._costumeCollectionList._scrollHeadList.GetItem(i);
						if (item != null)
						{
							UICostumeClothSlotRoot component = item.gameObject.GetComponent<UICostumeClothSlotRoot>();
							if (!(component == null))
							{
								UICostumeClothSlotBase uICollectionSlotBase = component._Slot;
								uICollectionSlotBase.SetFocus(false);
							}
						}
					}
				}
				else if(_partsType == EquipmentParts.Armor)
				{
					for (int i = 0; i < this._costumeCollectionList._scrollBodyList.Count; i++)
					{
						IUIListObject item = this._costumeCollectionList._scrollBodyList.GetItem(i);
						if (item != null)
						{
							UICostumeClothSlotRoot component = item.gameObject.GetComponent<UICostumeClothSlotRoot>();
							if (!(component == null))
							{
								UICostumeClothSlotBase uICollectionSlotBase = component._Slot;
								uICollectionSlotBase.SetFocus(false);
							}
						}
					}
				}
				break;
			case CostumeTabType.Core:
				break;
		}
	}

	protected void OnClickSubscriptionCancle(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		}
	}

	/// <summary>
	/// Inserts thousands separators into a price string, counting back from the end in groups of
	/// three and never writing at or before stopIndex, so a currency prefix stays untouched.
	/// Example: "\ 12000" with stopIndex 2 has length 7, so the first comma goes in at index 4,
	/// giving "\ 12,000". The next index is 1, which is not above 2, so the loop ends.
	/// </summary>
	private void SetPriceText(ref string returnValue, string price, int stopIndex = 0)
	{
		int num = price.Length - 3;
		// The step is 3, since a comma inserted at i leaves the digits before i in place. The loop
		// runs while i is still past the prefix.
		for (int i = num; stopIndex < i; i -= 3)
		{
			price = price.Insert(i, ",");
		}
		returnValue = price;
	}

	/// <summary>
	/// SUCCESS shows a confirmation popup. LAUNCH_FAILED closes the screen, and CONSUME_FAILED logs
	/// an error and closes it. Any other result does nothing.
	/// </summary>
	public void PurchaseCompletedCallback(PurchaseManager.RESULT result)
	{

		switch (result)
		{
			case PurchaseManager.RESULT.SUCCESS:
				UISystemPopUp.Show(new SystemPopupInfo(920881007, null, UISystemPopUp.ButtonTextCode.OK), false);
				break;
			case PurchaseManager.RESULT.LAUNCH_FAILED:
				this.Close();
				break;
			case PurchaseManager.RESULT.CONSUME_FAILED:
				UnityEngine.Debug.LogError("consume failed");
				this.Close();
				break;
		}
	}

	public override void HandleUpdate()
	{
		if(_isShowAssortMentPopup)
		{
			
		}
	}

	

	protected enum CostumePartInfo
	{
		CostumePartInfo_1 = 1,
		CostumePartInfo_2,
		CostumePartInfo_3
	}

	/// <summary>
	/// True when any part has a nonzero preview code that differs from its original equip, or has
	/// no original equip. For example, previews [A, 0, 0] with original weapon B give true, and
	/// with original weapon A give false.
	/// </summary>
	protected bool isEquipedPrevewCostume()
	{
		CostumeItemBase[] allOriEquipItem = SingletonBase<CostumeItemManager>.Instance.GetAllOriEquipItem();
		for (int i = 0; i < this._previewEquipCostumeList.Length; i++)
		{
			if (this._previewEquipCostumeList[i]._Value != 0)
			{
				if (allOriEquipItem[i] != null && allOriEquipItem[i]._ItemCode == this._previewEquipCostumeList[i]._Value)
					continue;
				return true;
			}
		}
		return false;

	}

	/// <summary>
	/// The return button is usable only while some preview actually differs from the original
	/// equip.
	/// </summary>
	protected void RefreshEquipedReturn()
	{
		this._btnCostumeReturn.controlIsEnabled = this.isEquipedPrevewCostume();
	}

	/// <summary>
	/// Sets every preview code to 0, meaning no part is previewed.
	/// </summary>
	protected void ClearPreviewEquipCostumeList()
	{
		for (int i = 0; i < this._previewEquipCostumeList.Length; i++)
		{
			this._previewEquipCostumeList[i]._Value = 0;
		}
	}

	protected void CheckRevertCostumePreviewList() 
	{
		CostumeItemBase[] allOriEquipItem = SingletonBase<CostumeItemManager>.Instance.GetAllOriEquipItem();
		for (int i = 0; i < this._previewEquipCostumeList.Length; i++)
		{
			if (allOriEquipItem[i] != null && allOriEquipItem[i]._ItemCode == this._previewEquipCostumeList[i]._Value)
			{
				this._previewEquipCostumeList[i]._Value = 0;
			}
		}
	}

	/// <summary>
	/// Shows the given icon and grade in the weapon quick slot. The head and body versions below do
	/// the same for their slots.
	/// </summary>
	protected void SetToggleWeponSlot(int _grad, int _imgPathKey)
	{
		this._uiItemWeapon.SetData(_imgPathKey, 0, _grad,null);
	}
	protected void SetToggleHeadSlot(int _grad, int _imgPathKey)
	{
		this._uiItemHead.SetData(_imgPathKey, 0, _grad, null);
	}
	protected void SetToggleBodySlot(int _grad, int _imgPathKey)
	{
		this._uiItemBody.SetData(_imgPathKey, 0, _grad, null);
	}
	/// <summary>
	/// Empty the quick slot icons without touching the toggle flags.
	/// </summary>
	protected void ClearWeponSlot()
	{
		this._uiItemWeapon.Clear();
	}
	protected void ClearHeadSlot()
	{
		this._uiItemHead.Clear();
	}
	protected void ClearBodySlot()
	{
		this._uiItemBody.Clear();
	}
	/// <summary>
	/// Show or hide one part's preview mark. RefreshPreviewMark is their main caller.
	/// </summary>
	private void SetToggleWeponSlotPreviewMark( bool _visible)
	{
		this._imgWeaponPreviewMark.gameObject.SetActive(_visible);
	}
	private void SetToggleHeadSlotPreviewMark(bool _visible)
	{
		this._imgHeadPreviewMark.gameObject.SetActive(_visible);
	}

	private void SetToggleBodySlotPreviewMark(bool _visible)
	{
        this._imgBodyPreviewMark.gameObject.SetActive(_visible);
	}

	/// <summary>
	/// For each part, the mark is shown when the preview code is nonzero and either no original
	/// exists or the original's code differs. isDirty is reset after each part, so parts don't
	/// affect each other.
	/// </summary>
	private void RefreshPreviewMark()
	{
		bool isDirty = false;
		CostumeItemBase[] allOriEquipItem = SingletonBase<CostumeItemManager>.Instance.GetAllOriEquipItem();

		for (int i = 0; i < this._previewEquipCostumeList.Length; i++)
		{
			CostumeItemBase costumeItemBase = allOriEquipItem[i];

			if (_previewEquipCostumeList[i]._Value != 0)
			{
				if (costumeItemBase == null)
				{
					isDirty = true;
				}
				else
				{
					if(costumeItemBase._ItemCode != _previewEquipCostumeList[i]._Value)
					{
						isDirty = true;
					}
				}
			}
			// Index 0 drives the weapon mark, 1 the head mark and 2 the body mark.
			if(i == (int)CostumeParts.Weapon)
			{
				SetToggleWeponSlotPreviewMark(isDirty);
			}
			else if(i == (int)CostumeParts.Head)
			{
				SetToggleHeadSlotPreviewMark(isDirty);
			}
			else if(i== (int)CostumeParts.Body)
			{
				SetToggleBodySlotPreviewMark(isDirty);
			}
			isDirty = false;
		}
	}

	/// <summary>
	/// Applies every nonzero preview to the manager: the item is attached when the part is visible
	/// and detached otherwise. It also updates the toggle flags. When a part turns from hidden to
	/// shown, its quick slot takes the original item's icon. The toggle images are reapplied at the
	/// end.
	/// </summary>
	private void RefreshInstancePreviewModel()
	{
		for(int i = 0 ; i < this._previewEquipCostumeList.Length;i++)
		{
			if(this._previewEquipCostumeList[i]._Value != 0)
			{
				// The part type's integer value matches the preview index, weapon 0, head 1 and
				// body 2.
				CostumeItemBase costumeItemBase = SingletonBase<CostumeItemManager>.Instance.GetOriEquipItem((HeroCostumePartsType)i);//원본 코스튬 아이템 가져옴.
				if(i == (int)CostumeParts.Weapon) 
				{
					
					int my = SingletonBase<CostumeItemManager>.Instance.GetEquipVisible(EquipmentParts.Weapon);
					// Weapon and head attach for any visibility of 1 or more.
					if(my >= 1)
					{
						SingletonBase<CostumeItemManager>.Instance.CheatAttachItem(_previewEquipCostumeList[i]._Value, EquipmentParts.Weapon);
					}
					else
					{
						SingletonBase<CostumeItemManager>.Instance.CheatDetachItem(EquipmentParts.Weapon);
					}
					if (my == -1 || my == 0)
					{
						_equiptCostumeToggleState._wpCostumeToggleVisible = false;
					}
					else
					{
                        // The icon is reloaded only on the hidden-to-shown change, and only when
                        // an original item exists.
                        if (!_equiptCostumeToggleState._wpCostumeToggleVisible)
                        {
                            if (costumeItemBase != null)
                            {
                                SetToggleWeponSlot(ItemTableInfo.GetItemInfo(costumeItemBase._ItemCode).GradeInt, ItemTableInfo.GetItemInfo(costumeItemBase._ItemCode).IconPathKey);
                            }
                        }
                        _equiptCostumeToggleState._wpCostumeToggleVisible = true;
                    }
				}
				else if(i == (int)CostumeParts.Head)
				{
					
					int my = SingletonBase<CostumeItemManager>.Instance.GetEquipVisible(EquipmentParts.Helmet);
					if (my >= 1)
					{
						SingletonBase<CostumeItemManager>.Instance.CheatAttachItem(_previewEquipCostumeList[i]._Value, EquipmentParts.Helmet);
					}
					else
					{
						SingletonBase<CostumeItemManager>.Instance.CheatDetachItem(EquipmentParts.Helmet);
					}
					if (my == -1 || my == 0)
					{
						_equiptCostumeToggleState._hdCostumeToggleVisible = false;
					}
					else
					{
						if (!_equiptCostumeToggleState._hdCostumeToggleVisible)
						{
                            if (costumeItemBase != null)
                            {
                                SetToggleHeadSlot(ItemTableInfo.GetItemInfo(costumeItemBase._ItemCode).GradeInt, ItemTableInfo.GetItemInfo(costumeItemBase._ItemCode).IconPathKey);
                            }
                        }
						_equiptCostumeToggleState._hdCostumeToggleVisible = true;
					}
				}
				else if (i == (int)CostumeParts.Body)
				{
					
					int my = SingletonBase<CostumeItemManager>.Instance.GetEquipVisible(EquipmentParts.Armor);
					
					// Armor attaches only when visibility is exactly 1. A value of 2 detaches it,
					// while weapon and head would attach.
					if(my == 1)
					{
						SingletonBase<CostumeItemManager>.Instance.CheatAttachItem(_previewEquipCostumeList[i]._Value, EquipmentParts.Armor);
					}
					else
					{
						SingletonBase<CostumeItemManager>.Instance.CheatDetachItem(EquipmentParts.Armor);
					}
					if (my == -1 || my == 0)
					{
						_equiptCostumeToggleState._bdCostumeToggleVisible = false;
					}
					else
					{
						if (!_equiptCostumeToggleState._bdCostumeToggleVisible)
						{
                            if (costumeItemBase != null)
                            {
                                SetToggleBodySlot(ItemTableInfo.GetItemInfo(costumeItemBase._ItemCode).GradeInt, ItemTableInfo.GetItemInfo(costumeItemBase._ItemCode).IconPathKey);
                            }
                        }
                        _equiptCostumeToggleState._bdCostumeToggleVisible = true;
					}
				}
			}
		}
		// Runs even when no preview is set, which reapplies the stored flags.
		SetupToggleState();
	}

	/// <summary>
	/// True when the part has a nonzero preview code, false otherwise, and also false for a part
	/// other than weapon, helmet or armor. Callers reload the quick slot from the original equip
	/// only when this is false.
	/// </summary>
	private bool RefreshInstancePreviewModel(EquipmentParts part)
	{
		bool necessityClear = false;
		switch (part)
		{
			case EquipmentParts.Weapon:
				if(_previewEquipCostumeList[(int)CostumeParts.Weapon]._Value == 0)
				{
					necessityClear = false;
				}
				else
				{
					necessityClear = true;
				}
				break;
			case EquipmentParts.Helmet:
				if (_previewEquipCostumeList[(int)CostumeParts.Head]._Value == 0)
				{
					necessityClear = false;
				}
				else
				{
					necessityClear = true;
				}
				break;
			case EquipmentParts.Armor:
				if (_previewEquipCostumeList[(int)CostumeParts.Body]._Value == 0)
				{
					necessityClear = false;
				}
				else
				{
					necessityClear = true;
				}
				break;
		}
		return necessityClear;
	}

	/// <summary>
	/// Attaches the item when the part's visibility is exactly 1 and detaches it otherwise. In both
	/// cases the code is recorded as the preview, with Helmet mapped to the Head index and Armor to
	/// the Body index.
	/// </summary>
	private void PreviewItemAttachItem(EquipmentParts _type,int _itemcode)
	{
		int my = SingletonBase<CostumeItemManager>.Instance.GetEquipVisible(_type);
		if (my == 1)
		{
			SingletonBase<CostumeItemManager>.Instance.CheatAttachItem(_itemcode, _type);
		}
		else
		{
			SingletonBase<CostumeItemManager>.Instance.CheatDetachItem(_type);
		}
		switch (_type)
		{

			case EquipmentParts.Weapon:
				_previewEquipCostumeList[(int)CostumeParts.Weapon]._Value = _itemcode;
				break;
			case EquipmentParts.Helmet:
				_previewEquipCostumeList[(int)CostumeParts.Head]._Value = _itemcode;
				break;
			case EquipmentParts.Armor:
				_previewEquipCostumeList[(int)CostumeParts.Body]._Value = _itemcode;
				break;
		}
	}

	/// <summary>
	/// Zeroes every entry equal to the code, so duplicates are all cleared. A code found nowhere
	/// changes nothing.
	/// </summary>
	private void SetClearPreviewItem(int _code)
	{
		for (int i = 0; i < this._previewEquipCostumeList.Length; i++)
		{
			if (this._previewEquipCostumeList[i]._Value == _code)
			{
				this._previewEquipCostumeList[i]._Value = 0;
			}
		}
	}

	/// <summary>
	/// The order matters. The return button and marks only read the preview list,
	/// RefreshInstancePreviewModel then changes the manager's attachments, and RefreshPreviewModel
	/// last rebuilds the meshes from that new state.
	/// </summary>
	private void RefreshCostumeProcess()
	{
		this.RefreshEquipedReturn();
		this.RefreshPreviewMark();
		this.RefreshInstancePreviewModel();
		this.RefreshPreviewModel();
	}

	//원소 탭
	private struct TabListCostume
	{
		/// <summary>
		/// Root of the set tab. SetTabContainerSelect shows and hides it.
		/// </summary>
		public Transform _tabCostume;//원소 탭 컨테이너
		public BTButton _imgBg;
		public BTButton _imgFrame;//IMG 프레임
		public UIScrollList _scrollList;//스크롤 리스트
	}
	//도감 탭.
	private struct TabListClothes
	{
		/// <summary>
		/// Root of the clothes tab. SetTabContainerSelect shows and hides it, and the clothes popup
		/// is found under it.
		/// </summary>
		public Transform _tabClothesContainer;// 도감 탭 전체 컨테이너
		public BTButton _btnListContainer;//스크롤 전체 슬롯 컨테이너.
		public BTButton _btnWeapon;//첫번째 무기 타입
		public UIScrollList _scrollWeaponList;//첫번째 무기 타입 스크롤.
		public PackedSprite _iconCharacterClassType;//캐릭터 클래스 타입.
		public BTButton _btnHead;//두번째 페이스(헤드) 타입
		public UIScrollList _scrollHeadList;//두번째 스크롤.
		public BTButton _btnBody;//세번째 컨테이너
		public UIScrollList _scrollBodyList;//세번째 스크롤 리스트.
	}

	/// <summary>
	/// Button, image and label of one tab. The image's frame marks the selected tab with "1" and
	/// the others with "0".
	/// </summary>
	private struct CostumeTab
	{
		public UIButton _btnTab;
		public PackedSprite _imgTab;
		public SpriteText _txtTab;
	}

	/// <summary>
	/// Whether each quick slot's costume is shown. All flags start false.
	/// </summary>
	protected struct EquiptCostumeSlotToggle
	{
		public bool _wpCostumeToggleVisible;//무기 슬롯 코스튬 토글 상태
		public bool _hdCostumeToggleVisible;//머리 슬롯 코스튬 토근 상태
		public bool _bdCostumeToggleVisible;//갑옷 슬롯 코스튬 토글 상태
	}

	/// <summary>
	/// Indexes into _previewEquipCostumeList and the original equip array. End is the count, 3.
	/// </summary>
	public enum CostumeParts
	{
		Weapon,
		Head,
		Body,
		End
	}

	/// <summary>
	/// Indexes _uiTab, and each name below End forms the tab's child object names, such as
	/// "_btnTabClothes".
	/// </summary>
	public enum CostumeTabType
	{
		Costume,
		Clothes,
	    Core,
		End
	}

	/// <summary>
	/// Widget references for the set popup, filled once by InitCostumeAssortmentInfoPopup.
	/// </summary>
	public struct CostumeAssortMentSlotInfo
	{
		public Transform _transform;//전체 컨테이너
		public Transform _leftCenterContainer;//왼쪽 컨테이너
		public Transform _rightCenterContainer;//오른쪽 컨테이너
		public Transform _topCenterContainer;//윔 컨테이너
		public Transform _bottomCenterContainer;//바텀 컨테이너;
		public Transform _btnCostumeSetBuyContainer;//위치 변화 컨테이너
		public Transform _costumeDateExpirationContainer;//위치 변화.
		/// <summary>
		/// Texts, buttons and the three parts blocks written by ShowPopupAssortMentSlot.
		/// </summary>
		public AssortMentInfo _targetInfo;

		public struct AssortMentInfo
		{
			public SpriteText _txtCostumeName;
			public SpriteText _txtDateExpiration;
			public UIButton _btnInputBlock;//인풋블락 킹
			public BTButton _imgBg;
			public UIButton _btnBuy;//구매하기 버튼
			public UIButton _btnMaintain;//유지중 버튼
			public UIButton _btnSoldOut;//품절 버튼;
			public SpriteText _txtAssortMentsSellState;//특가상품 구매 상태.
			public SpriteText _txtAssortMentsLimited;//한정특가일때만 보임.
			public SpriteText _txtFromAssortMentsLimited;//한정특가시 기간 from;
			public SpriteText _txtAssortMentsLimitedCountDown;//한정특가 시간
			public SimpleSprite _imgCostumeSet;//이미지 세트
			/// <summary>
			/// Parts blocks 1 to 3 take the first to third code of the set, in order.
			/// </summary>
			public AssortMentParts _partsInfo1;
			public AssortMentParts _partsInfo2;
			public AssortMentParts _partsInfo3;
		}
		public struct AssortMentParts
		{
			public Transform _costumePartsContainer;//컨테이너 전체.
			public Transform _leftContainer;//왼쪽 컨테이너
			public Transform _rightContainer;//오른쪽 컨테이너
			public SpriteText _txtAssortMentPartsName;
			/// <summary>
			/// Both core slot groups are hidden each time the popup is shown.
			/// </summary>
			public AssortMentCore1Slot _coreSlotInfo1;//코어 슬롯
			public AssortMentCore2Slot _coreSlotInfo2;//코어 슬롯
			public AssortMentItemSlot _itemSlotInfo;//외형 슬롯
			public AssortMentItemDiscription _partsDiscriptionInfo1;
			public AssortMentItemDiscription _partsDiscriptionInfo2;
			public AssortMentItemDiscription _partsDiscriptionInfo3;
		}

		public struct AssortMentCore1Slot
		{
			public Transform _coreSlotContainer;
			public Transform _coreSlot1;
			public SimpleSprite _imgItem1;
		}

		public struct AssortMentCore2Slot
		{
			public Transform _coreSlotContainer;
			public Transform _coreSlot1;
			public Transform _coreSlot2;
			public SimpleSprite _imgItem1;
			public SimpleSprite _imgItem2;
		}
		 public struct AssortMentItemSlot
		{
			 public Transform _iconSlotContainer;
			 public UIItem _uiItem;
		}
		public struct AssortMentItemDiscription
		{
			public Transform _discriptionContainer;
			public SpriteText _txtOption;
		}
	}

	/// <summary>
	/// Widget references for the clothes popup, filled once by InitCostumeClothesInfoPopup.
	/// </summary>
	public struct CostumeCollectionSlotInfo
	{
		public Transform _transform;
		public SpriteText _txtItemName;//이름
		public SpriteText _txtItemTimeCount;//기간
		public UIButton _btnDisarmament;
		public UIButton _btnEquip;
		public SpriteText _txtEquip;
		public SpriteText _txtDiarmament;
		public BTButton _imgBg;
		public UIButton _btnBlockInput;
		public CollectionInfo _collectionInfo;

		public struct CollectionInfo
		{
			/// <summary>
			/// Only one of these two containers is shown at a time, chosen by whether the item has
			/// core slots.
			/// </summary>
			public CollectionEmpty _collectionEmtpy;
			public CollectionNotEmpty _collectionNotEmpty;
		}
		public struct CollectionEmpty
		{
			public Transform _coreEmptyContainer;
            public PackedSprite _imgItemSlotBg;
            public UIItem _uiItem;
            public SpriteText _txtItemName;
			public PackedSprite _imgItemOption1;
			public PackedSprite _imgItemOption2;
			public PackedSprite _imgItemOption3;
			public SpriteText _txtItemOption1;
			public SpriteText _txtItemOption2;
			public SpriteText _txtItemOption3;
		}
		public struct CollectionNotEmpty
		{
			public Transform _coreNotEmptyContainer;
			public SpriteText _txtCoreName;
			public SpriteText _txtCoreOption1;
			public SpriteText _txtCoreOption2;
			public PackedSprite _imgCoreOption1;
			public PackedSprite _imgCoreOption2;
			public SpriteText _txtItemName;
			public SpriteText _txtItemOption1;
			public SpriteText _txtItemOption2;
			public SpriteText _txtItemOption3;
			public PackedSprite _imgItemOption1;
			public PackedSprite _imgItemOption2;
			public PackedSprite _imgItemOption3;
			public CollectionCoreSlot1Group _collectionCoreSlot1Group;
			public CollectionCoreSlot2Group _collectionCoreSlot2Group;
			public CollectionItemSlotGroup _collectionItemSlotGroup;

			public struct CollectionCoreSlot1Group
			{
				public Transform _coreSlot1Group;
				public SimpleSprite _imgSlot1;
			}
			public struct CollectionCoreSlot2Group
			{
				public Transform _coreSlot2Group;
				public SimpleSprite _imgSlot1;
				public SimpleSprite _imgSlot2;
			}
			public struct CollectionItemSlotGroup
			{
				public Transform _itemSlotGroup;
				public SimpleSprite _imgItem;
				public PackedSprite _imgItemGrade;
			}
		}
	}
	/// <summary>
	/// Passed to ShowPopupAssortMentSlot together with the button state.
	/// </summary>
	public enum AssortmentSlotIconState
	{
		Normal,
		Limited
	}

	/// <summary>
	/// Picks which single button the set popup shows. Only Buy saves the set for OnClickBuy and
	/// shows a price.
	/// </summary>
	public enum AssortmentSlotButtonState
	{
		Buy,
		Maintain,
		SoldOut
	}
}
