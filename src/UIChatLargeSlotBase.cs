/*
 * Shows one chat line in a scrolling list, using a UIChatLargeSlot prefab taken from
 * PrefabPoolManager and handed back to the pool on detach. InsertChatting stores the ChatInfo,
 * sets _isInit and enables the child. Initialize then runs SetInfo, but only once _info has been
 * set. SetInfo writes either a player message or a system message into _txtChat. It places the
 * name and item buttons by measuring text widths, borrowing _txtChat to do the measuring before
 * the final text is written. DetachChildObject removes the button handlers and restores the text
 * position before returning the instance to the pool.
 */
using UnityEngine;
using System;

public class UIChatLargeSlotBase : UILItemChildContainerBase
{
    /// <summary>
    /// Component on the pooled child. SetChildObject fills it, and DetachChildObject looks it up
    /// itself if it is still null.
    /// </summary>
    protected UIChatLargeSlot _uiRoot = null;

    protected SpriteText _txtChat;
    protected UIButton _btnName;
    protected UIButton _btnItem;
    protected PackedSprite _imgSecret;

    private ChatInfo _info;
    /// <summary>
    /// Local position of _txtChat, captured when the child is bound. The secret-chat icon offset
    /// and the multi-line offset both move the text, so SetInfo and DetachChildObject restore this
    /// value first.
    /// </summary>
    private Vector3 _txtChatOrigin;
	/// <summary>
	/// ChangePosition moves a transform only while this is false. The constructor and Reset set it
	/// to false.
	/// </summary>
	private bool _isSet;

    public UIChatLargeSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {
		_isSet = false;
    }

    /// <summary>
    /// Handlers are removed before the instance goes back to the pool, so a reused prefab does not
    /// keep calling this slot's OnClickName or OnClickItem.
    /// </summary>
    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
            _uiRoot = _child.GetComponent<UIChatLargeSlot>();

        if (_uiRoot != null)
        {
            if (_btnName != null)
                _btnName.RemoveInputDelegate(OnClickName);
            if (_btnItem != null)
                _btnItem.RemoveInputDelegate(OnClickItem);
            if (_txtChat != null)
                _txtChat.transform.localPosition = _txtChatOrigin;
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIChatLargeSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return (int)UIChatLargeSlot.GetPrefabPathKey();
    }

    protected override GameObject GetChildResource()
    {
        // The pool is keyed by the type name string, the same key AddPrefab uses in
        // DetachChildObject. The "as" cast gives null when the pool returns nothing of this type,
        // and the method then returns null.
        UIChatLargeSlot child = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIChatLargeSlot).ToString()) as UIChatLargeSlot;
        if (child == null)
            return null;
        return child.gameObject;
    }

    protected override void SetChildObject()
    {
        if (_child != null)
        {
            _uiRoot = _child.GetComponent<UIChatLargeSlot>();

            _txtChat = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtChat");
            // The origin is captured here, before any SetInfo shift is applied.
            _txtChatOrigin = _txtChat.transform.localPosition;

            // Both buttons are looked up under _txtChat's transform, so they travel with the text
            // when ChangePosition shifts it.
            _btnName = UIContainerRoot.FindChildComponent<UIButton>(_txtChat.transform, "_btnName");
            _btnItem = UIContainerRoot.FindChildComponent<UIButton>(_txtChat.transform, "_btnItem");

            _imgSecret = UIContainerRoot.FindChildComponent<PackedSprite>(_child.transform, "_imgSecret");

            Reset();
        }
    }

    /// <summary>
    /// Removing each handler before adding it again leaves one registration per button, even when
    /// SetChildObject runs again on a reused child.
    /// </summary>
    void Reset()
    {
        if (_child != null)
        {
			_isSet = false;

            _txtChat.Text = string.Empty;


            _imgSecret.gameObject.SetActive(false);

            _btnName.RemoveInputDelegate(OnClickName);
            _btnItem.RemoveInputDelegate(OnClickItem);

            _btnName.AddInputDelegate(OnClickName);
            _btnItem.AddInputDelegate(OnClickItem);
        }
    }



    protected override void Initialize()
    {
        if (_info != null)
        {
            SetInfo();
        }
    }

    /// <summary>
    /// _isInit is set before EnableChildObject. After the child is enabled, the list root is asked
    /// to refresh its clipped rect.
    /// </summary>
    public void InsertChatting(ChatInfo info)
    {
        _isInit = true;

        _info = info;
        EnableChildObject();

        _uiLitemRoot.RefreshClipedRect();
    }

    void SetInfo()
    {
        // Resetting to the origin first keeps shifts from an earlier message from adding up on a
        // reused slot.
        _txtChat.transform.localPosition = _txtChatOrigin;
        // Type values below this threshold take the player-chat path. All others go to the
        // system-message switch.
        if ((int)_info._Type < 920263100)
        {
            // Own messages get no name button. Only other speakers' names are made clickable
            // below.
            bool isMyChat = (string.Compare(_info._Name, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name) == 0);
            bool isSecretChat = (_info._Type == Chat.MessageType.Secret) || (_info._Type == Chat.MessageType.SecretMyChat);

            if (isSecretChat == true)
            {
                _imgSecret.gameObject.SetActive(true);
                // Animation 0 is used for SecretMyChat and 1 for the other secret type.
                _imgSecret.PlayAnim((_info._Type == Chat.MessageType.SecretMyChat ? 0 : 1));

                // Shifts the text right by the icon width plus 5 units. For example, origin x 0
                // with an icon width of 20 gives x 25.
                ChangePosition(_txtChat.transform, new Vector3(_txtChat.transform.localPosition.x + _imgSecret.width + 5f
                                                            , _txtChat.transform.localPosition.y
                                                            , _txtChat.transform.localPosition.z));
            }

            // 정상 채팅
            if (!string.IsNullOrEmpty(_info._Message) && !string.IsNullOrEmpty(_info._Name))
            {
                // For example, a name "Abc" becomes "[Abc]".
                string uName = ('[' + _info._Name + ']');

				if( _info._Type == Chat.MessageType.GuildChat )
				{
					// A guild message carrying a GuildChatInfo gets a grade tag in grade colour
					// before the name. Color.white is inserted to switch back before the bracketed
					// name.
					GuildChatInfo guildChatInfo = _info as GuildChatInfo;
					if( guildChatInfo != null )
					uName = ChatUtil.GetGuildGradeColor(guildChatInfo._Grade) + "[" + ChatUtil.GetGuildGradeText(guildChatInfo._Grade) + "] " + Color.white + uName;
				}

                if (!isMyChat)
                {
                    // SetNicknameButton overwrites _txtChat.Text while measuring. The assignment
                    // below must come after it, or the measuring text would remain.
                    SetNicknameButton(_btnName, uName, false);
                }

                _txtChat.Text = (uName);

                // Final line: bracketed name, a space, then the message.
                _txtChat.Text = (_txtChat.Text + ' ' + _info._Message);
            }
        }
        // 시스템 채팅
        else
        {
            switch (_info._Type)
            {
                case Chat.MessageType.GetItem:
                case Chat.MessageType.Intensify:
                    {
                        // When _info._Item is null, this case writes no text.
                        if (_info._Item != null)
                        {
                            int grade = _info._Item._ItemTableInfo.GradeInt;
                            string itemName = _info._Item._ItemTableInfo.ItemName;

                            // Passing true makes SetNicknameButton find the name inside the raw
                            // message and offset the button by the text before it.
                            SetNicknameButton(_btnName, _info._Name, true);
                            SetItemButton(_btnItem, itemName);
                            // The message is coloured by item grade around the "[NAME]" token,
                            // then passed to GameUtil.InsertName with the item name.
                            string colorMsg = ChatUtil.SetItemColor(_info._Message, (Constants.ItemGrade)grade, Chat.ChatColor._System, "[NAME]");
                            string nameReplace = GameUtil.InsertName(colorMsg, itemName);
                            _txtChat.Text = (nameReplace);
                        }
                    }
                    break;

                case Chat.MessageType.Filter:
                case Chat.MessageType.OfflineUser:
                case Chat.MessageType.InvalidUser:
                case Chat.MessageType.MessageForMe:
                case Chat.MessageType.InvalidSquare:
                case Chat.MessageType.MaxSquare:
                case Chat.MessageType.NotifyGuild:
                case Chat.MessageType.LoginGuildUser:
                case Chat.MessageType.LogoutGuildUser:
                case Chat.MessageType.PermitGuild:
                case Chat.MessageType.WithoutGuild:
                case Chat.MessageType.KickoutGuild:
                case Chat.MessageType.SystemMessage:
                case Chat.MessageType.BlockRule:
                case Chat.MessageType.NoticeMegaphone:
                case Chat.MessageType.NoticeSecret:
                case Chat.MessageType.NoticeSquare:
                case Chat.MessageType.JackpotGem:
                case Chat.MessageType.JackpotGold:
                case Chat.MessageType.CreateGuild:
                case Chat.MessageType.NoticeChannel:
                case Chat.MessageType.InvalidChannel:
                case Chat.MessageType.FullChannel:
                case Chat.MessageType.Block:
					// These system types show the message text unchanged. Any other type reaches
					// default and writes no text.
					_txtChat.Text = (_info._Message);
                    break;

                default:
                    break;
            }
        }

		// Wrapped text is raised by half the base height. For example, BaseHeight 24 adds 12 to y.
		if (1 < _txtChat.GetDisplayLineCount())
		{
			ChangePosition(_txtChat.transform, new Vector3(_txtChat.transform.localPosition.x
													, _txtChat.transform.localPosition.y + _txtChat.BaseHeight * 0.5f
													, _txtChat.transform.localPosition.z));
		}
    }

	void ChangePosition(Transform target, Vector3 newPosition)
	{
		if (!_isSet)
		{
			target.localPosition = newPosition;
		}
	}

    /// <summary>
    /// The item name is measured first for the button width, with height forced to 30. Then the
    /// part of the message before the last "[NAME]" token is measured. The button is centred at
    /// prefix width plus half the item width: prefix 100 and item 60 give x 130.
    /// </summary>
    void SetItemButton(UIButton btn, string itemname)
    {
        _txtChat.Text = itemname;
        
        Vector2 itemSize = _txtChat.Size;
        itemSize.y = 30f;

        // 인덱스 찾아내기
        int idx = _info._Message.LastIndexOf("[NAME]");
        // 앞에부분 가저오고
        string msg = _info._Message.Remove(idx);
        //텍스트에 앞부분을 적은뒤
        _txtChat.Text = msg;
        // 사이즈를 측정해서 버튼 위치 이동
        float width = _txtChat.Size.x + (itemSize.x * 0.5f);
        _btnItem.transform.localPosition = new Vector3(width
                                                    , _btnItem.transform.localPosition.y
                                                    , _btnItem.transform.localPosition.z);
        
		// The button and its BoxCollider get the same size, so the touch area matches the measured
		// item name.
		_btnItem.SetSize(itemSize.x, itemSize.y);

        BoxCollider collider = _btnItem.GetComponent<BoxCollider>();
        collider.size = itemSize;
    }

    /// <summary>
    /// Without isFindPosition, the button is centred on a name at the start of the line: a name
    /// width of 80 gives x 40. With it, the width of the message text before the first match of the
    /// nickname is added.
    /// </summary>
    void SetNicknameButton(UIButton btn, string nickname, bool isFindPosition)
    {
        _txtChat.Text = nickname;
        
        Vector2 nicknameSize = _txtChat.Size;
        nicknameSize.y = 30f;
        
        float pos = nicknameSize.x * 0.5f;

        if (isFindPosition)
        {
            // 인덱스 찾아내기
            int idx = _info._Message.IndexOf(nickname);
            // 앞에부분 가저오고
            string msg = _info._Message.Remove(idx);
            //텍스트에 앞부분을 적은 뒤
            _txtChat.Text = msg;
            // 사이즈를 측정해서 버튼 위치 이동
            pos += _txtChat.Size.x;
        }

        _btnName.transform.localPosition = new Vector3(pos
                                                    , _btnName.transform.localPosition.y
                                                    , _btnName.transform.localPosition.z);
        _btnName.SetSize(nicknameSize.x, nicknameSize.y);

        BoxCollider collider = _btnName.GetComponent<BoxCollider>();
        collider.size = nicknameSize;
    }

    /// <summary>
    /// Reacts only on RELEASE. It plays click feedback, then asks the server to look up the sender
    /// by nickname.
    /// </summary>
    void OnClickName(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			// Colour tags are stripped so the lookup uses the plain name.
			string nickname = ChatUtil.DeleteColorTag(_info._Name);
            ProtocolManager.Instance.characterProtocol.RequestSearchNick(nickname, (isResult) =>
                {
                    if (isResult)
                    {
                        // If the nickname's puppet is present in the channel it becomes the other
                        // player. The info popup is opened either way, from the search result
                        // stored in OtherPlayerManager.
                        Puppet puppet = SingletonGameObjectBase<ChannelActManager>.Instance.GetPuppet(nickname);
                        if (puppet != null)
                        {
                            SingletonBase<OtherPlayerManager>.Instance.SetOtherPlayer(puppet._ActorRoot);
                        }

                        OtherPlayerManager.SearchNickInfo searchNickInfo = SingletonBase<OtherPlayerManager>.Instance._SearchNickInfo;
                        UIChatCharacterInfo.Create(searchNickInfo._userSeq, searchNickInfo._charSeq, searchNickInfo._classCode, searchNickInfo._nickName);
                    }
                });
        }
    }

    /// <summary>
    /// Reacts only on RELEASE. The item tooltip is shown only while the large chat container
    /// exists.
    /// </summary>
    void OnClickItem(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIChatLarge.GetDefaultName()))
                SingletonGameObjectBase<TooltipManager>.Instance.SetItemTooltip(_info._Item, eUI_TYPE.CHAT_ITEM, null);
        }
    }
}
