using Nettention.Proud;
using UnityEngine;

/// <summary>
/// A row of the party invite list: an online friend who can be invited. Its invite asks for the
/// party server, joins it, sends the invitation over the channel (ChannelNetClient.RequestParty)
/// and waits on the prepare screen for the friend's answer.
/// </summary>
public class UIPartyInviteSlotBase : UILItemChildContainerBase
{
    /// <summary>
    /// Seconds the prepare screen waits for the invited friend.
    /// </summary>
    private const int WaitSeconds = 30;

    protected SpriteText _txtName;

    protected UIButton _btnInvite;

    public FriendInfo _info;

    public UIPartyInviteSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {
    }

    protected override int GetChildObjectPathKey()
    {
        return 351226;
    }

    protected override void SetChildObject()
    {
        _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtName");
        _btnInvite = UIContainerRoot.AddInputDelegate<UIButton>(_child.transform, "_btnInvite", OnClickInvite);
    }

    protected override void Initialize()
    {
        _txtName.Text = _info._Name;
        _btnInvite.Text = LocalizationUtil.GetMent(920202304);
    }

    public void InsertUser(FriendInfo info)
    {
        _info = info;
        _isInit = true;
        EnableChildObject();
    }

    /// <summary>
    /// The friend is invited to the stage of the open prepare screen; the invite list closes.
    /// </summary>
    protected void OnClickInvite(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
        UIStagePrepare prepare = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIStagePrepare.GetDefaultName()) as UIStagePrepare;
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIPartyInvite.GetDefaultName(), null);
        if (prepare == null)
        {
            return;
        }
        string friendName = _info._Name;
        HostID friendHostID = SingletonGameObjectBase<ChannelNetClient>.Instance.FindHostIDByCharacterName(friendName);
        ProtocolManager.Instance.channelUrlProtocol.RequestInformPartyServer(delegate(bool isSuccess)
        {
            if (!isSuccess || SingletonGameObjectBase<PartyNetManager>.IsRelease())
            {
                return;
            }
            PartyNetManager party = SingletonGameObjectBase<PartyNetManager>.Instance;
            CharacterInfo hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
            party.FriendMatchingStart(prepare._StageCode);
            SingletonGameObjectBase<ChannelNetClient>.Instance.RequestParty(friendHostID, hero._Name, hero._Sequence, prepare._AreaCode, prepare._StageCode, prepare._IsHardMode, party._Ip, party._Port, hero._Sequence);
            prepare.SetRequester(true);
            prepare.SetWaitName(friendName);
            System.Action giveUp = delegate
            {
                SingletonGameObjectBase<ChannelNetClient>.Instance.RequestCancelParty(friendHostID, hero._Name);
                SingletonGameObjectBase<PartyNetManager>.ReleaseInstance();
            };
            prepare.SetWaitCountdown(UIPartyFriendWaitCountdown.Create(prepare.transform, LocalizationUtil.GetMent(920202401), friendName, WaitSeconds, giveUp, giveUp));
        });
    }
}
