/*
 * Holds the signed-in user's account, currency, attendance, VIP, guild and option values, and each
 * value has its own setter. Some setters do more than store the value: SetGem plays a sound and
 * refreshes the property list, the volume setters send the value to the sound manager, and
 * SetPushAlarm can clear pending push alerts. InitEnvirionmentSetting fills the options from a
 * stored comma-separated string in a fixed order. Gem and VIP values live in protected-int
 * wrappers and are read and written through _Value.
 */
using UnityEngine;

public class UserInfo
{
	public int _Sequence
	{
		get;
		private set;
	}

	public string _Name
	{
		get;
		private set;
	}

	public Constants.ProtectedInt _Gem;

	public int _AttendCategory
	{
		get;
		private set;
	}

	public int _AttendCount
	{
		get;
		private set;
	}

	public int _AttendState
	{
		get;
		private set;
	}

	public int _Seed
	{
		get;
		private set;
	}

	public float _PingInterval
	{
		get;
		private set;
	}

	public int _StorageCode
	{
		get;
		private set;
	}

	public int _ShopState
	{
		get;
		private set;
	}

	public float _Bgm
	{
		get;
		private set;
	}

	public float _Effect
	{
		get;
		private set;
	}

	public int _PvpEnable
	{
		get;
		private set;
	}

	public int _PartyEnable
	{
		get;
		private set;
	}

	public int _PushAlarm
	{
		get;
		private set;
	}

	public int _UserSimplify
	{
		get;
		private set;
	}

	public int _OtherDetail
	{
		get;
		private set;
	}

	public int _GameQuality
	{
		get;
		private set;
	}

	public int _GameAlarm
	{
		get;
		private set;
	}

	public int _PremiumLevel
	{
		get;
		private set;
	}

	public int _StaminaChargeTime
	{
		get;
		private set;
	}

	public int _TotalRecommend
	{
		get;
		private set;
	}

	public string _RecommendRewardState
	{
		get;
		private set;
	}

	public Constants.ProtecteduInt _VipCode;

	public Constants.ProtecteduInt _TotalChargeCash;

	public Constants.ProtectedInt _VipSpecialRewardCode;

	public int _RepresentCharSeq
	{
		get;
		protected set;
	}

	public int _TempRequestRepresentCharSeq
	{
		get;
		set;
	}

	/// <summary>
	/// Holds the codes of shop items already bought; SetFirstBuyShopItem fills it and
	/// ISShopItemFirstBuy scans it item by item.
	/// </summary>
	public int[] _BuyFirstShopItems
	{
		get;
		set;
	}

	public SpecialAttend _SpecialAttend
	{
		get;
		protected set;
	}

	public LanguageType _Language
	{
		get;
		protected set;
	}

	public int _ClearTutorialCode
	{
		get;
		private set;
	}

	public int _GuildSeq
	{
		get;
		private set;
	}

	public string _GuildJoinDate
	{
		get;
		private set;
	}

	public string _LoginDate
	{
		get;
		private set;
	}

	public string _EndBlockedDate
	{
		get;
		private set;
	}

	public string _UserDestroyDate
	{
		get;
		private set;
	}

	public int _ServerID
	{
		get;
		private set;
	}

	public string _ZenvalorID
	{
		get;
		private set;
	}

	public string _AccountID
	{
		get;
		private set;
	}

	public void SetAccountID(string _id)
	{
		this._AccountID = _id;
	}

	public void SetZenvalorID(string _id)
	{
		this._ZenvalorID = _id;
	}

	public void SetServerID(int _id)
	{
		this._ServerID = _id;
	}

	public void SetClearTutorialCode(int clearTutorialCode)
	{
		this._ClearTutorialCode = clearTutorialCode;
	}

	public void SetVipCode(uint vipCode)
	{
		this._VipCode._Value = vipCode;
	}

	public void SetTotalChargetCash(uint chargeCash)
	{
		this._TotalChargeCash._Value = chargeCash;
	}

	public void SetVipSpecialRewardCode(int specialrewardCode)
	{
		this._VipSpecialRewardCode._Value = specialrewardCode;
	}

	public void SetGuildSeq(int guildSeq)
	{
		this._GuildSeq = guildSeq;
	}

	public void SetGuildJoinDate(string joinDate)
	{
		this._GuildJoinDate = joinDate;
	}

	public void SetLoginDate(string loginDate)
	{
		this._LoginDate = loginDate;
	}

	public void SetEndBlockedDate(string endBlockedDate)
	{
		this._EndBlockedDate = endBlockedDate;
	}

	public void SetUserDestroyDate(string destroyDate)
	{
		this._UserDestroyDate = destroyDate;
	}

	public int _StageClearVibrate
	{
		get;
		protected set;
	}

	public void SetUserSeq(int sequence)
	{
		this._Sequence = sequence;
	}

	/// <summary>
	/// The purchase sound plays only when the new total is lower than the old one; a rise or an
	/// equal value is silent. For example, going from 100 to 70 plays it, while going from 70 to
	/// 100 does not. Every call, even one that leaves the total unchanged, refreshes the property
	/// list.
	/// </summary>
	public void SetGem(int gem)
	{
		if (this._Gem._Value > gem)
		{
			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_gembuy, 1f, false);
		}
		this._Gem._Value = gem;
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
	}

	/// <summary>
	/// Adds through SetGem, so a gain refreshes the UI but never plays the purchase sound.
	/// </summary>
	public void AddGem(int gem)
	{
		int gem2 = this._Gem._Value + gem;
		this.SetGem(gem2);
	}

	/// <summary>
	/// Subtracts through SetGem, so any positive amount lowers the total and plays the purchase
	/// sound; the result is passed on as is, with no check against going below zero.
	/// </summary>
	public void DelGem(int gem)
	{
		int gem2 = this._Gem._Value - gem;
		this.SetGem(gem2);
	}

	public void SetAttendance(int attendCategory, int attendCount, int attendState)
	{
		this._AttendCategory = attendCategory;
		this._AttendCount = attendCount;
		this._AttendState = attendState;
	}

	public void SetSeed(int seed)
	{
		this._Seed = seed;
	}

	/// <summary>
	/// The stored seed rises by one before it is returned, so after SetSeed(10) the first call
	/// returns 11 and the next returns 12.
	/// </summary>
	public int GetNextSeed()
	{
		int seed;
		this._Seed = (seed = this._Seed + 1);
		return seed;
	}

	public void SetShopState(int state)
	{
		this._ShopState = state;
	}

	public void SetPingInterval(float pingInterval)
	{
		this._PingInterval = 3f;
	}

	public void SetStorageCode(int storageCode)
	{
		this._StorageCode = storageCode;
	}

	public void SetEnvironmentSetting(int pvpEnable, int partyEnable)
	{
		this._PvpEnable = pvpEnable;
		this._PartyEnable = partyEnable;
	}

	/// <summary>
	/// Stores the value and applies it at once as the BGM volume; SetSfx does the same for the
	/// effect volume.
	/// </summary>
	public void SetBgm(float bgm)
	{
		this._Bgm = bgm;
		SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.SetBGMVolume(this._Bgm);
	}

	public void SetSfx(float effect)
	{
		this._Effect = effect;
		SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.SetEffectSoundVolume(this._Effect);
	}

	public void SetAlarm(int alarm)
	{
		this._GameAlarm = alarm;
	}

	public void SetUserSimplify(int value)
	{
		this._UserSimplify = value;
	}

	public void SetOtherDetail(int value)
	{
		this._OtherDetail = value;
	}

	public void SetGameQuality(int value)
	{
		this._GameQuality = value;
	}

	/// <summary>
	/// Any value other than 1 clears pending push alerts; a value of 1 only stores it.
	/// </summary>
	public void SetPushAlarm(int value)
	{
		this._PushAlarm = value;
		if (value == 1)
		{
			return;
		}
		SingletonBase<PushAlertManager>.Instance.Clear();
	}

	public void SetStageClearVibrate(int vibrate)
	{
		this._StageClearVibrate = vibrate;
	}

	/// <summary>
	/// Splits the stored setting on commas and applies each position in turn: 0 BGM volume, 1
	/// effect volume, 2 push alarm, 3 simplify, 4 quality, 5 other detail, 6 alarm, 7 language.
	/// Positions past 7 are ignored, and missing positions leave their values untouched, so a short
	/// string updates only its leading fields.
	/// </summary>
	public void InitEnvirionmentSetting()
	{
		string[] array = GameUtil.GetEnvironmentSetting().Split(new char[]
		{
			','
		});
		for (int i = 0; i < array.Length; i++)
		{
			int option = 0;
			float volume = 0f;
			switch (i)
			{
			case 0:
				// Volumes are parsed with the invariant culture, so a '.' decimal point works in
				// every locale; a failed parse leaves the volume at 0, and that 0 is still
				// applied.
				float.TryParse(array[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out volume);
				this.SetBgm(volume);
				break;
			case 1:
				float.TryParse(array[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out volume);
				this.SetSfx(volume);
				break;
			case 2:
				// Integer options are parsed with the current culture; a failed parse gives 0,
				// which is still passed on, so an unreadable push-alarm field clears push alerts.
				int.TryParse(array[i], out option);
				this.SetPushAlarm(option);
				break;
			case 3:
				int.TryParse(array[i], out option);
				this.SetUserSimplify(option);
				break;
			case 4:
				int.TryParse(array[i], out option);
				this.SetGameQuality(option);
				break;
			case 5:
				int.TryParse(array[i], out option);
				this.SetOtherDetail(option);
				break;
			case 6:
				int.TryParse(array[i], out option);
				this.SetAlarm(option);
				break;
			case 7:
				// An empty language field keeps the current language; a non-numeric one makes
				// Convert.ToInt32 throw.
				if (!string.IsNullOrEmpty(array[i]))
				{
					this._Language = (LanguageType)System.Convert.ToInt32(array[i]);
				}
				break;
			}
		}
		// PvP and party are set to 1 after every load, whatever the string holds.
		this._PvpEnable = 1;
		this._PartyEnable = 1;
	}

	public void SetPremiumLevel(int level)
	{
		this._PremiumLevel = level;
	}

	public void SetStaminaChargeTime(int staminaChargeTime)
	{
		this._StaminaChargeTime = staminaChargeTime;
	}

	public void SetRecommendState(int totalRecommend, string recommendRewardState)
	{
		this._TotalRecommend = totalRecommend;
		this._RecommendRewardState = recommendRewardState;
	}

	public void SetRepresentCharSeq(int charSeq)
	{
		this._RepresentCharSeq = charSeq;
	}

	/// <summary>
	/// The SpecialAttend is created on first use, so later calls update the same instance until
	/// ClearSpecialAttend sets it back to null.
	/// </summary>
	public void SetSpecialAttendType(SpecialAttend.AttendType attendType)
	{
		if (this._SpecialAttend == null)
		{
			this._SpecialAttend = new SpecialAttend();
		}
		this._SpecialAttend.SetAttendType(attendType);
	}

	/// <summary>
	/// Only an exact empty string gives an empty array. Otherwise every comma-separated part must
	/// parse as an int: "3,15" gives {3, 15}, while a non-numeric part, such as the empty one left
	/// by a trailing comma, makes int.Parse throw.
	/// </summary>
	public void SetFirstBuyShopItem(string items)
	{
		if (string.Empty == items)
		{
			this._BuyFirstShopItems = new int[0];
			return;
		}
		string[] array = items.Split(new char[]
		{
			','
		});
		this._BuyFirstShopItems = new int[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			this._BuyFirstShopItems[i] = int.Parse(array[i]);
		}
	}

	public void ClearSpecialAttend()
	{
		this._SpecialAttend = null;
	}

	/// <summary>
	/// Returns false when the id is in the bought list and true otherwise, so true means the item
	/// has not been bought yet; the list must have been set before this is called.
	/// </summary>
	public bool ISShopItemFirstBuy(int id)
	{
		for (int i = 0; i < this._BuyFirstShopItems.Length; i++)
		{
			if (this._BuyFirstShopItems[i] == id)
			{
				return false;
			}
		}
		return true;
	}
}
