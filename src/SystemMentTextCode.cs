/*
 * Maps system messages to text codes, grouped by number prefix: popups mostly 920101xxx, most
 * network errors 92089xxxx, stage entry and retry 920867xxx, rune actions 920866xxx, and other
 * features in their own blocks. Several members share one value. Casting that number back or
 * calling ToString yields only a single name, and a switch cannot list the two as separate cases.
 */
using UnityEngine;

//시스템 출력 텍스트 코드 (900000000 ~ 920999999)
public enum SystemMentTextCode
{
    //팝업
	ReadyToUpdateMentCode = 920101001,
	PlayerDieMentCode = 920101002,
	/// <summary>
	/// ApplicationQuit takes its code from the 920890 block that the network errors use.
	/// </summary>
	ApplicationQuit = 920890003,
	//서버 통신 에러
	NetworkError_UnstableToRetry = 920890001,
    /// <summary>
    /// UnstableToReconnect and DataException both equal 920890002.
    /// </summary>
    NetworkError_UnstableToReconnect = 920890002,
    NetworkError_DataException = 920890002,
    /// <summary>
    /// NotExistID and NotExistCharacter below share 920801013.
    /// </summary>
    NetworkError_NotExistID = 920801013,
	NetworkError_NotExistPage = 920890006,
	NetworkError_NotExistCharacter = 920801013,
	NetworkError_NotExistItem = 920890007,
	NetworkError_NotExistSkill = 920890008,
	NetworkError_NotExistPost = 920890009,
	NetworkError_DisconnectChatNet = 920890010,
	NetworkError_NotExistAuction = 920814002,
	NetworkError_NotExistMercenary = 920805003,
	NetworkError_AlreadyID = 920891001,
	NetworkError_UnusealbID = 920891002,
	NetworkError_AlreadyCharacterName = 920860102,
	NetworkError_AlreadyFriend = 920821302,
	NetworkError_AlreadyInvite = 920821207,
	NetworkError_AlreadyReward = 920890024,
	NetworkError_AlreadyComplete = 920801006,
	NetworkError_NotEnoughCount = 920890023,
    NetworkError_CantAcceptFriend = 920821105,
	NetworkError_CantSendInvite = 920815026,
	NetworkError_SoManyOpponentFriend = 920821102,
	NetworkError_SoManyMyFriend = 920821202,
	NetworkError_SoManySendReward = 920815004,
	NetworkError_SoManyDelFriend = 920815008,
	/// <summary>
	/// SoManyRun shares 920854101 with NotRemainRuneInven further down.
	/// </summary>
	NetworkError_SoManyRun = 920854101,
    NetworkError_SoManyInvite = 920815015,
    NetworkError_SoManyCoupon = 920871006,
    NetworkError_SoManyUseCoupon = 920871007,
    NetworkError_SameUerConnecting = 920890013,
    /// <summary>
    /// Inspect and PartyServerConnectionFail below share 920101003.
    /// </summary>
    NetworkError_Inspect = 920101003,
    NetworkError_WithdrawUser = 920870003,
	NetworkError_Rejoin = 920870004,
    NetworkError_Invalid_Coupon = 920871002,
    NetworkError_Already_Coupon = 920871003,
	NetWorkError_InvalideVersion = 920890014,
	NetworkError_BlockUser = 920892001,
    NetworkError_BlockChat = 920892002,
    NetworkError_BlockCharacter = 920892004,
    NetworkError_PartyServerConnectionFail = 920101003,
	
	/// <summary>
	/// Give-up prompts for solo and party play take 920867001 and 920867002; the stage entry codes
	/// continue from 003.
	/// </summary>
	FieldPlayAskGiveUpMent = 920867001,
	FieldPartyPlayAskGiveUpMent = 920867002,
	// Stage entry and retry checks (StageManager).
	FieldPlayNoTicketMent = 920867003,
	FieldPlayTicketBuyAsk = 920867004,
	FieldPlayNotEnoughStamina = 920867005,
	NeedStageMent = 920867006,
	RetryEnableCheckCantReTryAsParty = 920867007,
	RetryEnableCheckChangeLevel = 920867008,
	RetryEnableCheckOpenChapterReward = 920867009,
	RetryEnableCheckInventoryFullForWeapon = 920867010,
	RetryEnableCheckInventoryFullForArmor = 920867011,
	RetryEnableCheckInventoryFullForRing = 920867012,
	/// <summary>
	/// DenyParty uses 920802005, outside the 920867 stage block.
	/// </summary>
	DenyParty = 920802005,
	
	NotEnoughGold = 920801001,
	NotEnoughGem = 920801002,
    /// <summary>
    /// NotEnoughHeroCoin and NotEnoughRedTicket both equal 920801015.
    /// </summary>
    NotEnoughHeroCoin = 920801015,
    NotEnoughPowder = 920809101,
    NotEnoughRedTicket = 920801015,
	NotEnoughCharLevel = 920803005,
	CompleteExpandInven = 920848102,
    UnequipSkillMent = 920850002,
    NotLearnActiveSkills = 920850004,
    UseStaminaPostionComplete = 920854301,
    UseHpTwentyPercentUpComplete = 920854302,
    UseMpTwentyPercentUpComplete = 920854303,
	NoPets = 920826012,
	NotRemainPetInven = 920859009,
	NotRemainRuneInven = 920854101,
	NotRemainInven = 920854102,
	NotRemainAndNotAddPossibleInven = 920854103,
    RegisterCouponSuccess = 920871001,
    BuyRune = 920854004,

    /// <summary>
    /// Rune messages use the 920866 block. Ask and success codes pair up, for example AskSellRune
    /// at 009 and SuccessSellRune at 008.
    /// </summary>
    RuneLevelLimits = 920866002,
	AskDestroyRune = 920866012,
	SuccessDestroyRune = 920866013,
	AskRecoverRune = 920866018,
	RecoverRuneFailed = 920866006,
	SuccessRecoverRune = 920866005,
	AskSellRune = 920866009,
	SuccessSellRune = 920866008,
	AskEquipRune = 920866010,
	SuccessEquipRune = 920866011,

    FullAmountItem = 920801008,
    ExpendInven = 920801003,
	NomoreInvenLostItem = 920801009,
	NomoreInvenTryAgain = 920801004,
    LimitVillageStorage = 920849002,

    MatchingTimeOver = 920833104,
    
    PartyPlayerRequestFriend = 920821401,
    
    /// <summary>
    /// Remaining-slot warnings come in 1 and 4 variants, using 920801027 to 920801030 for the equip
    /// inventory and then the normal inventory.
    /// </summary>
    EquipInventoryRemainCount1 = 920801027,
    EquipInventoryRemainCount4 = 920801028,

    NormalInventoryRemainCount1 =920801029,
    NormalInventoryRemainCount4 =920801030,

    /// <summary>
    /// Box purchase prompts by currency use codes 920841001, 002 and 004, leaving 003 unassigned.
    /// </summary>
    AskBuyBoxUseGem = 920841001,
    AskBuyBoxUseGold = 920841002,
    AskBuyBoxUseRedTicket = 920841004,

    FailedForOK = 920802006,

    /// <summary>
    /// The PVP request flow codes run from 920869001 to 920869005.
    /// </summary>
    ReceivedPVPRequest = 920869001,
    RemotePlayerCannotPVP = 920869002,
    NoResponePVP = 920869003,
    DenyPVP = 920869004,
    CancelPVP = 920869005,
    TouchScreen = 920103007,

    UnUsablename = 920860103,
    EqualsName = 920811001,
    Rename = 920811002,
    RenameSuccess = 920811003,

    // CBT: 젬 구매 유도
    CBT_BuyForGem = 920854005,

    BuyPremiumPackage = 920854006,
    UncompletedPurchase = 920890018,
    UncompletedPurchaseSuccess = 920890019,

    // 레벨업 패키지 관련 UI 메세지
    BuyLevelUpPackageSuccess = 920812001,
    AskCloseLevelUpPackage = 920812002,
    /// <summary>
    /// Same value as NotEnoughGem, 920801002.
    /// </summary>
    NotEnoughGemForLevelUpPackage = 920801002,
    SquarePVPNotMatchPlatform = 920869008,

    AskBuyLevelupPackage = 920812004,
    //코스튬 세트 구매 확인 ui 메세지
    AskBuyCostumeSet = 920881004,

    // 장비 강화
    EquipLevelUpNotEnoughGold = 920843003,
    EquipLevelUpNotEnoughPowder = 920848008,

    /// <summary>
    /// FailedIntegrity and Looting both equal 1. Together with Hacking at 3 and None at 0, these
    /// four lie outside the text-code range.
    /// </summary>
    FailedIntegrity = 1,
    Looting = 1,
    Hacking = 3,
    None = 0,
}
