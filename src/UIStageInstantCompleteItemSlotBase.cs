/*
 * Shows one item in an instant-complete row, with an optional lock overlay. InsertSlot stores the
 * item and lock flag, marks the slot in use and enables its child view. SetChildObject binds the
 * lock sprite, finds or creates a UIItem and blanks both. Initialize fills them only when both a
 * child view and an item are present. Pool return and lookup follow the same type-name key pattern
 * as the other slot bases.
 */
using UnityEngine;

public class UIStageInstantCompleteItemSlotBase : UILItemChildContainerBase
{
	protected UIStageInstantCompleteItemSlot	_uiRoot = null;

	ItemBase	_item = null;
	bool _isLock = false;

	UIItem			_uiItem = null;
	PackedSprite		_imgLock = null;

	public UIStageInstantCompleteItemSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
	{
	}

	protected override	void  DetachChildObject()
	{
		if (_uiRoot == null)
			_uiRoot = _child.GetComponent<UIStageInstantCompleteItemSlot>();
		
		if (_uiRoot != null)
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIStageInstantCompleteItemSlot).ToString(), _uiRoot);
			_uiRoot.TryUnloadPathKey();
		}
	}
	
	protected override int	GetChildObjectPathKey()
	{
		return UIStageInstantCompleteItemSlot.GetPrefabPathKey();
	}
	
	protected override GameObject	GetChildResource()
	{
		UIStageInstantCompleteItemSlot resource = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIStageInstantCompleteItemSlot).ToString()) as UIStageInstantCompleteItemSlot;
		
		if (resource == null)
			return null;
		
		return resource.gameObject;
	}

	protected override void SetChildObject()
	{
		if (_child == null)
			return;

		_uiRoot = _child.GetComponent<UIStageInstantCompleteItemSlot>();

		_imgLock			= UIContainerRoot.FindChildComponent<PackedSprite>(_child.transform, "_imgLock");

		_uiItem = UIContainerRoot.FindChildComponent<UIItem>(_child.transform, UIItem.GetDefaultName());
			
		if(_uiItem == null)
		{
			// The created item is scaled from the lock sprite's width divided by 100, so a
			// 78-pixel-wide sprite gives 0.78.
			_uiItem = UIItem.Create(_child.transform, Vector2.zero, (float)_imgLock.ImageSize.x / 100f);
		}

		// Blanking first means a view taken from the pool does not show a previous item or lock.
		Reset();
	}

	protected override	void  Initialize()
	{	
		if (_child == null)
			return;

		if (_item == null)
			return;

		SetInfo();
	}
	
	/// <summary>
	/// _isInit marks the slot as used for GetEmptySlot.
	/// </summary>
	public void InsertSlot(ItemBase item, bool isLock)
	{
		_isInit = true;

		_item = item;
		_isLock = isLock;

		EnableChildObject();
		_uiLitemRoot.RefreshClipedRect();
	}

	private void Reset()
	{
		_imgLock.gameObject.SetActive(false);
		_uiItem.SetData(null);
	}
	
	private void SetInfo()
	{
		_uiItem.SetData(_item);
		_imgLock.gameObject.SetActive(_isLock);
	}
}
