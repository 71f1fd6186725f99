/*
 * A scroll-list row for one quest. InsertItem stores the quest sequence and the owning UIQuest
 * window. SetChildObject binds the pooled UIQuestSlot widgets. Initialize then fills the row from
 * QuestManager and the data table: layout by sort type, colored name, party note, NPC portrait and
 * a state marker. A tap asks the parent window to select the row. The highlight image is borrowed
 * from that window and hung under the background button. DetachChildObject destroys the markers
 * this class created, hands the highlight back and returns the slot component to the prefab pool.
 */
using UnityEngine;
using System;

[Serializable]
public class UIQuestSlotBase : UILItemChildContainerBase
{
	// Container
	protected UIQuestSlot _uiRoot;
	// Sprites
	private UIButton _btnBackground;
	private SimpleSprite _imgNpcPortrate;
	// Texts
	private SpriteText _txtQuestName;
	private SpriteText _txtPartyAble;

	// 변수입니다. 건들지 마세요.
	private PackedSprite _imgNewQuest;
	/// <summary>
	/// Owned by the parent window, not by this slot: only borrowed while selected, and reparented
	/// back in DetachSelectedImage.
	/// </summary>
	private PackedSprite _imgSelectedQuest;
	/// <summary>
	/// Created on demand and shared by SetProgressState and SetCompleteState; destroyed only in
	/// DetachChildObject.
	/// </summary>
	private Transform _containerQuestState;

	private PackedSprite _imgBackground;
	private PackedSprite _imgHeroMark;
	private SpriteText _txtHero;

	public int _questSeq;
	/// <summary>
	/// Kept across rebinding, so Initialize can reattach the highlight on a fresh child object.
	/// </summary>
	private bool _isSelected = false;
	public UIQuest _parentWin;

	public UIQuestSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
	{
	}

	/// <summary>
	/// Runtime-created markers are destroyed so the next binding builds them again. The highlight
	/// is handed back before pooling because it sits under _btnBackground, inside the pooled
	/// object. _uiRoot is looked up from _child if it was never cached.
	/// </summary>
	protected override void DetachChildObject()
	{
		if(_containerQuestState != null)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_containerQuestState.gameObject, 0f);
			_containerQuestState = null;
		}

		if(_imgNewQuest != null)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_imgNewQuest.gameObject, 0f);
			_imgNewQuest = null;
		}

		DetachSelectedImage();

		if(_uiRoot == null) _uiRoot = _child.GetComponent<UIQuestSlot>();
		if(_uiRoot != null)
		{
			// Pooled under the type-name key, the same key GetChildResource reads back.
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIQuestSlot).ToString(), _uiRoot);
			_uiRoot.TryUnloadPathKey();
		}
	}

	protected override int GetChildObjectPathKey()
	{
		return UIQuestSlot.GetPrefabPathKey();
	}

	protected override GameObject GetChildResource()
	{
		// Yields null when the pool holds no UIQuestSlot for this key.
		UIQuestSlot prefabData = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIQuestSlot).ToString()) as UIQuestSlot;
		if(prefabData == null) return null;
		return prefabData.gameObject;
	}

	protected override void SetChildObject()
	{
		if(_child == null) return;

		_uiRoot = _child.GetComponent<UIQuestSlot>();
		_btnBackground = UIContainerRoot.SetInputDelegate<UIButton>(_child.transform, "_btnBackground", OnClickCommand);
		_imgNpcPortrate = UIContainerRoot.FindChildComponent<SimpleSprite>(_child.transform, "_imgNpcPortrate");
		_txtQuestName = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtQuestName");
		_imgBackground = UIContainerRoot.FindChildComponent<PackedSprite>(_child.transform, "_imgBackground");
		_imgHeroMark = UIContainerRoot.FindChildComponent<PackedSprite>(_child.transform, "_imgHeroMark");
		// _txtHero lives under the hero mark, so _imgHeroMark must be found first.
		_txtHero = UIContainerRoot.FindChildComponent<SpriteText>(_imgHeroMark.transform, "_txtHero");
		_txtHero.Text = LocalizationUtil.GetMent(920203401);

		_txtPartyAble = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtPartyAble");
	}

	protected override void Initialize()
	{
		if(_child == null) return;

		// Depends on _questSeq set by InsertItem; an unknown sequence leaves the row as it was.
		RenewalQuest quest = SingletonGameObjectBase<QuestManager>.Instance.GetRenewalQuest(_questSeq);
		if(quest == null) return;

		InitQuestStreamType(quest);

		// Wraps the quest name with a color tag; the tagged string is read from _NewText.
		Constants.FontReplace fontReplace = new Constants.FontReplace(quest._Name, "[#6c1d0f]");
		_txtQuestName.Text = fontReplace._NewText;
		
		// The table value is cast to int, and nonzero means true. For example, 0 gives false, so
		// the localized "not party" note is shown; otherwise the text is cleared.
		bool partyAble = Convert.ToBoolean((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(quest._Code, "party_able"));
		if(partyAble)
		{
			_txtPartyAble.Text = string.Empty;
		}
		else
		{
			_txtPartyAble.Text = LocalizationUtil.GetName(961100004);
		}

		SetNpcIcon(quest._Code);

		// States other than these three add no marker.
		switch(quest._CurrentQuestState)
		{
		case QuestState.Give: // 새로운 퀘스트
			SetNewState();
			break;
		
		case QuestState.Progress: // 수락해서 진행 중
			SetProgressState();
			break;
		
		case QuestState.Complete: // 마크 중인 퀘, 완료 중
			SetCompleteState();
			break;
		}

		// Restores the highlight when the row was selected before the child was rebuilt.
		if(_isSelected)
			AttachSelectedImage();

		_uiLitemRoot.RefreshClipedRect();
	}

	/// <summary>
	/// Tutorial and Hero share one layout: mark shown, background frame 0, name at x -100. Sub
	/// hides the mark, uses frame 1 and moves the name to x -145. Any other sort type keeps
	/// whatever the previous binding set.
	/// </summary>
	private void InitQuestStreamType(RenewalQuest quest)
	{
		switch(quest._SortType)
		{
		case QuestSortType.Tutorial:
		case QuestSortType.Hero:
			_imgHeroMark.gameObject.SetActive(true);	
			_imgBackground.PlayAnim(0);
			_txtQuestName.transform.localPosition = new Vector3(-100f, 20f, -20f);
				
			break;

		case QuestSortType.Sub:
			_imgHeroMark.gameObject.SetActive(false);
			_imgBackground.PlayAnim(1);
			_txtQuestName.transform.localPosition = new Vector3(-145f, 20f, -20f);
			break;
		}
	}

	/// <summary>
	/// Two lookups: quest code to NPC code via "npc_icon", then NPC code to an illustration key.
	/// Only keys above 0 load. Clipping is refreshed when the sprite change reports success.
	/// </summary>
	private void SetNpcIcon(int questCode)
	{
		int npcCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(questCode, "npc_icon");
		int imgKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(npcCode, "icon_illust_key");
		int width = 174;
		int height = 137;

		if(imgKey > 0)
		{
			_uiRoot.ChangeSimpleSprite(_imgNpcPortrate, imgKey, width, height, false, (bool result) => {
				if(result)
					_uiLitemRoot.RefreshClipedRect();
					return; }, true);

		}
	}

	/// <summary>
	/// Fields must be set before EnableChildObject, since Initialize reads _questSeq and selection
	/// needs _parentWin.
	/// </summary>
	public void InsertItem(UIQuest parentWin, int questSeq)
	{
		_questSeq = questSeq;
		_parentWin = parentWin;
		_isInit = true;
		EnableChildObject();
	}

	private void SetNewState()
	{
		// Created once and reused until DetachChildObject destroys it.
		if(_imgNewQuest == null)
		{
			_imgNewQuest = _uiLitemRoot.CreateChildren<PackedSprite>(_child.transform, 351211, "_imgNewQuest", new Vector3(-270f, 20f, -50f));	
		}
	}

	private void SetProgressState()
	{
		// Created once; the complete state reuses the same container and only recolors and
		// rewrites its text.
		if(_containerQuestState == null)
		{
			_containerQuestState = _uiLitemRoot.CreateChildren(_child.transform, 351210, "_containerQuestState", new Vector3(191.6f, -20f, -20f)).transform;
		}

		SpriteText _txtQuestState;
		_txtQuestState = UIContainerRoot.FindChildComponent<SpriteText>(_containerQuestState, "_txtQuestState");
		// Divides 0–255 channel values into Unity's 0–1 range.
		_txtQuestState.SetColor(new Color(255f/255f, 230f/255f, 153f/255f));
		_txtQuestState.Text = LocalizationUtil.GetMent(920203101);
	}

	private void SetCompleteState()
	{
		if(_containerQuestState == null)
		{
			_containerQuestState = _uiLitemRoot.CreateChildren(_child.transform, 351210, "_containerQuestState", new Vector3(191.6f, -20f, -20f)).transform;
		}

		PackedSprite _imgQuestState;
		_imgQuestState = UIContainerRoot.FindChildComponent<PackedSprite>(_containerQuestState, "_imgQuestState");

		SpriteText _txtQuestState;
		_txtQuestState = UIContainerRoot.FindChildComponent<SpriteText>(_containerQuestState, "_txtQuestState");
		_txtQuestState.SetColor(new Color(0f/255f, 250f/255f, 0f/255f));
		_txtQuestState.Text = LocalizationUtil.GetMent(920203102);
	}


	/// <summary>
	/// Only taps act. Other controls are detargeted and click feedback plays even when there is no
	/// parent window to notify.
	/// </summary>
	private void OnClickCommand(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow, 1f, false);
			if(_parentWin == null) return;
			_parentWin.SetSelect(this);
		}
	}

	/// <summary>
	/// A repeated call with the same value is a no-op, so the info panel is not set up again.
	/// Selecting assumes _parentWin is set.
	/// </summary>
	public void SetSelected(bool isSelected)
	{
		if(_isSelected == isSelected) return;

		_isSelected = isSelected;
		if(isSelected)
		{
			AttachSelectedImage();

			_parentWin._uiQuestInfo.Setup(_questSeq);
			
		}
		else
			DetachSelectedImage();
	}

	/// <summary>
	/// Sub quests use frame 1 and y -3, giving position (-12, -3, -10). Tutorial and Hero use frame
	/// 0 and y 0. An unknown quest keeps y 0 and the current frame. Registering with the item root
	/// and refreshing keeps scroll clipping applied to the image.
	/// </summary>
	public void AttachSelectedImage()
	{
		if(_parentWin == null) return;
		_imgSelectedQuest = _parentWin.GetSelectedImage();

		if(_imgSelectedQuest != null)
		{
			_imgSelectedQuest.gameObject.SetActive(true);
			_imgSelectedQuest.Hide(false);
			RenewalQuest quest = SingletonGameObjectBase<QuestManager>.Instance.GetRenewalQuest(_questSeq);
			float reiszedY = 0f;

			if(quest != null)
			{
				switch(quest._SortType)
				{
				case QuestSortType.Tutorial:
				case QuestSortType.Hero:
					_imgSelectedQuest.PlayAnim(0);
					reiszedY = 0f;
					break;
			
				case QuestSortType.Sub:
					_imgSelectedQuest.PlayAnim(1);
					reiszedY = -3f;
					break;
				}
			}


			_imgSelectedQuest.transform.parent = _btnBackground.transform;
			_imgSelectedQuest.transform.localScale = Vector3.one;
			_imgSelectedQuest.transform.localPosition = new Vector3( -12f, reiszedY, -10f);
			_uiLitemRoot.AddChildren(_imgSelectedQuest.gameObject);
			_uiLitemRoot.RefreshClipedRect();
		}
	}

	/// <summary>
	/// Reverses AttachSelectedImage: the image goes back under the parent window, is unregistered
	/// from clipping, hidden and forgotten.
	/// </summary>
	private void DetachSelectedImage()
	{
		if(_imgSelectedQuest != null)
		{
			_imgSelectedQuest.transform.parent = _parentWin.transform;
			_uiLitemRoot.RemoveChildren(_imgSelectedQuest.gameObject);
			_imgSelectedQuest.gameObject.SetActive(false);
			_imgSelectedQuest = null;
		}
	}
}
