/*
 * Builds chat lines for system notices, channel and square errors, megaphone and square messages,
 * jackpots, whispers and guild events, and hands each one to the ChatManager singleton with a
 * target tab and a message type. Most methods follow one pattern: fetch localized text by numeric
 * code, fill in values with GameUtil.InsertName, put a ChatColor in front, then call
 * InsertMessage. Adding a Color to a string embeds the color's ToString text, and DeleteColorTag
 * can strip one such tag again. The Chat namespace at the end holds the size limits and the color
 * palette these methods use.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChatUtil
{
    #region Util
	#region Notice
	/// <summary>
	/// Goes into whichever tab is current, unlike the other notices here, which each target a fixed
	/// tab.
	/// </summary>
	public static void InsertBlock()
	{
		string text = LocalizationUtil.GetMent(920892003);

		// Remaining block time is truncated to whole seconds, and only the Hours component is
		// shown. For example, 5400 seconds left gives "1", and 90000 seconds also gives "1"
		// because the whole day is dropped.
		System.TimeSpan time = new System.TimeSpan(0, 0, (int)(ChatManager._BlockTimeSeconds - Time.realtimeSinceStartup));
		text = GameUtil.InsertName(text, time.Hours.ToString());
		
		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(SingletonGameObjectBase<ChatManager>.Instance._CurTab, ChatInfo.CreateInfo(text, Chat.MessageType.Block));
	}

	public static void InsertBlockRule()
	{
		string text = LocalizationUtil.GetMent(920263101);
		// Uses the news color where the other notices use the system color; the Color is
		// concatenated as its ToString text.
		text = Chat.ChatColor._News + text;

		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.WorldChat, ChatInfo.CreateInfo(text, Chat.MessageType.BlockRule));
	}

	public static void InsertNoticeMegaphone()
	{
		string text = LocalizationUtil.GetMent(920263102);
		text = Chat.ChatColor._System + text;

		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.WorldChat, ChatInfo.CreateInfo(text, Chat.MessageType.NoticeMegaphone));
	}

	public static void InsertNoticeSecret()
	{
		string text = LocalizationUtil.GetMent(920263103);
		text = Chat.ChatColor._System + text;

		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.Secret, ChatInfo.CreateInfo(text, Chat.MessageType.NoticeSecret));
	}

	public static void InsertNoticeChannel()
	{
		string text = LocalizationUtil.GetMent(920263401);
        // Channel number comes from WorldChatNetClient, while InsertNoticeSquare reads
        // ChannelNetClient, so the two notices can show different numbers.
        text = GameUtil.InsertName(text, SingletonGameObjectBase<WorldChatNetClient>.Instance._Channel.ToString());
        text = Chat.ChatColor._System + text;

		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.WorldChat, ChatInfo.CreateInfo(text, Chat.MessageType.NoticeChannel));
	}

	public static void InsertNoticeSquare()
	{
		string text = LocalizationUtil.GetMent(920263104);
        text = GameUtil.InsertName(text, SingletonGameObjectBase<ChannelNetClient>.Instance._Channel.ToString());
		text = Chat.ChatColor._System + text;

		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.Square, ChatInfo.CreateInfo(text, Chat.MessageType.NoticeSquare));
	}
	#endregion

	#region Cannot
	public static void InsertInvalidChannel(string max)
	{
		// An empty max is logged as an error and nothing is inserted.
		if(string.IsNullOrEmpty(max))
		{
			Debug.LogError("max is null or empty");
			return;
		}
		
		string text = LocalizationUtil.GetMent(920263402);
		text = GameUtil.InsertName(text, max);
		text = Chat.ChatColor._System + text;
		
		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.WorldChat, ChatInfo.CreateInfo(text, Chat.MessageType.InvalidChannel));
	}

	public static void InsertInvalidSquare(string max)
	{
		if(string.IsNullOrEmpty(max))
		{
			Debug.LogError("max is null or empty");
			return;
		}
		
		string text = LocalizationUtil.GetMent(920263205);
		text = GameUtil.InsertName(text, max);
		text = Chat.ChatColor._System + text;
		
		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.Square, ChatInfo.CreateInfo(text, Chat.MessageType.InvalidSquare));
	}
	
	public static void InsertMaxSquare()
	{	
		string text = LocalizationUtil.GetMent(920263206);
		text = Chat.ChatColor._System + text;
		
		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.Square, ChatInfo.CreateInfo(text, Chat.MessageType.MaxSquare));
	}
	#endregion

	#region Message
	public static void InsertMegaphone(string name, string message)
	{
		if(string.IsNullOrEmpty(name))
		{
			Debug.LogError("name is null or empty");
			return;
		}
		
		if(string.IsNullOrEmpty(message))
		{
			Debug.LogError("message is null or empty");
			return;
		}
		
		// A megaphone is consumed only when the sender is the local hero; lines from other senders
		// go straight to insertion.
		if( name.Equals(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name))
		{
			ItemBase item = null;
			
			Inventory inven = ItemManager.Instance.GetInventory(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
			List<ItemBase> itemList = inven.GetItemList();
			// The linear scan keeps the first inventory item whose code matches the megaphone code
			// and ignores any later matches.
			for( int i = 0 ; i < itemList.Count ; ++i )
			{
				if( itemList[i]._ItemCode == ChatManager._MegaPhoneCode )
				{
					item = itemList[i];
					break;
				}
			}
			
			if(item != null)
			{
				// Requests use of one item. The callback does not look at isSuccess and refreshes
				// the large channel window only if it is open.
				ProtocolManager.Instance.itemProtocol.RequestUseItem(item._ItemIdx, item._ItemCode, 1, delegate(bool isSuccess) {
					if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIChatLargeChannel.GetDefaultName()) )
					{
						SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIChatLargeChannel.GetDefaultName()).Refresh();
					}
				});
				
				//megaphone event
				if(SingletonGameObjectBase<ChatManager>.Instance._IsMegaphoneEventTarget)
				{
					// The event request needs all three: the manager marks the hero as a target, a
					// chatting event is running, and the message contains the localized comparer
					// phrase.
					EventInfo eventInfo = EventManager.Instance.GetUsingEventByEventType(EventInfo.EventType.ChattingEvent);
					if(eventInfo != null)
					{
						string comparer = LocalizationUtil.GetMent(ChatManager._MegaphoneEventComparerTextCode);
						
						if(message.Contains(comparer))
							ProtocolManager.Instance.eventProtocol.RequestMegaphoneEvent();
					}
				}
			}
		}
		
		// Reached whether or not a megaphone item was found, so the line is shown whenever both
		// name and message are non-empty.
		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.WorldChat, ChatInfo.CreateInfo(name, message, Chat.MessageType.Channel));
	}
	
	public static void InsertSquare(string name, string message)
	{
		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.Square, ChatInfo.CreateInfo(name, message, Chat.MessageType.Square));
	}
	
	/// <summary>
	/// type is used twice, first as the localization code for the template and then cast to
	/// MessageType, so a caller's value has to be valid for both.
	/// </summary>
	public static void InsertJackpot(int type, string name, string place, int count)
	{
		if(type == 0)
		{
			Debug.LogError("type is zero");
			return;
		}
		
		if(string.IsNullOrEmpty(name))
		{
			Debug.LogError("name is null or empty");
			return;
		}
		
		if(string.IsNullOrEmpty(place))
		{
			Debug.LogError("place is null or empty");
			return;
		}
		
		string text = LocalizationUtil.GetMent(type);
		// Each value is wrapped in its own color and followed by the system color, so the template
		// text after it goes back to the system color.
		text = GameUtil.InsertName(text, Chat.ChatColor._SystemUserNick + name + Chat.ChatColor._System);
		text = GameUtil.InsertName(text, Chat.ChatColor._SystemStage + place + Chat.ChatColor._System);
		// The count is drawn in the red item-grade color.
		text = GameUtil.InsertName(text, Chat.ChatColor._ItemRed + count.ToString() + Chat.ChatColor._System);
		
		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.WorldChat, ChatInfo.CreateInfo(text, (Chat.MessageType)type));
	}
	#endregion

	#region Secret
	public static void InsertInvalidUser()
	{
		string text = LocalizationUtil.GetMent(920263203);
		text = Chat.ChatColor._System + text;
		
		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.Secret, ChatInfo.CreateInfo(text, Chat.MessageType.InvalidUser));
	}
	
	public static void InsertOfflineUser(string name)
	{
		string text = LocalizationUtil.GetMent(920263202);
		// The name gets the user color and the system color is restored after it; this line gets
		// no leading color, unlike the other whisper notices.
		name = Chat.ChatColor._User + name + Chat.ChatColor._System;
		text = GameUtil.InsertName(text, name);
		
		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.Secret, ChatInfo.CreateInfo(text, Chat.MessageType.OfflineUser));
	}
	
	public static void InsertSecretForMe()
	{
		string text = LocalizationUtil.GetMent(920263204);
		text = Chat.ChatColor._System + text;
		
		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.Secret, ChatInfo.CreateInfo(text, Chat.MessageType.MessageForMe));
	}
	#endregion

	#region Guild
	private static string _CreateGuild = null; // 길드 생성 메시지
	
	public static void InsertCreateGuild(string guildName, string masterName)
	{
		if(string.IsNullOrEmpty(guildName))
		{
			Debug.LogError("guildName is null or empty");
			return;
		}
		
		if(string.IsNullOrEmpty(masterName))
		{
			Debug.LogError("matserName is null or empty");
			return;
		}
		
		// The template is fetched on the first call and reused on later calls.
		if(_CreateGuild == null)
			_CreateGuild = LocalizationUtil.GetMent(920263305);
		
		string text = _CreateGuild;
		guildName = Chat.ChatColor._CreateGuildName + guildName + Chat.ChatColor._CreateGuildText;
		masterName = Chat.ChatColor._SystemUserNick + masterName + Chat.ChatColor._CreateGuildText;
		// Both values go in through one call, while the other methods here insert one value at a
		// time.
		text = GameUtil.InsertName(text, guildName, masterName);
		
		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.WorldChat, ChatInfo.CreateInfo(text, Chat.MessageType.CreateGuild));
	}

	public static void InsertGuildLogin(int grade, string name)
	{
		if(string.IsNullOrEmpty(name))
		{
			Debug.LogError("name is null or empty");
			return;
		}
		
		string text = LocalizationUtil.GetMent(920263208);
        // The color, the bracketed grade text and a space are put in front of the template before
        // the name is filled in.
        text = Chat.ChatColor._LoginoutGuild + "[" + GetGuildGradeText(grade) + "] " + text;
		text = GameUtil.InsertName(text, name);
		
		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.Guild, ChatInfo.CreateInfo(text, Chat.MessageType.LogoutGuildUser));
	}

	public static void InsertGuildLogout(int grade, string name)
	{
		if(string.IsNullOrEmpty(name))
		{
			Debug.LogError("name is null or empty");
			return;
		}
		
		string text = LocalizationUtil.GetMent(920263209);
        text = Chat.ChatColor._LoginoutGuild + "[" + GetGuildGradeText(grade) + "] " + text;
		text = GameUtil.InsertName(text, name);
		
		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.Guild, ChatInfo.CreateInfo(text, Chat.MessageType.LogoutGuildUser));
	}

	public static void InsertGuildChat(int grade, string name, string message)
	{
		if(string.IsNullOrEmpty(name))
		{
			Debug.LogError("name is null or empty");
			return;
		}
		
		if(string.IsNullOrEmpty(message))
		{
			Debug.LogError("message is null or empty");
			return;
		}
		
		// The grade is passed to GuildChatInfo rather than written into the text as login and
		// logout do.
		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.Guild, GuildChatInfo.CreateInfo(grade, name, message, Chat.MessageType.GuildChat));
	}
	
	public static void InsertGuildPermit(string name)
	{
		// An empty name returns silently, without the error log that the other checks write.
		if(string.IsNullOrEmpty(name))
		{
			return;
		}
		
		string text = LocalizationUtil.GetMent(920263210);
		
		text = GameUtil.InsertName(text, name);
		
		// The color goes in front after the name is filled, so the whole line, name included,
		// starts in the system color.
		text = Chat.ChatColor._System + text;
		
		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.Guild, ChatInfo.CreateInfo(text, Chat.MessageType.PermitGuild));
	}
	
	public static void InsertGuildWithdraw(string name)
	{
		if(string.IsNullOrEmpty(name))
		{
			return;
		}
		
		string text = LocalizationUtil.GetMent(920263211);
		
		text = GameUtil.InsertName(text, name);
		
		text = Chat.ChatColor._System + text;
		
		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.Guild, ChatInfo.CreateInfo(text, Chat.MessageType.WithoutGuild));
	}
	
	public static void InsertGuildKickout(string name)
	{
		if(string.IsNullOrEmpty(name))
		{
			return;
		}
		
		string text = LocalizationUtil.GetMent(920263212);
		
		text = GameUtil.InsertName(text, name);
		
		text = Chat.ChatColor._System + text;
		
		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.Guild, ChatInfo.CreateInfo(text, Chat.MessageType.KickoutGuild));
	}

	public static void InsertNotifyGuild()
	{
		string text = LocalizationUtil.GetMent(920263207);
		text = Chat.ChatColor._NotifyGuild + text;
		
		SingletonGameObjectBase<ChatManager>.Instance.InsertMessage(Chat.ChatTab.Guild, ChatInfo.CreateInfo(text, Chat.MessageType.NotifyGuild));
	}	

	public static string GetGuildGradeText(int grade)
	{
		return string.Empty;
	}
	
	public static Color GetGuildGradeColor(int grade)
	{
		return Color.white;
	}
	#endregion

	#region Color
	public static string DeleteColorTag(string msg)
	{
		// Unity prints a Color as RGBA with three decimals, for example RGBA(1.000, 0.953, 0.231,
		// 1.000), which is 32 characters, so this removes one whole tag. Only the first tag is
		// removed, and a null msg throws.
		int index = msg.IndexOf("RGBA(");
		if(index != -1)
			return msg.Remove(index, 32);
		
		return msg;
	}

	public static string SetItemColor(string msg, Constants.ItemGrade itemGrade, Color afterColor, string target = "[NAME]")
	{
		Color gradeColor = Color.white;
		// Grades not listed in the switch keep white.
		switch(itemGrade)
		{
		case Constants.ItemGrade.GREEN:
			gradeColor = Chat.ChatColor._ItemGreen;
			break;
		case Constants.ItemGrade.BLUE:
			gradeColor = Chat.ChatColor._ItemBlue;
			break;
		case Constants.ItemGrade.PURPLE:
			gradeColor = Chat.ChatColor._ItemPurple;
			break;
		case Constants.ItemGrade.GOLD:
			gradeColor = Chat.ChatColor._itemGold;
			break;
		case Constants.ItemGrade.RED:
			gradeColor = Chat.ChatColor._ItemRed;
			break;
		case Constants.ItemGrade.NONE:
			gradeColor = Chat.ChatColor._ItemGray;
			break;
		}
		
		// If target is missing, msg is returned unchanged with no color added.
		int index = msg.IndexOf(target);
		if(index < 0)
			return msg;
		
		// The after-color goes in first so that index still points at target. For example, with
		// "Got [NAME]!" the index is 4, so the after-color is inserted at 10 and then the grade
		// color at 4, giving "Got <grade>[NAME]<after>!".
		msg = msg.Insert(index + target.Length, afterColor.ToString());
		msg = msg.Insert(index, gradeColor.ToString());
		return msg;
	}
	#endregion
	#endregion
}

namespace Chat
{
	#region constant
	/// <summary>
	/// BanTime is read through LocalizationUtil.GetValue when the class is first initialized, not
	/// on each access.
	/// </summary>
	public class ChatConstants
	{
	    public static readonly int LogMaxSize = 30;
	    public static readonly float BanTime = LocalizationUtil.GetValue(800401003);
	     
	    // 월드 채널
	    // 헤더 7 + 파티원 수 1
	    public static readonly int RequestPartyChannel = 8;
	    public static readonly int SecretChannel = 9;
	}
	#endregion

	#region Color
	/// <summary>
	/// Each channel is a 0–255 value divided by 255 into Unity's 0–1 range, and alpha defaults to
	/// 1. _CreateGuildText has the same components as _System.
	/// </summary>
	public class ChatColor
	{
		public static readonly Color _Megaphone = new Color(238/255.0f, 146/255.0f, 101/255.0f);
		public static readonly Color _System = new Color(255/255.0f, 243/255.0f, 59/255.0f);
        public static readonly Color _SystemUserNick = new Color(45/255.0f, 1.0f, 233/255.0f);
        public static readonly Color _SystemStage = new Color(177/255.0f, 121/255.0f, 212/255.0f);
		public static readonly Color _NotifyGuild = new Color(44/255.0f, 254.0f/255.0f, 44/255.0f);
		public static readonly Color _LoginoutGuild = new Color(255/255.0f, 242/255.0f, 0/255.0f);
		public static readonly Color _CreateGuildText = new Color(255/255.0f, 243/255.0f, 59/255.0f);
        public static readonly Color _CreateGuildName = new Color(242/255.0f, 109/255.0f, 125/255.0f);
        public static readonly Color _CreateGuildMaster = new Color(45/255.0f, 254/255.0f, 232/255.0f);
	    public static readonly Color _GuildMaster = new Color(255/255.0f, 156/255.0f, 0/255.0f);
		public static readonly Color _GuildSubMaster = new Color(242/255.0f, 109/255.0f, 125/255.0f);
		public static readonly Color _GuildElite = new Color(13/255.0f, 155/255.0f, 1.0f);
		public static readonly Color _GuildMember = new Color(149/255.0f, 149/255.0f, 149/255.0f);
		public static readonly Color _News = new Color(175/255.0f, 1.0f, 71/255.0f);
		public static readonly Color _User = Color.white;
		public static readonly Color _Secret = new Color(1.0f, 109/255.0f, 80/255.0f);
		public static readonly Color _SecretMe = new Color(80/255.0f, 199/255.0f, 1.0f);
        // 아이템 등급 색상
        public static readonly Color _ItemGray = UIConstants.UIConst.GetItemGradeColor((int)Constants.ItemGrade.NONE, true);
        /// <summary>
        /// These are taken from UIConst once, when ChatColor is first initialized.
        /// </summary>
        public static readonly Color _ItemGreen = UIConstants.UIConst.GetItemGradeColor((int)Constants.ItemGrade.GREEN, true);
        public static readonly Color _ItemBlue = UIConstants.UIConst.GetItemGradeColor((int)Constants.ItemGrade.BLUE, true);
        public static readonly Color _ItemPurple = UIConstants.UIConst.GetItemGradeColor((int)Constants.ItemGrade.PURPLE, true);
        public static readonly Color _itemGold = UIConstants.UIConst.GetItemGradeColor((int)Constants.ItemGrade.GOLD, true);
        public static readonly Color _ItemRed = UIConstants.UIConst.GetItemGradeColor((int)Constants.ItemGrade.RED, true);
	}
	#endregion
}
