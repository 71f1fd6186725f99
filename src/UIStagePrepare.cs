/*
 * Runs a stage preparation screen. It shows stage details, replay rewards, paid bless options,
 * mission status and 3D previews of the player and an optional partner, then starts the stage
 * alone or after a two-player ready exchange. Create builds the container and Setup runs the Set*
 * fillers in a fixed order. SetPlayerInfo starts loading the player's model, and the SetOtherInfo
 * coroutine waits for that load before it draws the partner slot. The nested slot classes report
 * back through the parent, and the two bless slots trigger a parent check on their combined price.
 * Update recomputes the Start button every frame and finishes any close that was waiting for both
 * preview models to load.
 */
using OBTARIX;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class UIStagePrepare : UIContainerBase
{
	/// <summary>
	/// Single hides the partner panel, the random and invite buttons and the party bonus marks, and
	/// shows the instant panel. In Multi, Start does nothing until a partner sequence is set.
	/// </summary>
	public enum StageType
	{
		Single,
		Multi
	}

	/// <summary>
	/// One replay-reward cell in the reward panel. SetChild binds its widgets by child name, and
	/// SetText reads its own replay tier from the reward row.
	/// </summary>
	protected class ClearRewardSlot
	{
		/// <summary>
		/// Used only to swap item images through ChangeSimpleSprite, so it must be set before an
		/// item reward is shown.
		/// </summary>
		protected UIStagePrepare _uiParent;

		public Transform _container;

		public PackedSprite _imgComplete;

		public SpriteText _txtRewardName;

		public SpriteText _txtRewardValue;

		public PackedSprite _imgRewardIcon;

		public SimpleSprite _imgRewardItem;

		/// <summary>
		/// Zero-based tier index; table keys use index + 1.
		/// </summary>
		private int _index;

		private int _stageCode;

		private string _stageName;

		/// <summary>
		/// Plays needed for this tier, read from column replay{n}_count.
		/// </summary>
		private int _replayCount;

		/// <summary>
		/// The reward fields hold whichever positive reward column SetText matched last.
		/// </summary>
		private string _rewardItemName;

		private int _rewardItemType;

		private int _rewardItemCode;

		private int _rewardItemAmount;

		/// <summary>
		/// Leaves every widget null and no parent set, so SetChild and a parent are needed before
		/// SetText.
		/// </summary>
		public ClearRewardSlot()
		{
		}

		public ClearRewardSlot(UIStagePrepare uiParent, Transform parent, string name)
		{
			_uiParent = uiParent;
			SetChild(parent, name);
		}

		public void SetChild(Transform parent, string name)
		{
			// If the named child is missing, the widgets stay null. The stored reward values below
			// are reset either way.
			_container = parent.FindChild(name);
			if (_container != null)
			{
				_imgComplete = UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgComplete");
				_txtRewardName = UIContainerRoot.FindChildComponent<SpriteText>(_container, "_txtRewardName");
				_txtRewardValue = UIContainerRoot.FindChildComponent<SpriteText>(_container, "_txtRewardCount");
				if (_txtRewardValue != null)
				{
					// The icon and the item image are children of the count text, so they are
					// looked up only when that text exists.
					_imgRewardIcon = UIContainerRoot.FindChildComponent<PackedSprite>(_txtRewardValue.transform, "_imgRewardIcon");
					_imgRewardItem = UIContainerRoot.FindChildComponent<SimpleSprite>(_txtRewardValue.transform, "_imgRewardItem");
				}
			}
			_stageName = string.Empty;
			_replayCount = 0;
			_rewardItemName = string.Empty;
			_rewardItemType = 0;
			_rewardItemCode = 0;
			_rewardItemAmount = 0;
		}

		/// <summary>
		/// Fills the cell for replay tier index + 1 of reward row rewardCode. The required play
		/// count comes from replay{n}_count, and the complete mark shows once replay reaches it.
		/// The reward comes from the six replay{n}_* columns. For index 0, replay 4 and
		/// replay1_count 3, the keys are replay1_count, replay1_gold and so on, and the mark shows
		/// because 4 &gt;= 3.
		/// </summary>
		public void SetText(int index, int stageCode, int rewardCode, int replay)
		{
			_index = index;
			_stageCode = stageCode;
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat("replay{0}", _index + 1);
			// text keeps the "replay{n}" prefix for every column key. The builder then continues
			// with "_count" to form the requirement key.
			string text = stringBuilder.ToString();
			stringBuilder.Append("_count");
			_replayCount = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(rewardCode, stringBuilder.ToString());
			bool flag = replay >= _replayCount;
			stringBuilder.Length = 0;
			// Two localized templates: one combines the stage name with the required count, and
			// the cell title uses the count alone.
			Constants.StringReplace stringReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920202107), new string[2] { LocalizationUtil.FindName(_stageCode), _replayCount.ToString() });
			_stageName = stringReplace._NewText;
			stringReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920202104), new string[1] { _replayCount.ToString() });
			_txtRewardName.Text = stringReplace._NewText;
			_imgComplete.gameObject.SetActive(flag);
			// Both images start hidden, and each matching reward case turns on the one it needs.
			_imgRewardIcon.gameObject.SetActive(false);
			_imgRewardItem.gameObject.SetActive(false);
			// The position in this array picks the switch case below, so the order must match
			// cases 0 to 5.
			string[] array = new string[6] { "gold", "gem", "ticket", "hp", "mp", "cash_item_code" };
			for (int i = 0; i < array.Length; i++)
			{
				stringBuilder.Length = 0;
				stringBuilder.AppendFormat("{0}_{1}", text, array[i]);
				// HasData lets a reward row omit columns. Columns with zero or negative values are
				// skipped.
				if (SingletonGameObjectBase<DataTable>.Instance.HasData(rewardCode, stringBuilder.ToString()))
				{
					int num = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(rewardCode, stringBuilder.ToString());
					if (num <= 0)
					{
						continue;
					}
					// When several columns are positive, each later match overwrites the name,
					// type, code, amount and value text. An image turned on by an earlier match
					// stays on.
					switch (i)
					{
					// Gold is formatted through GetRewardString, while the other amounts use plain
					// ToString. Icon rewards play the animation named by their column suffix.
					case 0:
						_rewardItemName = LocalizationUtil.GetMent(920254102);
						_rewardItemType = 2;
						_rewardItemCode = 0;
						_rewardItemAmount = num;
						_imgRewardIcon.gameObject.SetActive(true);
						_imgRewardIcon.PlayAnim(array[i]);
						_txtRewardValue.Text = GameUtil.GetRewardString(_rewardItemAmount);
						break;
					case 1:
						_rewardItemName = LocalizationUtil.GetMent(920254101);
						_rewardItemType = 1;
						_rewardItemCode = 0;
						_rewardItemAmount = num;
						_imgRewardIcon.gameObject.SetActive(true);
						_imgRewardIcon.PlayAnim(array[i]);
						_txtRewardValue.Text = _rewardItemAmount.ToString();
						break;
					case 2:
						_rewardItemName = LocalizationUtil.GetMent(920254103);
						_rewardItemType = 0;
						_rewardItemCode = 0;
						_rewardItemAmount = num;
						_imgRewardIcon.gameObject.SetActive(true);
						_imgRewardIcon.PlayAnim(array[i]);
						_txtRewardValue.Text = _rewardItemAmount.ToString();
						break;
					// The hp and mp columns map to fixed item codes, the same two codes
					// SetPlayerPotion looks up for the potion slots, and item rewards use type 12.
					case 3:
						_rewardItemName = ItemTableInfo.GetItemInfo(100210008).ItemName;
						_rewardItemType = 12;
						_rewardItemCode = 100210008;
						_rewardItemAmount = num;
						_imgRewardItem.gameObject.SetActive(true);
						_uiParent.ChangeSimpleSprite(_imgRewardItem, UIConstants.UIConst.GetItemImagePathKey(100210008), 60, 60);
						_txtRewardValue.Text = _rewardItemAmount.ToString();
						break;
					case 4:
						_rewardItemName = ItemTableInfo.GetItemInfo(100210009).ItemName;
						_rewardItemType = 12;
						_rewardItemCode = 100210009;
						_rewardItemAmount = num;
						_imgRewardItem.gameObject.SetActive(true);
						_uiParent.ChangeSimpleSprite(_imgRewardItem, UIConstants.UIConst.GetItemImagePathKey(100210009), 60, 60);
						_txtRewardValue.Text = _rewardItemAmount.ToString();
						break;
					// In this column the value is an item code, not an amount. The amount comes
					// from replay{n}_cash_item_count, and the name and image follow that code.
					case 5:
						stringBuilder.Length = 0;
						stringBuilder.AppendFormat("{0}_cash_item_count", text);
						_rewardItemType = 12;
						_rewardItemCode = num;
						_rewardItemAmount = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(rewardCode, stringBuilder.ToString());
						_rewardItemName = ItemTableInfo.GetItemInfo(_rewardItemCode).ItemName;
						_imgRewardItem.gameObject.SetActive(true);
						_uiParent.ChangeSimpleSprite(_imgRewardItem, UIConstants.UIConst.GetItemImagePathKey(_rewardItemCode), 60, 60);
						_txtRewardValue.Text = _rewardItemAmount.ToString();
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// One paid pre-stage buff. SetBless shows its name, icon and price, taps toggle its select
	/// mark, and each toggle calls the parent's callback so both slots' combined price can be
	/// checked.
	/// </summary>
	protected class BlessSlot
	{
		protected UIStagePrepare _uiParent;

		public Transform _container;

		public UIButton _btnBless;

		public SpriteText _txtBlessPrice;

		public SpriteText _txtBlessName;

		public PackedSprite _imgSelect;

		public SimpleSprite _imgIcon;

		public PackedSprite _imgGold;

		/// <summary>
		/// Read by GetBuff1Code and GetBuff2Code when the slot is selected.
		/// </summary>
		public int _blessCode;

		private int _blessPrice;

		/// <summary>
		/// The parent's validation callback. It is null when the container is missing, and both
		/// SetBless and OnClickBless skip a null callback.
		/// </summary>
		private Action _blessSelectEvent;

		public BlessSlot()
		{
		}

		public BlessSlot(UIStagePrepare uiParent, Transform parent, string name, Action blessSelectEvent)
		{
			_uiParent = uiParent;
			SetChild(parent, name, blessSelectEvent);
		}

		public void SetChild(Transform parent, string name, Action blessSelectEvent)
		{
			_container = parent.FindChild(name);
			if (_container != null)
			{
				_btnBless = UIContainerRoot.AddInputDelegate<UIButton>(_container, "_btnBless", OnClickBless);
				_txtBlessPrice = UIContainerRoot.FindChildComponent<SpriteText>(_container, "_txtBlessPrice");
				_txtBlessName = UIContainerRoot.FindChildComponent<SpriteText>(_container, "_txtBlessName");
				_imgSelect = UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgSelect");
				_imgIcon = UIContainerRoot.FindChildComponent<SimpleSprite>(_container, "_imgIcon");
				_imgGold = UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgGold");
				_blessSelectEvent = blessSelectEvent;
			}
			else
			{
				_blessSelectEvent = null;
			}
		}

		/// <summary>
		/// A positive price shows the gold mark, leaves the slot unselected and prints the grouped
		/// price, e.g. 1500 as "1,500" under a comma-grouping culture. A price of zero or less
		/// preselects the slot, runs the parent check and shows a localized yellow label instead of
		/// a number. Either way the icon is swapped for the buff's image.
		/// </summary>
		public void SetBless(int code, int price)
		{
			_blessCode = code;
			_blessPrice = price;
			_txtBlessName.Text = LocalizationUtil.FindName(code);
			if (_blessPrice > 0)
			{
				_imgGold.gameObject.SetActive(true);
				SetSelect(false);
				_txtBlessPrice.transform.localPosition = new Vector3(55f, -25f, -10f);
				_txtBlessPrice.SetAnchor(SpriteText.Anchor_Pos.Middle_Left);
				_txtBlessPrice.SetCharacterSize(35f);
				_txtBlessPrice.SetColor(new Color(1f, 1f, 1f));
				_txtBlessPrice.Text = _blessPrice.ToString("N0");
			}
			else
			{
				_imgGold.gameObject.SetActive(false);
				SetSelect(true);
				if (_blessSelectEvent != null)
				{
					// The parent check reads both bless slots. The parent creates both in SetChild
					// before Setup calls SetBless, so both exist when this runs.
					_blessSelectEvent();
				}
				_txtBlessPrice.transform.localPosition = new Vector3(90f, -25f, -10f);
				_txtBlessPrice.SetAnchor(SpriteText.Anchor_Pos.Middle_Right);
				_txtBlessPrice.SetCharacterSize(30f);
				_txtBlessPrice.SetColor(new Color(1f, 1f, 0f));
				_txtBlessPrice.Text = LocalizationUtil.GetMent(920202208);
			}
			_uiParent.ChangeSimpleSprite(_imgIcon, UIConstants.UIConst.GetBuffImagePathKey(code), 88, 88);
		}

		/// <summary>
		/// A tap flips the selection from the mark's current state and then validates. Validation
		/// can deselect the slot again straight away if the total is rejected.
		/// </summary>
		protected void OnClickBless(ref POINTER_INFO ptr)
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
				UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
				UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);
				SetSelect(!_imgSelect.gameObject.activeInHierarchy);
				if (_blessSelectEvent != null)
				{
					_blessSelectEvent();
				}
			}
		}

		public int GetPrice()
		{
			return _blessPrice;
		}

		public bool IsSelect()
		{
			// Selection is read from activeInHierarchy, so it reports false while any parent of
			// the mark is inactive.
			return _imgSelect.gameObject.activeInHierarchy;
		}

		public void SetSelect(bool isSelect)
		{
			_imgSelect.gameObject.SetActive(isSelect);
		}
	}

	/// <summary>
	/// One character panel (name plate, HS text, AI mark and avatar background) plus the 3D preview
	/// model shown over it. The player and partner panels both use this class and share the
	/// parent's preview container and camera.
	/// </summary>
	protected class CharacterModelContainer
	{
		protected UIStagePrepare _UIStagePrepare;

		/// <summary>
		/// Names the model's GameObject and also decides in DestoryCharacterModel whether the
		/// hero's manager data may be removed.
		/// </summary>
		protected string _name;

		public Transform _container;

		public PackedSprite _imgNameBg;

		public SpriteText _txtName;

		public SpriteText _txtGs;

		public PackedSprite _imgAI;

		public PackedSprite _imgAvatarBg;

		public UIButton _btnRotation;

		/// <summary>
		/// Created by the first CreateCharacter call and reused by later calls.
		/// </summary>
		protected HeroActorPreviewModel _heroActorUIModel;

		public CharacterModelContainer()
		{
		}

		public CharacterModelContainer(UIStagePrepare uiStagePrepare, Transform parent, string name)
		{
			_UIStagePrepare = uiStagePrepare;
			_name = name;
			SetChild(parent, name);
		}

		public void SetChild(Transform parent, string name)
		{
			_container = parent.FindChild(name);
			if (_container != null)
			{
				_imgNameBg = UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgNameBg");
				if (_imgNameBg != null)
				{
					_txtName = UIContainerRoot.FindChildComponent<SpriteText>(_imgNameBg.transform, "_txtName");
					_txtGs = UIContainerRoot.FindChildComponent<SpriteText>(_imgNameBg.transform, "_txtGs");
					_imgAI = UIContainerRoot.FindChildComponent<PackedSprite>(_imgNameBg.transform, "_imgAI");
				}
				_imgAvatarBg = UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgAvatarBg");
				if (_imgAvatarBg != null)
				{
					_btnRotation = UIContainerRoot.AddInputDelegate<UIButton>(_imgAvatarBg.transform, "_btnRotation", OnClickRotation);
					// Moves the avatar background to the same UICONCOM2 layer that Setup gives the
					// title and the character background.
					_imgAvatarBg.gameObject.layer = LayerMask.NameToLayer("UICONCOM2");
				}
			}
		}

		/// <summary>
		/// Dragging over the avatar turns the model about its vertical axis by three degrees per
		/// unit of horizontal input, in the opposite sense. A delta of 10 takes 30 off the yaw.
		/// </summary>
		protected void OnClickRotation(ref POINTER_INFO ptr)
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
			{
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
				if (_heroActorUIModel != null)
				{
					Vector3 localEulerAngles = _heroActorUIModel.transform.localEulerAngles;
					localEulerAngles.y -= ptr.inputDelta.x * 3f;
					_heroActorUIModel.transform.localRotation = Quaternion.Euler(localEulerAngles);
				}
			}
		}

		public void SetVisible(bool isVisible)
		{
			if (_container != null)
			{
				_container.gameObject.SetActive(isVisible);
			}
		}

		public void SetAIActive(bool isActive)
		{
			if (!(_imgAI == null))
			{
				_imgAI.gameObject.SetActive(isActive);
			}
		}

		/// <summary>
		/// The first call from either panel creates the shared preview container and a camera that
		/// renders only the UI3D layer. Each panel builds its own model once, placed where its
		/// _characterSlot appears on screen. Every call then re-initializes and respawns that model
		/// with the given hero, VIP level and item-level map, and passes afterEvent to Spawn.
		/// </summary>
		public void CreateCharacter(int heroSequence, int heroCode, int heroVip = 0, Dictionary<int, int> forgeLevelList = null, Action afterEvent = null)
		{
			if (_UIStagePrepare._previewContainer == null)
			{
				_UIStagePrepare._previewContainer = new GameObject("HeroActorPreviewModel");
			}
			if (_UIStagePrepare._previewCamera == null)
			{
				GameObject gameObject = new GameObject("heroCamera");
				gameObject.transform.parent = _UIStagePrepare._previewContainer.transform;
				gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				gameObject.transform.localPosition = Vector3.zero;
				_UIStagePrepare._previewCamera = gameObject.AddComponent<Camera>();
				// Clearing only depth lets the UI behind stay visible, and depth 2 draws this
				// camera after cameras of lower depth. The narrow 10-degree view and the 0.01 to
				// 0.5 clip range keep only the nearby preview models in frame.
				_UIStagePrepare._previewCamera.clearFlags = CameraClearFlags.Depth;
				_UIStagePrepare._previewCamera.cullingMask = 1 << LayerMask.NameToLayer("UI3D");
				_UIStagePrepare._previewCamera.depth = 2f;
				_UIStagePrepare._previewCamera.fieldOfView = 10f;
				_UIStagePrepare._previewCamera.nearClipPlane = 0.01f;
				_UIStagePrepare._previewCamera.farClipPlane = 0.5f;
			}
			if (_heroActorUIModel == null)
			{
				GameObject gameObject2 = new GameObject(_name);
				gameObject2.transform.parent = _UIStagePrepare._previewContainer.transform;
				// Scales by the preview camera's aspect ratio, e.g. about 1.78 on a 16:9 screen.
				gameObject2.transform.localScale = Vector3.one * _UIStagePrepare._previewCamera.aspect;
				Transform transform = _imgAvatarBg.transform.FindChild("_characterSlot");
				// The slot's world position is projected to screen pixels through the UI camera.
				// It is given a depth of 0.45, inside the 0.01 to 0.5 clip range, and unprojected
				// through the preview camera. The result becomes the local position under the
				// container, which was created at the origin.
				Vector3 vector = SingletonGameObjectBase<UIControlManager>.Instance._uiCamera.WorldToScreenPoint(transform.position);
				vector.z = 0.45f;
				Vector3 localPosition = _UIStagePrepare._previewCamera.ScreenToWorldPoint(vector);
				gameObject2.transform.localPosition = localPosition;
				_heroActorUIModel = gameObject2.AddComponent<HeroActorPreviewModel>();
				// Models start turned 180 degrees about Y, and drags rotate from there.
				_heroActorUIModel.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			}
			_heroActorUIModel.Init(heroSequence, heroCode, heroVip, false);
			_heroActorUIModel.SetEquipItemList(forgeLevelList);
			_heroActorUIModel.Spawn("UI3D", afterEvent);
		}

		/// <summary>
		/// Only when isRemoveData is set, and only on the panel named _otherCharacter, are the
		/// partner hero's inventory, runes and pets dropped from their managers. The player's own
		/// hero data is never removed here. The model is then torn down either way.
		/// </summary>
		public void DestoryCharacterModel(bool isRemoveData)
		{
			if (isRemoveData && _heroActorUIModel != null && _name.Equals("_otherCharacter"))
			{
				SingletonBase<ItemManager>.Instance.RemoveInven(_heroActorUIModel._HeroSeq);
				SingletonBase<RuneManager>.Instance.RemoveOtherEquipRunes(_heroActorUIModel._HeroSeq);
				SingletonGameObjectBase<PetManager>.Instance.RemovePetList(_heroActorUIModel._HeroSeq);
			}
			if (_heroActorUIModel != null)
			{
				_heroActorUIModel.Destroy();
				// Object.Destroy takes effect at the end of the frame. After that, Unity's null
				// comparison on the kept reference reports null, so a later CreateCharacter builds
				// a fresh model.
				UnityEngine.Object.Destroy(_heroActorUIModel.gameObject);
			}
		}

		/// <summary>
		/// A panel with no model counts as complete, so an empty partner slot never holds back
		/// closing or starting.
		/// </summary>
		public bool IsCompleteCreateModel()
		{
			if (_heroActorUIModel != null)
			{
				return _heroActorUIModel._IsCompleteCreate;
			}
			return true;
		}
	}

	/// <summary>
	/// Plain holder for a potion slot's button, item icon and select mark, filled in the parent's
	/// SetChild.
	/// </summary>
	protected class CharacterPotionSlot
	{
		public UIButton _btnSlot;

		public UIItem _uiItem;

		public PackedSprite _imgSelect;
	}

	private enum AchieveUI
	{
		Achieve1 = 0,
		Achieve2 = 1,
		Achieve3 = 2,
		Max = 3
	}

	/// <summary>
	/// Start button X position in the Single layout. The Multi layout uses the constant below.
	/// </summary>
	private const float _BtnStartSinglePosX = 70f;

	private const float _BtnStartMultiPosX = 281f;

	protected BTButton _btPrepareBg;

	protected PackedSprite _imgStageNameBg;

	protected PackedSprite _imgStageGrade;

	protected SpriteText _txtStageNumber;

	protected SpriteText _txtStageName;

	protected PackedSprite _imgRecommandBg;

	protected SpriteText _txtRecommandLv;

	protected SpriteText _txtRecommandLvValue;

	protected SpriteText _txtRecommandValueGs;

	protected SpriteText _txtRecommandNameGs;

	protected SpriteText _txtStageTicketName;

	protected SpriteText _txtStageTicketValue;

	protected PackedSprite _imgPartyBonusExp;

	protected PackedSprite _iconPartyBonusExp;

	protected PackedSprite _imgPartyBonusItem;

	protected PackedSprite _iconPartyBonusItem;

	protected PackedSprite _imgStageEventBg;

	protected PackedSprite _iconStageEvent;

	protected PackedSprite _imgStageRewardBg;

	protected SpriteText _txtStageRewardTitle;

	protected SpriteText _txtStageReplayCount;

	/// <summary>
	/// Three cells, one per replay tier.
	/// </summary>
	protected ClearRewardSlot[] _clearRewardSlots;

	protected PackedSprite _imgStageBlessBg;

	protected SpriteText _txtStageBlessTitle;

	protected SpriteText _txtStageBlessTip;

	protected BlessSlot _blessSlotAttack;

	protected BlessSlot _blessSlotSpeed;

	protected PackedSprite _imgCharacterBg;

	protected UIButton _btnRandom;

	protected UIButton _btnInvite;

	protected UIButton _btnRetry;

	protected UIButton _btnStart;

	protected PackedSprite _imgStamina;

	protected SpriteText _txtStamina;

	/// <summary>
	/// Shared root for both preview models and the preview camera. It is created by the first
	/// CreateCharacter and destroyed in CloseProccess together with its children.
	/// </summary>
	protected GameObject _previewContainer;

	protected Camera _previewCamera;

	protected CharacterModelContainer _userCharacter;

	protected CharacterPotionSlot _hpPotionSlot;

	protected CharacterPotionSlot _mpPotionSlot;

	protected CharacterModelContainer _otherCharacter;

	protected PackedSprite _imgEmpty;

	protected PackedSprite _imgReady;

	/// <summary>
	/// Achievement rows are indexed 0 to 2 by mission position, and SetAchieve ignores any other
	/// index.
	/// </summary>
	protected Transform[] _ContainerAchieve = new Transform[3];

	protected PackedSprite[] _AchieveMark = new PackedSprite[3];

	protected SpriteText[] _txtAchieveDiscription = new SpriteText[3];

	protected PackedSprite _imgStageAchieveBg;

	protected UIStageInstant _uiInstants;

	protected UICommonBase _uiTitle;

	private StageType _stageType;

	/// <summary>
	/// The countdown currently shown. SetWaitCountdown replaces it, and back input and party
	/// notifications cancel it.
	/// </summary>
	public UIWaitCountdownBase _waitCountdown;

	/// <summary>
	/// Ready flags for the two-player exchange. When both are true, SendStartStage runs, and
	/// SetOther clears both.
	/// </summary>
	private bool _isPlayerReady;

	private bool _isOtherReady;

	/// <summary>
	/// Partner hero sequence, where 0 means an empty slot. SetOther only acts when this already
	/// equals the sequence passed to it.
	/// </summary>
	private int _otherSequence;

	private int _otherVip;

	private int _otherGs;

	private Constants.LobbyCharacterInfo _otherInfo;

	private List<StageEventInfo> _stageEventList;

	private int _replayCount;

	private int _rewardCount;

	/// <summary>
	/// Replay reward row read by SetStageInfo. A value of zero or less hides the reward panel.
	/// </summary>
	private int _rewardCode;

	protected Camera _uiCamera;

	/// <summary>
	/// Set after a random match supplies an auto partner. It makes StartStage skip the ready
	/// exchange and makes SetOtherInfo show the AI mark.
	/// </summary>
	private bool _isAutoPlayer;

	/// <summary>
	/// Passed to DestoryCharacterModel to decide whether the partner's manager data is removed.
	/// </summary>
	private bool _isRemoveManagerData;

	/// <summary>
	/// Runs after this container is destroyed. Reset uses it to reopen a fresh screen.
	/// </summary>
	private Action _closedAction;

	public int _AreaCode { get; protected set; }

	public int _StageCode { get; protected set; }

	public bool _IsHardMode { get; protected set; }

	/// <summary>
	/// Set when a close was requested before the models finished loading. Update and CheckClose
	/// complete the close once _IsAbleClose is true.
	/// </summary>
	protected bool _isWaitClose { get; set; }

	/// <summary>
	/// Name of the partner being waited on. Deny and fail notifications act only when the name
	/// matches.
	/// </summary>
	public string _WaitName { get; protected set; }

	/// <summary>
	/// True only when the partner panel exists and neither panel has a model still loading. Without
	/// a partner panel the result stays false.
	/// </summary>
	private bool _IsAbleClose
	{
		get
		{
			bool result = false;
			if (_otherCharacter != null)
			{
				result = _otherCharacter.IsCompleteCreateModel();
			}
			if (_userCharacter != null)
			{
				result &= _userCharacter.IsCompleteCreateModel();
			}
			return result;
		}
	}

	/// <summary>
	/// Set by the player model's spawn callback. SetOtherInfo waits on it before drawing the
	/// partner.
	/// </summary>
	private bool _isHeroModelLoadComplete { get; set; }

	private bool _IsRequester { get; set; }

	public static string GetDefaultName()
	{
		return "UIStagePrepare";
	}

	/// <summary>
	/// Instantiates the container under the default name and runs Setup, which ends by opening it.
	/// The partner arguments are optional, and a partner sequence of 0 in Multi leaves the slot
	/// empty.
	/// </summary>
	public static UIStagePrepare Create(StageType stageType, int areaCode, int stageCode, bool isHardMode, int otherVip = 0, int otherSequence = 0, int otherGs = 0, Constants.LobbyCharacterInfo otherInfo = default(Constants.LobbyCharacterInfo))
	{
		UIStagePrepare uIStagePrepare = Create<UIStagePrepare>(GetDefaultName(), 351187, false, null);
		uIStagePrepare.Setup(stageType, areaCode, stageCode, isHardMode, otherVip, otherSequence, otherGs, otherInfo);
		return uIStagePrepare;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	/// <summary>
	/// Back input first cancels a visible countdown. Only when none is showing does it start
	/// closing.
	/// </summary>
	public override void OnInputBack()
	{
		if (_waitCountdown != null && _waitCountdown.gameObject.activeInHierarchy)
		{
			_waitCountdown.Cancel();
			_waitCountdown = null;
		}
		else
		{
			CheckClose();
		}
	}

	protected override void _Awake()
	{
		BackStepUI();
	}

	/// <summary>
	/// Called every frame. It refreshes whether Start is enabled, and if a close is waiting it
	/// finishes the close as soon as both preview models report complete.
	/// </summary>
	protected void Update()
	{
		CheckAbleStart();
		if (_isWaitClose && _IsAbleClose)
		{
			UILoadingIndicator.Hide();
			CloseProccess();
		}
	}

	/// <summary>
	/// Clears any pending close and sets StageManager's auto player to an empty value, so no auto
	/// partner is set when the screen opens.
	/// </summary>
	protected override void OpenProccess()
	{
		_isWaitClose = false;
		SingletonGameObjectBase<StageManager>.Instance.SetAutoPlayer(default(PartyMatchedPlayerInfo?));
	}

	/// <summary>
	/// Teardown runs only after both models have finished loading. Otherwise it shows the loading
	/// indicator and sets _isWaitClose, so Update calls back here later. The models are destroyed
	/// before their shared container, and _closedAction runs last, after this container is
	/// destroyed.
	/// </summary>
	protected override void CloseProccess()
	{
		if (_IsAbleClose)
		{
			_userCharacter.DestoryCharacterModel(_isRemoveManagerData);
			_otherCharacter.DestoryCharacterModel(_isRemoveManagerData);
			if (_uiTitle != null)
			{
				_uiTitle.Close();
			}
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_previewContainer, 0f);
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
			if (_closedAction != null)
			{
				_closedAction();
			}
		}
		else
		{
			UILoadingIndicator.Show(0f);
			_isWaitClose = true;
		}
	}

	/// <summary>
	/// Binds every widget by child name. Reward, bless and achievement parts are built only when
	/// their background exists, and the bless slots receive the parent's validation callbacks. The
	/// potion slots and the ready and empty marks hang off the two character panels, and the
	/// _uiCamera child must exist.
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();
		_btPrepareBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btPrepareBg");
		if (_btPrepareBg != null)
		{
			_imgStageNameBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btPrepareBg.transform, "_imgStageNameBg");
			_txtStageName = UIContainerRoot.FindChildComponent<SpriteText>(_imgStageNameBg.transform, "_txtStageName");
			_imgStageGrade = UIContainerRoot.FindChildComponent<PackedSprite>(_imgStageNameBg.transform, "_imgStageGrade");
			_txtStageNumber = UIContainerRoot.FindChildComponent<SpriteText>(_imgStageGrade.transform, "_txtStageNumber");
			_imgRecommandBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btPrepareBg.transform, "_imgRecommandBg");
			if (_imgRecommandBg != null)
			{
				_txtRecommandValueGs = UIContainerRoot.FindChildComponent<SpriteText>(_imgRecommandBg.transform, "_txtRecommandValue");
				_txtRecommandNameGs = UIContainerRoot.FindChildComponent<SpriteText>(_imgRecommandBg.transform, "_txtRecommandName");
				_txtRecommandLv = UIContainerRoot.FindChildComponent<SpriteText>(_imgRecommandBg.transform, "_txtRecommandLv");
				_txtRecommandLvValue = UIContainerRoot.FindChildComponent<SpriteText>(_imgRecommandBg.transform, "_txtRecommandLvValue");
				_txtStageTicketName = UIContainerRoot.FindChildComponent<SpriteText>(_imgRecommandBg.transform, "_txtStageTicketName");
				_txtStageTicketValue = UIContainerRoot.FindChildComponent<SpriteText>(_imgRecommandBg.transform, "_txtStageTicketValue");
			}
			_imgPartyBonusExp = UIContainerRoot.FindChildComponent<PackedSprite>(_btPrepareBg.transform, "_imgPartyBonusExp");
			if (_imgPartyBonusExp != null)
			{
				_iconPartyBonusExp = UIContainerRoot.FindChildComponent<PackedSprite>(_imgPartyBonusExp.transform, "_iconPartyBonusExp");
			}
			_imgPartyBonusItem = UIContainerRoot.FindChildComponent<PackedSprite>(_btPrepareBg.transform, "_imgPartyBonusItem");
			if (_imgPartyBonusItem != null)
			{
				_iconPartyBonusItem = UIContainerRoot.FindChildComponent<PackedSprite>(_imgPartyBonusItem.transform, "_iconPartyBonusItem");
			}
			_imgStageEventBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btPrepareBg.transform, "_imgStageEventBg");
			if (_imgStageEventBg != null)
			{
				_iconStageEvent = UIContainerRoot.FindChildComponent<PackedSprite>(_imgStageEventBg.transform, "_iconStageEvent");
			}
			_imgStageRewardBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btPrepareBg.transform, "_imgStageRewardBg");
			if (_imgStageRewardBg != null)
			{
				_txtStageRewardTitle = UIContainerRoot.FindChildComponent<SpriteText>(_imgStageRewardBg.transform, "_txtTitle");
				_txtStageReplayCount = UIContainerRoot.FindChildComponent<SpriteText>(_imgStageRewardBg.transform, "_txtReplayCount");
				_clearRewardSlots = new ClearRewardSlot[3];
				for (int i = 0; i < _clearRewardSlots.Length; i++)
				{
					// Cells _imgRewardBg1 to _imgRewardBg3 map to tier indexes 0 to 2.
					_clearRewardSlots[i] = new ClearRewardSlot(this, _imgStageRewardBg.transform, "_imgRewardBg" + (i + 1));
				}
			}
			_imgStageBlessBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btPrepareBg.transform, "_imgStageBlessBg");
			if (_imgStageBlessBg != null)
			{
				_txtStageBlessTitle = UIContainerRoot.FindChildComponent<SpriteText>(_imgStageBlessBg.transform, "_txtTitle");
				_txtStageBlessTip = UIContainerRoot.FindChildComponent<SpriteText>(_imgStageBlessBg.transform, "_txtTip");
				_blessSlotAttack = new BlessSlot(this, _imgStageBlessBg.transform, "_imgBlessAttack", CheckBlessAttackValidate);
				_blessSlotSpeed = new BlessSlot(this, _imgStageBlessBg.transform, "_imgBlessSpeed", CheckBlessSpeedValidate);
			}
			_imgStageAchieveBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btPrepareBg.transform, "_imgStageAchieveBg");
			if (_imgStageAchieveBg != null)
			{
				string[] array = new string[3] { "_stageAchieve1Discription", "_stageAchieve2Discription", "_stageAchieve3Discription" };
				string[] array2 = new string[3] { "_iconAchieveMark1", "_iconAchieveMark2", "_iconAchieveMark3" };
				string[] array3 = new string[3] { "_txtAchieveDiscription1", "_txtAchieveDiscription2", "_txtAchieveDiscription3" };
				for (int j = 0; j < 3; j++)
				{
					_ContainerAchieve[j] = UIContainerRoot.FindChildComponent<Transform>(_imgStageAchieveBg.transform, array[j]);
					// A missing row leaves its mark and text null.
					if (!(_ContainerAchieve[j] != null))
					{
						continue;
					}
					_AchieveMark[j] = UIContainerRoot.FindChildComponent<PackedSprite>(_ContainerAchieve[j], array2[j]);
					_txtAchieveDiscription[j] = UIContainerRoot.FindChildComponent<SpriteText>(_ContainerAchieve[j], array3[j]);
				}
			}
		}
		_imgCharacterBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgCharacterBg");
		if (_imgCharacterBg != null)
		{
			_btnRandom = UIContainerRoot.AddInputDelegate<UIButton>(_imgCharacterBg.transform, "_btnRandom", OnClickRandom);
			_btnInvite = UIContainerRoot.AddInputDelegate<UIButton>(_imgCharacterBg.transform, "_btnInvite", OnClickInvite);
			_btnRetry = UIContainerRoot.AddInputDelegate<UIButton>(_imgCharacterBg.transform, "_btnRetry", OnClickRetry);
			_btnStart = UIContainerRoot.AddInputDelegate<UIButton>(_imgCharacterBg.transform, "_btnStart", OnClickStart);
			if (_btnStart != null)
			{
				_imgStamina = UIContainerRoot.FindChildComponent<PackedSprite>(_btnStart.transform, "_imgStamina");
				_txtStamina = UIContainerRoot.FindChildComponent<SpriteText>(_btnStart.transform, "_txtStamina");
			}
			Transform parent = UIContainerRoot.FindChildComponent<Transform>(_imgCharacterBg.transform, "_instantContainer");
			// SetInstant later shows this panel only in Single.
			_uiInstants = UIStageInstant.Create(parent, Vector2.zero, 1f);
			_userCharacter = new CharacterModelContainer(this, _imgCharacterBg.transform, "_userCharacter");
			if (_userCharacter != null)
			{
				_hpPotionSlot = new CharacterPotionSlot();
				_hpPotionSlot._btnSlot = UIContainerRoot.AddInputDelegate<UIButton>(_userCharacter._container, "_btnSlotHpPotion", OnClickSlot);
				// Item icons are placed at 0.8 scale, and each slot's select mark starts hidden.
				_hpPotionSlot._uiItem = UIItem.Create(_hpPotionSlot._btnSlot.transform, Vector2.zero, 0.8f);
				_hpPotionSlot._imgSelect = UIContainerRoot.FindChildComponent<PackedSprite>(_hpPotionSlot._btnSlot.transform, "_imgSelect");
				_hpPotionSlot._imgSelect.gameObject.SetActive(false);
				_mpPotionSlot = new CharacterPotionSlot();
				_mpPotionSlot._btnSlot = UIContainerRoot.AddInputDelegate<UIButton>(_userCharacter._container, "_btnSlotMpPotion", OnClickSlot);
				_mpPotionSlot._uiItem = UIItem.Create(_mpPotionSlot._btnSlot.transform, Vector2.zero, 0.8f);
				_mpPotionSlot._imgSelect = UIContainerRoot.FindChildComponent<PackedSprite>(_mpPotionSlot._btnSlot.transform, "_imgSelect");
				_mpPotionSlot._imgSelect.gameObject.SetActive(false);
			}
			_otherCharacter = new CharacterModelContainer(this, _imgCharacterBg.transform, "_otherCharacter");
			if (_otherCharacter != null)
			{
				_imgEmpty = UIContainerRoot.FindChildComponent<PackedSprite>(_otherCharacter._container, "_imgEmpty");
				_imgReady = UIContainerRoot.FindChildComponent<PackedSprite>(_otherCharacter._container, "_imgReady");
			}
		}
		_uiCamera = transform.FindChild("_uiCamera").GetComponent<Camera>();
	}

	/// <summary>
	/// Stores the stage parameters, then fills the screen in a fixed order. SetStageType lays out
	/// the widgets before the fillers write into them. SetStageInfo reads _rewardCode, which
	/// SetReplayReward needs. SetPlayerInfo starts the player's model, which the partner coroutine
	/// waits for.
	/// </summary>
	public void Setup(StageType stageType, int areaCode, int stageCode, bool isHardMode, int otherVip, int otherSequence, int otherGs, Constants.LobbyCharacterInfo otherInfo)
	{
		_stageType = stageType;
		_AreaCode = areaCode;
		_StageCode = stageCode;
		_IsHardMode = isHardMode;
		_stageEventList = SingletonGameObjectBase<EventManager>.Instance.GetEventInfoListByStageCode(_StageCode);
		if (_uiTitle == null)
		{
			// Built once and reused if Setup runs again. Its close callback is CheckClose.
			_uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIStagePrepare, UIConstants.Property.StageInstant, UIConstants.Property.Stamina, UIConstants.Property.Gem, UIConstants.Property.None, CheckClose);
		}
		_uiTitle.SetLayer("UICONCOM2");
		_imgCharacterBg.gameObject.layer = LayerMask.NameToLayer("UICONCOM2");
		SetStageType();
		SetStageInfo();
		SetReplayReward();
		SetBlessInfo();
		SetPlayerInfo();
		SetPlayerPotion();
		SetStageAchieveInfo();
		SetInstant();
		// A positive sequence goes through SetOther, which acts only if _otherSequence already
		// matches. The wait name is then taken from _otherInfo. In Multi with no partner,
		// ClearOther resets the slot.
		if (otherSequence > 0)
		{
			SetOther(otherSequence, otherVip, otherGs, otherInfo);
			if (!string.IsNullOrEmpty(_otherInfo._Name))
			{
				SetWaitName(_otherInfo._Name);
			}
		}
		else if (_stageType == StageType.Multi)
		{
			ClearOther();
		}
		// Half the screen height gives one world unit per pixel, e.g. a 1080-pixel screen gives
		// 540.
		_uiCamera.orthographicSize = SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight * 0.5f;
		_uiCamera.farClipPlane = 11000f;
		// Retry starts hidden, and SetOtherInfo shows it once a partner is present.
		_btnRetry.gameObject.SetActive(false);
		Open();
	}

	/// <summary>
	/// The first call only shows the loading indicator and sets _isWaitClose. After that, Update
	/// finishes through CloseProccess once the models are ready, and a later call made while
	/// waiting and ready closes directly. Every call releases the PartyNetManager instance.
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
			UILoadingIndicator.Show(0f);
			_isWaitClose = true;
		}
		SingletonGameObjectBase<PartyNetManager>.ReleaseInstance();
	}

	/// <summary>
	/// Only while active. It rereads replay progress, the player's potion stock and the instant
	/// panel.
	/// </summary>
	public override void Refresh()
	{
		if (base.gameObject.activeInHierarchy)
		{
			SetReplayReward();
			SetPlayerPotion();
			if (_uiInstants != null)
			{
				_uiInstants.Refresh();
			}
		}
	}

	protected override void OnActiveBackStepUI(bool isActive)
	{
		base.OnActiveBackStepUI(isActive);
		if (isActive)
		{
			Refresh();
		}
	}

	/// <summary>
	/// Tapping a potion slot offers a popup, and only its OK button opens the consumable item shop.
	/// </summary>
	protected void OnClickSlot(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			SystemPopupInfo info = new SystemPopupInfo(920848103, delegate
			{
				SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ConsumableItemShop);
			}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null);
			UISystemPopUp.Show(info, false);
		}
	}

	/// <summary>
	/// Matching starts only if the event-adjusted stamina cost is within the hero's ticket count. A
	/// cost of 6 with 5 tickets shows a popup and stops. Otherwise, after the inventory check
	/// allows it, Random is disabled until complete or cancel turns it back on, the party server is
	/// informed, and a random-wait countdown opens.
	/// </summary>
	protected void OnClickRandom(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		int num = SingletonGameObjectBase<EventManager>.Instance.GetcalculatedStamina(_StageCode);
		StaminaInfo stamina = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina;
		if (num > stamina._TicketCount)
		{
			SystemPopupInfo info = new SystemPopupInfo(920807002, null, UISystemPopUp.ButtonTextCode.OK);
			UISystemPopUp.Show(info, false);
			return;
		}
		SingletonBase<ItemManager>.Instance.InvenCheckBeforeStage(delegate(bool isStart)
		{
			if (isStart)
			{
				_btnRandom.controlIsEnabled = false;
				ProtocolManager.Instance.channelUrlProtocol.RequestInformPartyServer(delegate(bool isSuccess)
				{
					if (isSuccess)
					{
						// The matching type is set only when the party server call succeeds.
						SingletonGameObjectBase<PartyNetManager>.Instance.SetMatchingType(Constants.StagePlayingInfo.StartMatchingType.Random);
					}
				});
				string ment = LocalizationUtil.GetMent(920202401);
				// Range with int bounds gives 0 to 9. The two values are 7 + n (7 to 16) and 30 -
				// (8 + n) (22 to 13), so they always add up to 29. For n = 3 they are 10 and 19.
				int num2 = UnityEngine.Random.Range(0, 10);
				SetWaitCountdown(UIPartyRandomWaitCountdown.Create(transform, ment, 7 + num2, RandomPlayerMatching, 30 - (8 + num2), RandomMatchingComplete, RandomMatchingCancel));
			}
		});
	}

	/// <summary>
	/// Passed to the countdown as a callback. When no party user has joined, it releases the party
	/// manager, requests an AI partner and returns true; otherwise it returns false.
	/// </summary>
	public bool RandomPlayerMatching()
	{
		if (SingletonGameObjectBase<PartyNetManager>.Instance._UserCount == 0)
		{
			SingletonGameObjectBase<PartyNetManager>.ReleaseInstance();
			ProtocolManager.Instance.modeProtocol.RequestInformRandomAIPlayer(null);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Re-enables Random and shows a result popup after releasing the party manager.
	/// </summary>
	public void RandomMatchingComplete()
	{
		UILoadingIndicator.Hide();
		_btnRandom.controlIsEnabled = true;
		SingletonGameObjectBase<PartyNetManager>.ReleaseInstance();
		UISystemPopUp.Show(new SystemPopupInfo(920833104, null, UISystemPopUp.ButtonTextCode.OK), false);
	}

	public void RandomMatchingCancel()
	{
		SingletonGameObjectBase<PartyNetManager>.ReleaseInstance();
		_btnRandom.controlIsEnabled = true;
	}

	/// <summary>
	/// Fills the partner slot from a random match. StageManager records the auto player, and the
	/// partner's equipped item codes and enchant levels are gathered for the preview model.
	/// </summary>
	public void ReceiveRandomMatchingPlayer(PartyMatchedPlayerInfo matchedPlayerInfo)
	{
		SingletonGameObjectBase<StageManager>.Instance.SetAutoPlayer(matchedPlayerInfo);
		Dictionary<Constants.EquipmentParts, EquipmentItem> characterEquipItems = SingletonBase<ItemManager>.Instance.GetCharacterEquipItems(matchedPlayerInfo._CharacterSeq);
		List<int> list = new List<int>();
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		// Each equipped item code goes into both the list and the level map; a repeated code keeps
		// the first enchant level in the map.
		for (int i = 0; i < characterEquipItems.Count; i++)
		{
			list.Add(characterEquipItems.ElementAt(i).Value._ItemCode);
			if (!dictionary.ContainsKey(characterEquipItems.ElementAt(i).Value._ItemCode))
			{
				dictionary.Add(characterEquipItems.ElementAt(i).Value._ItemCode, characterEquipItems.ElementAt(i).Value._EnchantLevel);
			}
		}
		// Makes StartStage send the start request directly, and makes SetOtherInfo show the AI
		// mark.
		_isAutoPlayer = true;
		_isOtherReady = true;
		// SetOtherSeq must come before SetOther so that SetOther's sequence check passes.
		SetOtherSeq(matchedPlayerInfo._CharacterSeq);
		SetOther(matchedPlayerInfo._CharacterSeq, matchedPlayerInfo._Vip, matchedPlayerInfo._HS, new Constants.LobbyCharacterInfo(matchedPlayerInfo._CharacterSeq, matchedPlayerInfo._ClassCode, matchedPlayerInfo._Name, matchedPlayerInfo._Levels, list, dictionary));
		_imgReady.gameObject.SetActive(_isOtherReady);
		// In Multi with a partner, Update recomputes this each frame from the ready flag and the
		// model state.
		_btnStart.controlIsEnabled = true;
		_btnInvite.gameObject.SetActive(false);
	}

	public void SetRemoveManagerData(bool isRemove)
	{
		_isRemoveManagerData = isRemove;
	}

	/// <summary>
	/// Used by Retry. If a party manager exists, it is scheduled to destroy itself. The partner is
	/// forgotten, and a fresh screen with the same stage type, area, stage and mode but no partner
	/// is created after this one closes.
	/// </summary>
	public void Reset()
	{
		if (!SingletonGameObjectBase<PartyNetManager>.IsRelease())
		{
			SingletonGameObjectBase<PartyNetManager>.Instance.ReserveSelfDestory();
		}
		_otherSequence = 0;
		_closedAction = delegate
		{
			Create(_stageType, _AreaCode, _StageCode, _IsHardMode);
		};
		Close();
	}

	protected void OnClickInvite(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			// The invite window opens only if StageManager accepts the stage's stamina cost.
			if (SingletonGameObjectBase<StageManager>.Instance.IsUsableStamina(_StageCode))
			{
				UIPartyInvite.Create();
			}
		}
	}

	protected void OnClickRetry(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			Reset();
		}
	}

	/// <summary>
	/// Needs a positive stage code and a passed inventory check. In Multi with no partner the
	/// callback does nothing. Otherwise an allowed check goes to StartStage, and a refused one
	/// plays the warning sound.
	/// </summary>
	protected void OnClickStart(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			if (_StageCode > 0)
			{
				UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
				SingletonBase<ItemManager>.Instance.InvenCheckBeforeStage(delegate(bool isStart)
				{
					if (_stageType != StageType.Multi || _otherSequence != 0)
					{
						if (isStart)
						{
							StartStage();
						}
						else
						{
							UIContainerRoot.PlayUISound(UIConstants.UISound.effect_warning);
						}
					}
				});
			}
		}
	}

	protected void OnClickInstant(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		}
	}

	/// <summary>
	/// The party flag is true only when both ready flags are set, which happens only through the
	/// ready exchange.
	/// </summary>
	public void DungeonEnter()
	{
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_dungeonenter);
		bool flag = false;
		if (_isPlayerReady && _isOtherReady)
		{
			flag = true;
		}
		SingletonGameObjectBase<StageManager>.Instance.DungeonEnter(_StageCode, _IsHardMode, flag);
	}

	/// <summary>
	/// The ticket check gets BuyTicketButtonOk as its purchase callback. The start request carries
	/// the selected bless codes, with 0 for an unselected slot. On success the dungeon is entered;
	/// on failure StageManager's stage code is reset to 0.
	/// </summary>
	private void SendStartStage()
	{
		if (SingletonGameObjectBase<StageManager>.Instance.IsUsableTicket(_StageCode, BuyTicketButtonOk))
		{
			SingletonGameObjectBase<StageManager>.Instance.SendStartStage(GetBuff1Code(), GetBuff2Code(), _StageCode, 0, delegate(bool isStart)
			{
				if (isStart)
				{
					DungeonEnter();
				}
				else
				{
					SingletonGameObjectBase<StageManager>.Instance.SetStageCode(0);
				}
			});
		}
	}

	/// <summary>
	/// Returns 0 when the attack slot is missing or not selected.
	/// </summary>
	private int GetBuff1Code()
	{
		if (_blessSlotAttack != null && _blessSlotAttack.IsSelect())
		{
			return _blessSlotAttack._blessCode;
		}
		return 0;
	}

	private int GetBuff2Code()
	{
		if (_blessSlotSpeed != null && _blessSlotSpeed.IsSelect())
		{
			return _blessSlotSpeed._blessCode;
		}
		return 0;
	}

	private void BuyGemButtonOk()
	{
		SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PremiumShop);
	}

	private void BuyTicketButtonOk()
	{
		ProtocolManager.Instance.stageProtocol.RequestBuyStageTicket(_StageCode, null);
	}

	private void BuyCashButtonOK()
	{
		SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ConsumableItemShop);
	}

	/// <summary>
	/// Does nothing unless StageManager allows entering the stage. Single and auto-partner runs
	/// start at once, and a Multi run with a real partner goes through the ready exchange.
	/// </summary>
	private void StartStage()
	{
		if (SingletonGameObjectBase<StageManager>.Instance.IsEnterStage(_StageCode))
		{
			if (_stageType == StageType.Single || _isAutoPlayer)
			{
				SendStartStage();
			}
			else if (_stageType == StageType.Multi)
			{
				RequestReady();
			}
		}
	}

	/// <summary>
	/// Needs a partner sequence and name. It announces readiness with the player's hero sequence
	/// and disables Start. Whichever side becomes ready second triggers SendStartStage, either here
	/// or in ReceiveReadyComplete.
	/// </summary>
	private void RequestReady()
	{
		if (_otherInfo._Sequence != 0 && !string.IsNullOrEmpty(_otherInfo._Name))
		{
			SetWaitName(_otherInfo._Name);
			SingletonGameObjectBase<PartyNetManager>.Instance.SendSystemReady(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, true);
			_isPlayerReady = true;
			_btnStart.controlIsEnabled = false;
			CheckPartyStart();
		}
	}

	/// <summary>
	/// Marks the partner ready and shows the ready mark, then starts if the player is already
	/// ready.
	/// </summary>
	public void ReceiveReadyComplete()
	{
		_isOtherReady = true;
		_imgReady.gameObject.SetActive(_isOtherReady);
		CheckPartyStart();
	}

	private void CheckPartyStart()
	{
		if (_isPlayerReady && _isOtherReady)
		{
			SendStartStage();
		}
	}

	public void ReceiveJoinStage()
	{
	}

	private void CheckBlessAttackValidate()
	{
		CheckBlessValidate(_blessSlotAttack);
	}

	private void CheckBlessSpeedValidate()
	{
		CheckBlessValidate(_blessSlotSpeed);
	}

	/// <summary>
	/// Sums the prices of the selected slots. If the purchase check rejects the total, it deselects
	/// only the slot that triggered the check and shows the not-enough-gem popup. For example, with
	/// attack 50 selected and speed 30 then tapped, a rejected total of 80 unselects speed and
	/// leaves attack selected.
	/// </summary>
	private void CheckBlessValidate(BlessSlot targetSlot)
	{
		int num = 0;
		if (_blessSlotAttack.IsSelect())
		{
			num += _blessSlotAttack.GetPrice();
		}
		if (_blessSlotSpeed.IsSelect())
		{
			num += _blessSlotSpeed.GetPrice();
		}
		if (!SingletonBase<GameInfo>.Instance.IsPossiblePurchase(0, num, 0))
		{
			targetSlot.SetSelect(false);
			UISystemPopUp.ShowNotEnoughGem(UICashShop.PopupCashShop);
		}
	}

	/// <summary>
	/// Both layouts leave Start disabled, and Update or the partner handling enables it later.
	/// Invite stays disabled until SetOtherInfo finds the partner slot empty.
	/// </summary>
	private void SetStageType()
	{
		_txtRecommandLv.Text = LocalizationUtil.GetMent(920202101);
		_txtRecommandNameGs.Text = LocalizationUtil.GetMent(920202102);
		_txtStageRewardTitle.Text = LocalizationUtil.GetMent(920202202);
		_txtStageBlessTitle.Text = LocalizationUtil.GetMent(920202203);
		_txtStageBlessTip.Text = LocalizationUtil.GetMent(920202204);
		switch (_stageType)
		{
		case StageType.Single:
			// With one panel showing, the player panel is shifted to X 125, keeping its Z.
			_userCharacter._container.localPosition = new Vector3(125f, 0f, _userCharacter._container.localPosition.z);
			_userCharacter._imgAvatarBg.transform.localPosition = new Vector3(17f, -152f, 0f);
			_userCharacter.SetVisible(true);
			_otherCharacter.SetVisible(false);
			_imgPartyBonusExp.gameObject.SetActive(false);
			_imgPartyBonusItem.gameObject.SetActive(false);
			_btnInvite.gameObject.SetActive(false);
			_btnRandom.gameObject.SetActive(false);
			_btnStart.Text = LocalizationUtil.GetMent(920202205);
			_btnStart.transform.localPosition = new Vector3(_BtnStartSinglePosX, -270f, _btnStart.transform.localPosition.z);
			_btnStart.controlIsEnabled = false;
			_btnStart.gameObject.SetActive(true);
			break;
		case StageType.Multi:
			// Multi starts with the partner name plate hidden and the empty mark shown until
			// SetOtherInfo fills the slot.
			_userCharacter._container.localPosition = new Vector3(0f, 0f, _userCharacter._container.localPosition.z);
			_userCharacter._imgAvatarBg.transform.localPosition = new Vector3(0f, -156f, 0f);
			_userCharacter.SetVisible(true);
			_otherCharacter.SetVisible(true);
			_otherCharacter._imgNameBg.gameObject.SetActive(false);
			_imgEmpty.gameObject.SetActive(true);
			_imgReady.gameObject.SetActive(false);
			_imgPartyBonusExp.gameObject.SetActive(true);
			_imgPartyBonusItem.gameObject.SetActive(true);
			_btnInvite.gameObject.SetActive(true);
			_btnRandom.gameObject.SetActive(true);
			_btnRandom.Text = LocalizationUtil.GetMent(920202303);
			_btnInvite.Text = LocalizationUtil.GetMent(920202304);
			_btnRetry.Text = LocalizationUtil.GetMent(920202306);
			_btnStart.Text = LocalizationUtil.GetMent(920202305);
			_btnStart.transform.localPosition = new Vector3(_BtnStartMultiPosX, -274f, _btnStart.transform.localPosition.z);
			_btnStart.controlIsEnabled = false;
			_btnStart.gameObject.SetActive(true);
			break;
		}
		_btnInvite.controlIsEnabled = false;
	}

	/// <summary>
	/// Everything except the event banner is skipped for a stage code of zero or less. Recommended
	/// HS and level turn red when they are above the hero's HS or first level value, and white
	/// otherwise.
	/// </summary>
	private void SetStageInfo()
	{
		if (_StageCode > 0)
		{
			_rewardCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_StageCode, "stage_replay_reward_code");
			_txtStageName.Text = LocalizationUtil.FindName(_StageCode);
			// Shows only the last two digits without padding, e.g. 10203 shows "3".
			_txtStageNumber.Text = (_StageCode % 100).ToString();
			int num = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_StageCode, "recommend_cha_level");
			int num2 = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_StageCode, "recommend_hs");
			if (num2 > SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value)
			{
				_txtRecommandValueGs.SetColor(new Color(1f, 0.2118f, 0.2118f));
			}
			else
			{
				_txtRecommandValueGs.SetColor(new Color(1f, 1f, 1f));
			}
			_txtRecommandValueGs.Text = num2.ToString("N0");
			if (num > SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value)
			{
				_txtRecommandLvValue.SetColor(new Color(1f, 0.2118f, 0.2118f));
			}
			else
			{
				_txtRecommandLvValue.SetColor(new Color(1f, 1f, 1f));
			}
			_txtRecommandLvValue.Text = num.ToString("N0");
			int num3 = SingletonGameObjectBase<EventManager>.Instance.GetcalculatedStamina(_StageCode);
			_txtStamina.Text = Convert.ToString(num3);
			_txtStageTicketName.Text = LocalizationUtil.GetMent(920290001);
			// Hard mode reads the second table row. Its value is the denominator, shown as
			// "value/value" until clear info exists and then as "count/value", e.g. "2/5".
			int code = ((!_IsHardMode) ? 800406001 : 800406002);
			int num4 = Convert.ToInt32(SingletonGameObjectBase<DataTable>.Instance.GetData(code, "value"));
			_txtStageTicketValue.Text = Convert.ToString(num4) + "/" + Convert.ToString(num4);
			StageInfo stageInfo = SingletonGameObjectBase<StageManager>.Instance.FindStageClearInfo(_StageCode);
			if (stageInfo != null)
			{
				_txtStageTicketValue.Text = Convert.ToString(stageInfo.TicketCount) + "/" + Convert.ToString(num4);
			}
		}
		if (_stageEventList.Count > 0)
		{
			string text = string.Empty;
			// Only the first event's code picks the icon. An unknown code hides the icon, but the
			// banner is still shown.
			switch (_stageEventList[0]._EventCode)
			{
			case 560101001:
				text = "gold";
				break;
			case 560101002:
				text = "exp";
				break;
			case 560101003:
				text = "drop_evolve";
				break;
			case 560101004:
				text = "drop_equip";
				break;
			case 560101005:
				text = "stamina";
				break;
			default:
				if (_iconStageEvent != null)
				{
					_iconStageEvent.gameObject.SetActive(false);
				}
				break;
			}
			if (_iconStageEvent != null)
			{
				if (text != string.Empty)
				{
					_iconStageEvent.gameObject.SetActive(true);
					_iconStageEvent.PlayAnim(text);
				}
			}
			_imgStageEventBg.gameObject.SetActive(true);
		}
		else
		{
			_imgStageEventBg.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// With no clear info the play count shown is 0. The ticket text is also updated here, so
	/// Refresh keeps it current. Every reward cell gets the same play count and checks it against
	/// its own tier.
	/// </summary>
	private void SetReplayReward()
	{
		StageInfo stageInfo = SingletonGameObjectBase<StageManager>.Instance.FindStageClearInfo(_StageCode);
		if (stageInfo == null)
		{
			_replayCount = 0;
			_rewardCount = 0;
		}
		else
		{
			_replayCount = stageInfo.PlayCount;
			int code = ((!_IsHardMode) ? 800406001 : 800406002);
			int num = Convert.ToInt32(SingletonGameObjectBase<DataTable>.Instance.GetData(code, "value"));
			_txtStageTicketValue.Text = Convert.ToString(stageInfo.TicketCount) + "/" + Convert.ToString(num);
		}
		Constants.StringReplace stringReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920202206), new string[1] { _replayCount.ToString() });
		_txtStageReplayCount.Text = stringReplace._NewText;
		if (_rewardCode > 0)
		{
			_imgStageRewardBg.gameObject.SetActive(true);
			for (int i = 0; i < _clearRewardSlots.Length; i++)
			{
				_clearRewardSlots[i].SetText(i, _StageCode, _rewardCode, _replayCount);
			}
		}
		else
		{
			_imgStageRewardBg.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Reads each buff's code and gem price from the stage row. SetBless may preselect a free slot
	/// and run the price check.
	/// </summary>
	private void SetBlessInfo()
	{
		int num = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_StageCode, Constants.StageTable.StageBuff1Code);
		int num2 = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_StageCode, Constants.StageTable.StageBuff1PriceGem);
		int num3 = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_StageCode, Constants.StageTable.StageBuff2Code);
		int num4 = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_StageCode, Constants.StageTable.StageBuff2PriceGem);
		_blessSlotAttack.SetBless(num, num2);
		_blessSlotSpeed.SetBless(num3, num4);
	}

	/// <summary>
	/// Fills the player's name plate and starts the player's preview model when a hero is loaded.
	/// Otherwise it clears the plate.
	/// </summary>
	private void SetPlayerInfo()
	{
		if (SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq > 0 && SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
		{
			_userCharacter._imgNameBg.gameObject.SetActive(true);
			StringBuilder stringBuilder = new StringBuilder();
			// Color-tagged text: the first level value in gold, then the second level in purple in
			// brackets once the first reaches the table threshold. With threshold 80, level 85 and
			// second level 3, the text is "[#FFD146]Lv. 85[#DE62F4](3) [#FFD146]  Name".
			stringBuilder.Append("[#FFD146]Lv. ");
			stringBuilder.Append(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value.ToString("N0"));
			int num = Convert.ToInt32(SingletonGameObjectBase<DataTable>.Instance.GetData(800204011, "value"));
			if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value >= num)
			{
				stringBuilder.Append("[#DE62F4](");
				stringBuilder.Append(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[1]._Value.ToString("N0"));
				stringBuilder.Append(") [#FFD146]");
			}
			stringBuilder.Append("  ");
			stringBuilder.Append(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name);
			_userCharacter._txtName.Text = stringBuilder.ToString();
			stringBuilder.Length = 0;
			_userCharacter._txtGs.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value.ToString("N0");
			// A smaller font is used past 8 characters: "12,345,678" has 10 and gets 20, while
			// "999,999" has 7 and gets 24.
			if (_userCharacter._txtGs.Text.Length > 8)
			{
				_userCharacter._txtGs.SetCharacterSize(20f);
			}
			else
			{
				_userCharacter._txtGs.SetCharacterSize(24f);
			}
			Dictionary<int, int> dictionary = new Dictionary<int, int>();
			List<ItemBase> itemList = SingletonBase<ItemManager>.Instance.GetItemList(InventoryCategory.CharacterEquip, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
			for (int i = 0; i < itemList.Count; i++)
			{
				EquipmentItem equipmentItem = itemList[i] as EquipmentItem;
				// Only items whose part is neither 0 nor Unequip count, and the first enchant
				// level per item code is kept.
				if (equipmentItem != null && equipmentItem._EquipedParts != 0 && equipmentItem._EquipedParts != Constants.EquipmentParts.Unequip && !dictionary.ContainsKey(equipmentItem._ItemCode))
				{
					dictionary.Add(equipmentItem._ItemCode, equipmentItem._EnchantLevel);
				}
			}
			// The spawn callback sets the flag that the partner coroutine waits on.
			_userCharacter.CreateCharacter(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode, SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel, dictionary, delegate
			{
				_isHeroModelLoadComplete = true;
			});
		}
		else
		{
			_userCharacter._imgNameBg.gameObject.SetActive(false);
			_userCharacter._txtGs.Text = string.Empty;
			_userCharacter._txtName.Text = string.Empty;
		}
	}

	private void SetStageAchieveInfo()
	{
		List<StageMissionData> stageMissionData = SingletonGameObjectBase<StageMissionManager>.Instance.GetStageMissionData(_StageCode);
		if (stageMissionData != null)
		{
			for (int i = 0; i < stageMissionData.Count; i++)
			{
				SetAchieve(i, stageMissionData[i].IsClear(), stageMissionData[i].GetMissionName());
			}
		}
	}

	/// <summary>
	/// Indexes outside 0 to 2 are ignored. A cleared mission plays "success" in green, and any
	/// other plays "progress" in white.
	/// </summary>
	private void SetAchieve(int Index, bool isMissionClear, string strMissionName)
	{
		string animName = string.Empty;
		animName = ((!isMissionClear) ? "progress" : "success");
		Color color = ((!isMissionClear) ? new Color(1f, 1f, 1f, 1f) : new Color(0f, 1f, 0f, 1f));
		if (Index >= 0 && Index < 3)
		{
			_AchieveMark[Index].PlayAnim(animName);
			_txtAchieveDiscription[Index].Color = color;
			_txtAchieveDiscription[Index].Text = strMissionName;
			GameUtil.AutoChangeSpriteText(_txtAchieveDiscription[Index], 290f, 23f, 14f);
		}
	}

	/// <summary>
	/// The instant panel is set up for the stage but shown only in Single.
	/// </summary>
	private void SetInstant()
	{
		_uiInstants.Setup(_StageCode);
		_uiInstants.gameObject.SetActive(_stageType == StageType.Single);
	}

	/// <summary>
	/// The potion slots show the hero's own stock of the same two item codes that the hp and mp
	/// reward columns use. The slots are hidden when no hero is loaded.
	/// </summary>
	private void SetPlayerPotion()
	{
		if (SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq > 0)
		{
			_hpPotionSlot._btnSlot.gameObject.SetActive(true);
			_mpPotionSlot._btnSlot.gameObject.SetActive(true);
			ItemBase data = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, 100210008);
			_hpPotionSlot._uiItem.SetData(data);
			ItemBase data2 = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, 100210009);
			_mpPotionSlot._uiItem.SetData(data2);
		}
		else
		{
			_hpPotionSlot._btnSlot.gameObject.SetActive(false);
			_mpPotionSlot._btnSlot.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// A new countdown cancels the current one, while passing null closes the current one instead.
	/// The countdown that is kept gets its scale reset to 1.
	/// </summary>
	public void SetWaitCountdown(UIWaitCountdownBase waitCountdown)
	{
		if (waitCountdown != null && _waitCountdown != null)
		{
			_waitCountdown.Cancel();
			_waitCountdown = null;
		}
		else if (_waitCountdown != null)
		{
			_waitCountdown.Close();
			_waitCountdown = null;
		}
		_waitCountdown = waitCountdown;
		if (_waitCountdown != null)
		{
			_waitCountdown.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	public void SetWaitName(string name)
	{
		_WaitName = name;
	}

	public void SetRequester(bool isRequester)
	{
		_IsRequester = isRequester;
	}

	/// <summary>
	/// Empties the partner slot. The sequence is zeroed first so that SetOther accepts the empty
	/// info, and the wait name is cleared.
	/// </summary>
	public void ClearOther()
	{
		SetOtherSeq(0);
		SetOther(0, 0, 0, default(Constants.LobbyCharacterInfo));
		SetWaitName(string.Empty);
		StartCoroutine(SetOtherInfo());
	}

	/// <summary>
	/// Acts only if the name equals the awaited partner (string.Compare returns 0). It releases the
	/// party manager, shows a popup and cancels the countdown.
	/// </summary>
	public void NotifyDenyParty(string name)
	{
		if (string.Compare(name, _WaitName) == 0)
		{
			SingletonGameObjectBase<PartyNetManager>.ReleaseInstance();
			UISystemPopUp.Show(new SystemPopupInfo(920802005, delegate
			{
			}, UISystemPopUp.ButtonTextCode.OK), false);
			if (_waitCountdown != null)
			{
				_waitCountdown.Cancel();
				_waitCountdown = null;
			}
		}
	}

	/// <summary>
	/// Only a matching name cancels the countdown. The field is cleared either way inside that
	/// branch.
	/// </summary>
	public void NotifyFailedParty(string name)
	{
		if (string.Compare(name, _WaitName) == 0)
		{
			if (_waitCountdown != null)
			{
				_waitCountdown.Cancel();
			}
			_waitCountdown = null;
		}
	}

	public void SetOtherSeq(int otherSeq)
	{
		_otherSequence = otherSeq;
	}

	/// <summary>
	/// Accepts partner data only for the sequence already stored, then resets both ready flags and
	/// redraws the slot through the coroutine.
	/// </summary>
	public void SetOther(int otherSequence, int otherVip, int otherGs, Constants.LobbyCharacterInfo otherInfo)
	{
		if (_otherSequence == otherSequence)
		{
			_isPlayerReady = false;
			_isOtherReady = false;
			_otherVip = otherVip;
			_otherGs = otherGs;
			_otherInfo = otherInfo;
			StartCoroutine(SetOtherInfo());
		}
	}

	/// <summary>
	/// Shows the loading indicator and waits frame by frame until the player's model has loaded, so
	/// the two models never start loading at the same time. It then either fills the partner panel
	/// or empties it.
	/// </summary>
	private IEnumerator SetOtherInfo()
	{
		UILoadingIndicator.Show(0f);
		while (!_isHeroModelLoadComplete)
		{
			yield return null;
		}
		if (_otherCharacter != null)
		{
			_imgReady.gameObject.SetActive(false);
			if (_otherSequence > 0)
			{
				_imgEmpty.gameObject.SetActive(false);
				_otherCharacter._imgNameBg.gameObject.SetActive(true);
				StringBuilder stringBuilder = new StringBuilder();
				// Same layout as the player's plate but with a green level color. The threshold
				// here comes from LocalizationUtil.GetValue with the same code the player's plate
				// reads from the data table.
				stringBuilder.Append("[#C4DF9B]Lv. ");
				stringBuilder.Append(_otherInfo._Levels[0].ToString("N0"));
				int num = Convert.ToInt32(LocalizationUtil.GetValue(800204011));
				if (_otherInfo._Levels[0] >= num)
				{
					stringBuilder.Append("[#DE62F4](");
					stringBuilder.Append(_otherInfo._Levels[1].ToString("N0"));
					stringBuilder.Append(") [#C4DF9B]");
				}
				stringBuilder.Append("  ");
				stringBuilder.Append(_otherInfo._Name);
				_otherCharacter._txtName.Text = stringBuilder.ToString();
				stringBuilder.Length = 0;
				_otherCharacter._txtGs.Text = _otherGs.ToString("N0");
				if (_otherCharacter._txtGs.Text.Length > 8)
				{
					_otherCharacter._txtGs.SetCharacterSize(20f);
				}
				else
				{
					_otherCharacter._txtGs.SetCharacterSize(24f);
				}
				_otherCharacter.SetAIActive(_isAutoPlayer);
				// The indicator shown at the start of the coroutine is hidden when the partner
				// model finishes spawning.
				_otherCharacter.CreateCharacter(_otherInfo._Sequence, _otherInfo._HeroClassCode, _otherVip, _otherInfo._ForgeLevelList, delegate
				{
					UILoadingIndicator.Hide();
				});
				// With a partner present, Random and Invite are locked and Retry appears so the
				// slot can be reset.
				_btnRandom.controlIsEnabled = false;
				_btnInvite.controlIsEnabled = false;
				_btnRetry.gameObject.SetActive(true);
			}
			else
			{
				// An empty slot hides the indicator at once, destroys any partner model, disables
				// Start and unlocks Random and Invite.
				_imgEmpty.gameObject.SetActive(true);
				_otherCharacter._imgNameBg.gameObject.SetActive(false);
				_otherCharacter._txtGs.Text = string.Empty;
				_otherCharacter._txtName.Text = string.Empty;
				_otherCharacter.DestoryCharacterModel(_isRemoveManagerData);
				UILoadingIndicator.Hide();
				_btnStart.controlIsEnabled = false;
				_btnRandom.controlIsEnabled = true;
				_btnInvite.controlIsEnabled = true;
				_btnRetry.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Single enables Start once both models have loaded. Multi changes it only while a partner is
	/// set, enabling it when the player is not yet ready and the models have loaded, so
	/// RequestReady's disable holds.
	/// </summary>
	private void CheckAbleStart()
	{
		switch (_stageType)
		{
		case StageType.Single:
			_btnStart.controlIsEnabled = _IsAbleClose;
			break;
		case StageType.Multi:
			if (_otherInfo._Sequence > 0)
			{
				_btnStart.controlIsEnabled = !_isPlayerReady && _IsAbleClose;
			}
			break;
		}
	}
}
