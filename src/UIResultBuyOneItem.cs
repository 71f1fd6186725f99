/*
 * Shows the result of a single purchase: either one obtained item or pet in slot 0, or, for a
 * piece result, a source entry in slot 1 and the obtained entry in slot 2 with an arrow and hint.
 * Create reuses an open container of this name or builds one. Setup then stores the inputs, picks
 * which slots, hint and title frame to show, and starts the InsertSlots coroutine before opening.
 * Each InsertSlot fills a slot from its named children, plays a rank-based sound and records the
 * new icon in _slotIcons so the next fill destroys it. Closing by the OK button or the back key
 * destroys the container.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.UI;

public class UIResultBuyOneItem : UIContainerBase
{

	/// <summary>
	/// Child widgets below are resolved by name in SetChild and read by Setup and the slot methods.
	/// </summary>
	protected PackedSprite _imgBg;
	protected BTButton _btnFrame;
	protected PackedSprite _imgTitle;
	protected UIButton _btnBg;
	protected UIButton _btnOK;
	protected SpriteText _txtOK;
	protected PackedSprite _imgArrow;
	protected SpriteText _txtHint;


	#region FrameInfo


	private int _tableCode;
	/// <summary>
	/// Passed to new ItemBase together with 1 to draw the source entry in slot 1 when a piece comes
	/// from an item box.
	/// </summary>
	private int _sourceCode;

	//상자 구하는데 사용됨
	List<ItemBase> _Items;
	//펫 정보
	List<PetInfo> _Pets;
	//펫 조각 획득 여부, 혹은 조각 상자 획득
	bool _IsPiece;
	//펫 조각 상자인가
	bool _IsPet;

	UIItem _uiItem;

	#endregion

	/// <summary>
	/// Slot roots found as _imgSlot0 to _imgSlot2: slot 0 holds a plain result, slots 1 and 2 hold
	/// the source and the obtained piece.
	/// </summary>
	private Transform[] _imgSlotArr = new Transform[3];

	/// <summary>
	/// Icons created by InsertSlot; InsertSlots destroys and forgets them before filling, so
	/// repeated Setup calls on a reused container don't stack icons.
	/// </summary>
	private List<GameObject> _slotIcons = new List<GameObject>();

	/// <summary>
	/// Audio handles that PlayRuneSound stops, when set, before starting a new effect.
	/// </summary>
	OBTARIX.Audio _normalAudio;

	OBTARIX.Audio _legendAudio;




	public UIResultBuyOneItem() { }

	private static readonly float _SlotW = 200f;


	public static string GetDefaultName()
	{
		return "UIResultBuyOneItem";
	}

	/// <summary>
	/// Reuses the registered container of this name when present, so only one result popup exists;
	/// either way Setup refills and opens it. A null or empty items list marks a pet result, so
	/// pets must then hold at least one entry.
	/// </summary>
	public static UIResultBuyOneItem Create(int tableCode, int src_code, bool isPiece = false, List<ItemBase> items = null, List<PetInfo> pets = null)
	{
		UIResultBuyOneItem uiContainer;

		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			uiContainer = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIResultBuyOneItem;
			uiContainer.Setup(tableCode, src_code, isPiece, items, pets);
		}
		else
		{
			uiContainer = Create<UIResultBuyOneItem>(GetDefaultName(), (int)UIResource.Panel_Result_BuyOneItem, false);
			uiContainer.Setup(tableCode, src_code, isPiece, items, pets);
		}
		return uiContainer;
	}
	#region FrameProc

	/// <summary>
	/// Turns on back-key handling; OnInputBack then acts the same as tapping OK.
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickOK();
	}

	/// <summary>
	/// Destroys the container by name after the base close work, so the next Create builds a new
	/// one instead of reusing it.
	/// </summary>
	protected override void CloseProccess()
	{
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}


	/// <summary>
	/// Lookups are nested: title, arrow, hint and the three slots sit under _btnFrame, which sits
	/// under _imgBg, so _imgBg must be found first. The OK button is wired to the pointer overload
	/// of OnClickOK.
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();


		_imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgBg");

		_btnFrame = UIContainerRoot.FindChildComponent<BTButton>(_imgBg.transform, "_btnFrame");

		_imgTitle = UIContainerRoot.FindChildComponent<PackedSprite>(_btnFrame.transform, "_imgTitle");

		_imgArrow = UIContainerRoot.FindChildComponent<PackedSprite>(_btnFrame.transform, "_imgArrow");


		_txtHint = UIContainerRoot.FindChildComponent<SpriteText>(_btnFrame.transform, "_txtHint");

		for (int i = 0; i < 3; i++)
		{
			_imgSlotArr[i] = UIContainerRoot.FindChildComponent<Transform>(_btnFrame.transform, "_imgSlot" + i);
		}


		_btnOK = UIContainerRoot.AddInputDelegate<UIButton>(_imgBg.transform, "_btnOK", OnClickOK);
		_txtOK = UIContainerRoot.FindChildComponent<SpriteText>(_btnOK.transform, "_txtOK");
	}

	#endregion



	/// <summary>
	/// Order matters: fields are stored before CreateRandomRune reads them, and Open runs last,
	/// after the coroutine that fills the slots has been started.
	/// </summary>
	public void Setup(int tableCode, int src_code, bool isPiece = false, List<ItemBase> items = null, List<PetInfo> pets = null)
	{
		_Items = items;
		_Pets = pets;
		_IsPiece = isPiece;
		_sourceCode = src_code;
		_tableCode = tableCode;

		// A piece result uses slots 1 and 2 with the arrow and hint; any other result uses slot 0
		// alone.
		if (_IsPiece == true)
		{
			SetVisible(_imgSlotArr[0], false);
			SetVisible(_imgSlotArr[1], true);
			SetVisible(_imgSlotArr[2], true);

			SetVisible(_txtHint.transform, true);
			SetVisible(_imgArrow.transform, true);
		}
		else
		{
			SetVisible(_imgSlotArr[0], true);
			SetVisible(_imgSlotArr[1], false);
			SetVisible(_imgSlotArr[2], false);
			SetVisible(_txtHint.transform, false);
			SetVisible(_imgArrow.transform, false);
		}


		//획득한 아이템중 펫이 아이템이 없으면 펫 상자임
		if (items == null || items.Count <= 0)
		{
			_IsPet = true;
		}
		else
		{
			_IsPet = false;
		}

		// Only a plain item result (neither pet nor piece) gets the ITEM title frame; pet results
		// and piece results both get PIECE.
		if (_IsPet == false && _IsPiece == false)
		{
			_imgTitle.PlayAnim((int)ResultType.ITEM);

		}
		else
		{
			_imgTitle.PlayAnim((int)ResultType.PIECE);

		}


		CreateRandomRune();

		Open();
	}

	private void SetVisible(Transform go, bool isvisible)
	{
		if (go == null)
		{
			return;
		}
		go.gameObject.SetActive(isvisible);
	}

	/// <summary>
	/// Sets the OK label and the hint, then starts slot filling. A piece hint depends on whether it
	/// came from a pet or an item; other results clear it. The loading indicator is hidden as soon
	/// as the coroutine is started, not when it finishes.
	/// </summary>
	void CreateRandomRune()
	{
		gameObject.SetActive(false);

		UILoadingIndicator.Show();

		gameObject.SetActive(true);

		_txtOK.Text = LocalizationUtil.GetMent(920266301);

		if (_IsPiece == true)
		{
			if (_IsPet == true)
			{
				_txtHint.Text = LocalizationUtil.GetMent(920241102);
			}
			else
			{
				_txtHint.Text = LocalizationUtil.GetMent(920241008);
			}
		}
		else
		{
			_txtHint.Text = string.Empty;
		}

		SetItem();

		UILoadingIndicator.Hide();
	}


	void SetItem()
	{
		StopCoroutine("InsertSlots");
		// InsertSlots yields between the two piece slots, so slot 2 appears 0.2 s after slot 1.
		StartCoroutine(InsertSlots());
	}

	IEnumerator InsertSlots()
	{
		Clear(false);

		// Destroying earlier icons first means a reused container never shows the last result's
		// icons next to the new ones.
		foreach (GameObject icon in _slotIcons)
		{
			if (icon != null)
			{
				Destroy(icon);
			}
		}
		_slotIcons.Clear();

		//뽑은만큼 슬롯 만들어줌
		_btnOK.gameObject.SetActive(false);

		// OK stays hidden until every slot is filled, so the button can't be tapped during the
		// reveal.
		if (_IsPiece == true)
		{
			//펫 상자를 구하고 조각 하나를 획득함
			if (_IsPet == true)
			{

				// For a pet piece the slot 1 entry is a new PetInfo built only from the first
				// pet's code plus fixed arguments; the obtained pet itself follows in slot 2.
				PetInfo src = new PetInfo(0, _Pets[0]._petCode, false);

				InsertSlot(_imgSlotArr[1], src, true);

				yield return new WaitForSeconds(0.2f);

				InsertSlot(_imgSlotArr[2], _Pets[0], false);
			}
			else
			{

				// For an item piece the source is rebuilt from _sourceCode and the obtained item
				// is _Items[0].
				ItemBase src = new ItemBase(_sourceCode, 1);

				InsertSlot(_imgSlotArr[1], src, true);

				yield return new WaitForSeconds(0.2f);

				InsertSlot(_imgSlotArr[2], _Items[0], false);
			}
		}
		else
		{
			// A non-piece result shows only the first entry of the pets or items list; further
			// entries are not drawn.
			if (_IsPet == true)
			{
				InsertSlot(_imgSlotArr[0], _Pets[0], true);
			}
			else
			{
				InsertSlot(_imgSlotArr[0], _Items[0], true);
			}

		}


		_btnOK.gameObject.SetActive(true);

	}


	/// <summary>
	/// Ranks above 3 play the legend effect; any other rank, or a missing rank, plays the normal
	/// one.
	/// </summary>
	void PlayRuneSound(ItemBase item, bool isPlayNormalSound)
	{
		if (item._ItemTableInfo.GetRank != null && (int)item._ItemTableInfo.GetRank.RankValue > 3)
		{
			if (_legendAudio != null)
			{
				OBTARIX.SoundManager.Instance.Stop(_legendAudio);
			}

			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_legend);
		}
		else
		{
			if (_normalAudio != null)
			{
				OBTARIX.SoundManager.Instance.Stop(_normalAudio);
			}

			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal);
		}
	}

	/// <summary>
	/// Same rule for pets, read from _petRank directly: a rank of 4 or more plays the legend
	/// effect.
	/// </summary>
	void PlayRuneSound(PetInfo item, bool isPlayNormalSound)
	{
		if (item._petRank > 3)
		{
			if (_legendAudio != null)
			{
				OBTARIX.SoundManager.Instance.Stop(_legendAudio);
			}

			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_legend);
		}
		else
		{
			if (_normalAudio != null)
			{
				OBTARIX.SoundManager.Instance.Stop(_normalAudio);
			}

			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal);
		}
	}

	/// <summary>
	/// Does nothing for a null item. Fills name and icon from the slot's named children and leaves
	/// the count text blank.
	/// </summary>
	void InsertSlot(Transform _slotRoot, ItemBase _item, bool isPlayNormalSound)
	{
		if (_item == null) return;

		PlayRuneSound(_item, isPlayNormalSound);

		PackedSprite _grade = UIContainerRoot.FindChildComponent<PackedSprite>(_slotRoot, "_imgGrade");
		SpriteText _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_slotRoot, "_txtName");
		Transform _slot = UIContainerRoot.FindChildComponent<Transform>(_slotRoot, "_icon_slot");

		PackedSprite _type = UIContainerRoot.FindChildComponent<PackedSprite>(_slotRoot, "_imgPetTypeIcon");

		// Item slots hide the pet-type icon and set the name's local x to 0 whenever its world x
		// isn't already 0.
		if (_type != null)
		{
			_type.gameObject.SetActive(false);

			if (_txtName.transform.position.x != 0f)
			{
				Vector3 pos = _txtName.transform.localPosition;
				pos.x = 0f;
				_txtName.transform.localPosition = pos;
			}
		}

		_txtName.Text = _item._ItemTableInfo.ItemName;

		// Registering the icon in _slotIcons lets the next InsertSlots destroy it.
		UIItem _slotItem = UIItem.Create(_slot, new Vector2(0.3f, 0.3f));
		_slotIcons.Add(_slotItem.gameObject);
		_slotItem.SetData(_item);

		SpriteText _num = UIContainerRoot.FindChildComponent<SpriteText>(_slotRoot, "_txtNum");


		if (_num != null)
		{
			_num.Text = string.Empty;

		}

		//_grade의 위치가 잘못되었으므로 임의의 z 값으로 조정
		Vector3 v = _slotItem.transform.localPosition;
		// The icon's x and y are read before reparenting and written back as local values under
		// _grade.
		v.z = -40f;
		_slotItem.transform.parent = _grade.transform;
		_slotItem.transform.localPosition = v;
	}

	/// <summary>
	/// Pet version: shows the type icon, a piece count only when above zero, and the name looked up
	/// through the table's name_code.
	/// </summary>
	void InsertSlot(Transform _slotRoot, PetInfo _item, bool isPlayNormalSound)
	{
		if (_item == null) return;

		PlayRuneSound(_item, isPlayNormalSound);

		PackedSprite _grade = UIContainerRoot.FindChildComponent<PackedSprite>(_slotRoot, "_imgGrade");
		SpriteText _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_slotRoot, "_txtName");
		Transform _slot = UIContainerRoot.FindChildComponent<Transform>(_slotRoot, "_icon_slot");
		SpriteText _num = UIContainerRoot.FindChildComponent<SpriteText>(_slotRoot, "_txtNum");
		PackedSprite _type = UIContainerRoot.FindChildComponent<PackedSprite>(_slotRoot, "_imgPetTypeIcon");


		if (_type != null)
		{
			_type.gameObject.SetActive(true);

			enumPetType _petType = (enumPetType)(int)OBTARIX.DataTable.Instance.GetData(_item._petCode, "pet_type");
			// The frame index is pet_type minus one, so a pet_type of 2 shows frame 1.
			_type.SetFrame((int)_petType - 1);
		}

		if (_num != null)
		{
			_num.Text = string.Empty;

			// A count of 0 or less leaves the text empty, so a PetInfo with no pieces shows no
			// number.
			if (_item._petPieceCount > 0)
			{
				_num.Text = _item._petPieceCount.ToString();
			}
		}

		int name_code = (int)OBTARIX.DataTable.Instance.GetData(_item._petCode, "name_code");
		_txtName.Text = LocalizationUtil.GetName(name_code);

		UIPetIcon petIcon = UIPetIcon.Create(_slot, new Vector2(0.3f, 0.3f), 1.2f);
		_slotIcons.Add(petIcon.gameObject);

		//프리뷰인경우 그냥 펫을 보여준다
		petIcon.SetData(_item, false, !_item.IsPetSummon);

		// Both this call and SetData's third argument follow IsPetSummon, so they change together.
		if (!_item.IsPetSummon)
		{
			petIcon.SetPieceHide();
		}

		//_grade의 위치가 잘못되었으므로 임의의 z 값으로 조정
		Vector3 v = petIcon.transform.localPosition;
		v.z = -40f;
		petIcon.transform.parent = _grade.transform;
		petIcon.transform.localPosition = v;
	}



	/// <summary>
	/// Empties _Items only when asked; InsertSlots passes false, so the stored results survive each
	/// fill.
	/// </summary>
	void Clear(bool clearResultList)
	{
		if (clearResultList == true)
		{
			_Items.Clear();
		}
	}



	/// <summary>
	/// Only taps act; other pointer events are ignored. Other UI targets are released before
	/// closing.
	/// </summary>
	protected void OnClickOK(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickOK();
		}
	}

	/// <summary>
	/// Shared by the OK button and the back key; Close is called right after starting the click
	/// animation rather than from its empty callback.
	/// </summary>
	void OnClickOK()
	{
		UIContainerRoot.PlayClickAction(_btnOK.transform, delegate ()
		{
		});

		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		Close();
	}
}
