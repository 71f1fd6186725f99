/*
 * Shows one stage rank reward item chosen by a StageRankRewardType. InsertSlot stores the type,
 * marks the slot in use and enables the child view. Initialize fills the item only when the type
 * is not None. SetChildObject finds the child UIItem by name, or creates one at scale 1 and
 * registers it with the root through AddChildren. _Child exposes the bound view object.
 */
using UnityEngine;

public class UIStageRankRewardSlotBase : UILItemChildContainerBase
{
	protected UIStageRankRewardSlot _uiRoot = null;
	public	GameObject _Child{get{return _child;}}

	UIItem _uiItem = null;
	Constants.StageRankRewardType _resType = Constants.StageRankRewardType.None;

	public UIStageRankRewardSlotBase(string name, UILItemRoot itemRoot, Vector3 position) 
		: base(name, itemRoot, position)
	{
	}
	protected override	void  DetachChildObject()
	{
		if (_uiRoot == null)
			_uiRoot = _child.GetComponent<UIStageRankRewardSlot>();
		
		if (_uiRoot != null)
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIStageRankRewardSlot).ToString(), _uiRoot);
			_uiRoot.TryUnloadPathKey();
		}
	}

	
	protected override int	GetChildObjectPathKey()
	{
		return UIStageRankRewardSlot.GetPrefabPathKey();
	}
	
	protected override GameObject	GetChildResource()
	{
		UIStageRankRewardSlot resource = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIStageRankRewardSlot).ToString()) as UIStageRankRewardSlot;
		
		if (resource == null)
			return null;
		
		return resource.gameObject;
	}
	
	protected override void SetChildObject()
	{
		if (_child != null)
		{
			_uiRoot = _child.GetComponent<UIStageRankRewardSlot>();
			_uiItem = UIContainerRoot.FindChildComponent<UIItem>(_child.transform, "UIItem");

			if(_uiItem == null)
			{
				_uiItem = UIItem.Create(_child.transform, Vector2.zero, 1.0f);
				_uiLitemRoot.AddChildren(_uiItem.gameObject);
			}
		}
	}
	
	/// <summary>
	/// This is virtual, so a subclass can change how the reward type is recorded.
	/// </summary>
	public virtual void InsertSlot(Constants.StageRankRewardType resType)
	{
		_isInit = true;

		_resType = resType;

		EnableChildObject();
		_uiLitemRoot.RefreshClipedRect();
	}
	
	protected override	void  Initialize()
	{		
		if (_resType != Constants.StageRankRewardType.None)
			SetInfo();
	}

	private void SetInfo()
	{	
		// The item code is offset from 150300 by the type's value minus one, so a type valued 1
		// gives 150300 and a type valued 3 gives 150302.
		int itemCode = 150300 + (int)_resType - 1;
		_uiItem.SetData(itemCode);
	}
}
