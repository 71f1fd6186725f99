/*
 * Presents a popup listing online friends for a party invite. SetChild resolves the child
 * controls, and Create then calls Setup, which shows a loading indicator and requests the online
 * friend list. The request's callback builds a slot for each qualifying friend, fills the count
 * and empty-list texts, and hides the indicator. Closing, by a tap or by back input, plays click
 * feedback and destroys the container by its default name.
 */
using Holoville.HOTween.Core;
using System.Collections.Generic;

public class UIPartyInvite : UIContainerBase
{
	protected BTButton _btnBg;

	protected UIButton _btnClose;

	protected SpriteText _txtFriendCount;

	protected SpriteText _txtFriend;

	protected BTButton _btnFriendListBg;

	protected UIScrollList _scrList;

	protected SpriteText _txtEmpty;

	protected SpriteText _txtTip;

	public static string GetDefaultName()
	{
		return "UIPartyInvite";
	}

	public static UIPartyInvite Create()
	{
		UIPartyInvite uIPartyInvite = UIContainerBase.Create<UIPartyInvite>(UIPartyInvite.GetDefaultName(), 351151, false, null);
		uIPartyInvite.Setup();
		return uIPartyInvite;
	}

	protected override void SetActivatedInputBack()
	{
		this._IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		this.OnClickClose();
	}

	protected override void SetChild()
	{
		base.SetChild();
		this._btnBg = UIContainerRoot.FindChildComponent<BTButton>(base.transform, "_btnBg");
		// Controls nested under _btnBg, and further under _btnFriendListBg, stay null if their
		// parent is not found.
		if (this._btnBg != null)
		{
			this._btnClose = UIContainerRoot.AddInputDelegate<UIButton>(this._btnBg.transform, "_btnClose", new EZInputDelegate(this.OnClickClose));
			this._txtFriendCount = UIContainerRoot.FindChildComponent<SpriteText>(this._btnBg.transform, "_txtFriendCount");
			this._txtFriend = UIContainerRoot.FindChildComponent<SpriteText>(this._btnBg.transform, "_txtFriend");
			this._btnFriendListBg = UIContainerRoot.FindChildComponent<BTButton>(this._btnBg.transform, "_btnFriendListBg");
			if (this._btnFriendListBg != null)
			{
				this._scrList = UIContainerRoot.FindChildComponent<UIScrollList>(this._btnFriendListBg.transform, "_scrList");
				this._txtEmpty = UIContainerRoot.FindChildComponent<SpriteText>(this._btnFriendListBg.transform, "_txtEmpty");
			}
			this._txtTip = UIContainerRoot.FindChildComponent<SpriteText>(this._btnBg.transform, "_txtTip");
		}
	}

	public void Setup()
	{
		this._txtFriendCount.Text = string.Empty;
		this._txtFriend.Text = LocalizationUtil.GetMent(920202501);
		this._txtTip.Text = LocalizationUtil.GetMent(920202503);
		UILoadingIndicator.Show(0f);
		ProtocolManager.Instance.friendProtocol.RequestOnlineFriend(delegate(bool isSuccess)
		{
			if (isSuccess)
			{
				// Only reached on success, and slots are inserted in the level-sorted order of
				// this list.
				List<FriendInfo> list = SingletonGameObjectBase<FriendManager>.Instance._OnlineGameFriendList.GetList(FriendListBase.SortType.Level);
				if (list.Count > 0)
				{
					for (int i = 0; i < list.Count; i++)
					{
						this.InsertSlot(list[i]);
					}
				}
				// Shows the scroll list's item count over the fetched list size, so five fetched
				// friends with three items in the list give "3/5".
				this._txtFriendCount.Text = this._scrList.Count.ToString() + "/" + list.Count.ToString();
			}
			else
			{
				this._txtFriendCount.Text = string.Empty;
			}
			UILoadingIndicator.Hide();
			// Runs after either outcome, so a failed request still hides the indicator and shows
			// the empty message when no items were added.
			if (this._scrList.Count > 0)
			{
				this._txtEmpty.Text = string.Empty;
			}
			else
			{
				this._txtEmpty.Text = LocalizationUtil.GetMent(920202504);
			}
		});
	}

	private void InsertSlot(FriendInfo info)
	{
		// Friends whose _Online is not 1 get no slot, which is why the count text can show fewer
		// items than the list size.
		if (info._Online == 1)
		{
			UIPartyInviteSlotRoot uIPartyInviteSlotRoot = UIPartyInviteSlotRoot.Create(this._scrList);
			UIPartyInviteSlotBase emptySlot = uIPartyInviteSlotRoot.GetEmptySlot();
			emptySlot.InsertUser(info);
		}
	}

	protected void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Drops every other pointer target before closing, and non-tap events are ignored.
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			this.OnClickClose();
		}
	}

	private void OnClickClose()
	{
		UIContainerRoot.PlayClickAction(this._btnClose.transform, (TweenDelegate.TweenCallback)null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIPartyInvite.GetDefaultName(), null);
	}
}
