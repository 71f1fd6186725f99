/*
 * A scroll-list row for one raid season. InsertItem stores the season code and craft flag, then
 * enables the child. Initialize fills the name, season label, picture, lock and craft button. Taps
 * open the craft window only when crafting is enabled. Detaching returns the slot component to the
 * prefab pool.
 */
using UnityEngine;

public class UIRaidListSlotBase : UILItemChildContainerBase
{
	protected UIRaidListSlot _uiRoot;

	// Sprites
	protected UIButton _btn;
	protected UIButton _btnCraft;
	protected SpriteText _txtCraft;
	protected PackedSprite _imgLock;
	protected SimpleSprite _imgRaid;

	// Texts
	protected SpriteText _txtName;
	protected SpriteText _txtSeason;

	// 변하는 값
	public int _SeasonCode;
	public bool _EnableCraft;

	public UIRaidListSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
	{
	}

	/// <summary>
	/// _uiRoot falls back to a lookup on _child if it was never cached.
	/// </summary>
	protected override void DetachChildObject()
	{
		if(_uiRoot == null) _uiRoot = _child.GetComponent<UIRaidListSlot>();
		if(_uiRoot != null)
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIRaidListSlot).ToString(), _uiRoot);
			_uiRoot.TryUnloadPathKey();
		}
	}

	protected override int GetChildObjectPathKey()
	{
		return UIRaidListSlot.GetPrefabPathKey();
	}

	protected override GameObject GetChildResource()
	{
		UIRaidListSlot prefabData = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIRaidListSlot).ToString()) as UIRaidListSlot;
		if(prefabData == null) return null;
		return prefabData.gameObject;
	}

	protected override void SetChildObject()
	{
		if(_child == null) return;

		_uiRoot = _child.GetComponent<UIRaidListSlot>();
		_btn = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btn");
		// The whole card and the inner craft button share one handler, so tapping either opens
		// crafting.
		_btn.SetInputDelegate(OnClickCraft);
		_btnCraft = UIContainerRoot.FindChildComponent<UIButton>(_btn.transform, "_btnCraft");
		_btnCraft.SetInputDelegate(OnClickCraft);
		_txtCraft = UIContainerRoot.FindChildComponent<SpriteText>(_btnCraft.transform, "_txtCraft");
		_imgLock = UIContainerRoot.FindChildComponent<PackedSprite>(_btn.transform, "_imgLock");
		_imgRaid = UIContainerRoot.FindChildComponent<SimpleSprite>(_btn.transform, "_imgRaid");
		_txtName = UIContainerRoot.FindChildComponent<SpriteText>(_btn.transform, "_txtName");
		_txtSeason = UIContainerRoot.FindChildComponent<SpriteText>(_btn.transform, "_txtSeason");
	}

	/// <summary>
	/// A season code of 0 or below leaves the widgets untouched.
	/// </summary>
	protected override void Initialize()
	{
		if(_SeasonCode > 0)
		{
			SetBtnState();
		}
	}

	public void InsertItem(int seasonCode, bool enableCraft)
	{
		_SeasonCode = seasonCode;
		_EnableCraft = enableCraft;
		_isInit = true;
		EnableChildObject();
		_uiLitemRoot.RefreshClipedRect();
	}

	private void SetBtnState()
	{
		if(_child == null) return;

		if(_SeasonCode > 0)
		{
			_txtName.Text = LocalizationUtil.FindName(_SeasonCode);
			_txtCraft.Text = LocalizationUtil.GetMent(920278601); // 920278601	||	제작하기

			string seasonStr = LocalizationUtil.GetMent(920278602); // 920278602	||	시즌$1
			// The season number is the code modulo 100; for example, 2503 gives "3", which fills
			// the localized season format.
			Constants.StringReplace fontReplace = new Constants.StringReplace(seasonStr, new string[]{(_SeasonCode % 100).ToString()});
			_txtSeason.Text = fontReplace._NewText;

			// When crafting is enabled, the table's image key shows the picture, or clears it when
			// the key is 0 or below, and the craft button is enabled. Otherwise the lock is shown,
			// the button is disabled and the picture is cleared.
			if(_EnableCraft)
			{
				int imgKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_SeasonCode, "icon_img_key");
				if(imgKey > 0)
				{
					_uiRoot.ChangeSimpleSprite(_imgRaid, imgKey, 294, 369, false, null, true);
				}
				else
				{
					_uiRoot.ClearSimpleSprite(_imgRaid);
				}
					
				_imgLock.gameObject.SetActive(false);
				_btnCraft.controlIsEnabled = true;
			}
			else
			{
				_imgLock.gameObject.SetActive(true);
				_btnCraft.controlIsEnabled = false;
				_uiRoot.ClearSimpleSprite(_imgRaid);
			}
		}
	}

	private void ResetBtnState()
	{
		if(_child == null) return;

		_txtName.Text = string.Empty;
		_uiRoot.ClearSimpleSprite(_imgRaid);
	}

	protected void OnClickCraft(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Taps are ignored unless crafting was enabled through InsertItem.
			if(_EnableCraft)
			{
				UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
				UIEquipCraft.Create(_SeasonCode);
			}
		}
	}
}
