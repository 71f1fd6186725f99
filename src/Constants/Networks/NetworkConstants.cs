namespace Constants.Networks
{
    /// <summary>
    /// Categories are spaced by 100.
    /// </summary>
    public enum ProudErrorCode
    {
        None = 0,
        OnError = 100,
        OnWarning = 200,
        OnInformation = 300,
        OnException = 400,
        OnLeaveServer = 500,
    }

    /// <summary>
    /// Grouped by tens: trade 1 to 3, crafting 10 to 13, commission 20, rewards 30 to 37, exchange
    /// 50.
    /// </summary>
    public enum MoneyPacketType
    {
        Buy = 1,            //구매 하는 경우
        Sell = 2,           //판매 하는 경우
        Gift = 3,

        Craft = 10,         //제작, 정제, 단조 등
        ForgeItem = 11,     //제작 방식으로 아이템을 만드는 경우
        ComposingItem = 12, //제작 방식으로 아이템을 합성하는 경우
        EvolutionItem = 13, //제작 방식으로 아이템을 진화 시키는 경우

        Commission = 20,    //의뢰

        QuestReward = 30,   //퀘스트 보상
        ArchievementReward = 31,    //업적 보상
        StageReplayReward = 32,     //스테이지 반복보상
        BossRelayReward = 33,       //보스러쉬 보상
        InfiniteReward = 34,        //무한침공 보상
        PvpReward = 35,             //Pvp 보상
        VipUpReward = 36,           //Vip 올랐을 시 보상
        VipDailyReward = 37,

        Change = 50,        //골드 >> 보석 등 패키지 상품 구매
    }

    /// <summary>
    /// Positions of skill fields in a packet array. Count is 5, the number of fields, so new fields
    /// go before it.
    /// </summary>
    public enum SkillPacket
    {
        SkillSeq = 0, Code, Level, Equip, EquipSlot, Count = 5,
    }

    /// <summary>
    /// Positions of item fields in a packet array. Size is 11, one past OfWearing at 10.
    /// </summary>
    public enum ItemPacket
    {
        Idx = 0,
        Seq,
        SerialCode,
        Code,
        Amount,
        EnchantCode,
        Option0,
        Option1,
        Option2,
        OptionChangeCount,
        OfWearing, Size = 11
    }

    /// <summary>
    /// No explicit values, so Request is 0 and order sets each value on the wire.
    /// </summary>
    public enum RequestPartyPacketType
    {
        Request,            //파티 요청
        AlreadyMatched,     //상대편이 매치되어 있다면
        Join,               //참여
        Ok,                 //매치 됨
        No,                 //매치 안됨
        Cancel,             //파티 요청 취소
        Ready,              //준비 여부
        Deny,               //거절
        AskOnline,          //온라인체크
        AnswerOnline,       //온라인 응답
    }

    /// <summary>
    /// FAIL is 0, the default. Only SUCCESS is 1, and all other codes are specific results.
    /// </summary>
    public enum RetCode
    {
        FAIL = 0,
        SUCCESS = 1,
        ALREADY_COMPETE_QUEST = 2000,
        NOT_ENOUGH_TICKET = 3009,
        ALREADY_REWARDED_QUEST = 3010,
        NOT_EXIST_CHARACTER = 8500,
        NOT_ENOUGH_CASH = 10001,
        ALREADY_NAME = 10002,
        ENOUGH_CH_LV = 10008,
        REVIVE_LIMIT_EXCESS = 10012
    }

    /// <summary>
    /// ERROR_FAILED is 0 and None is 1, so the no-error value is 1 and default(ErrorCode) reads as
    /// a failure. Codes are grouped by hundreds.
    /// </summary>
    public enum ErrorCode
    {
        ERROR_FAILED = 0,
        None,
        NETWORK_FAILURE,    //네트워크 실패
        TRANSFER_TIMED_OUT,//타임 아웃
        RECV_WRONG_PROTOCOL,//프로토콜 불일치
        ERROR_DECRYPT,//암호 풀기 오류
        ERROR_PROBLEM_SYSTEM = 100,      //시스템 오류
        ERROR_PROBLEM_DATA,         //데이터 오류
        ERROR_PROBLEM_MEMORY,       //메모리 오류
        ERROR_PROBLEM_PROTOCOL,     //프로토콜 오류
        ERROR_PROBLEM_TABLE,        //테이블 오류
        ERROR_PROBLEM_SAMEPACKET,   //SamePacket 오류
        ERROT_PROBLEM_OLDPACKET,    //OldPacket Time Out 오류
        ERROR_PROBLEM_INSPECT,      //프로토콜 검사 오류
        ERROR_PROBLEM_CERTIFY,      //프로토콜 인증 오류
        ERROR_PROBLEM_CREATE,       //프로토콜 정상 생성 오류

        ERROR_GLOBAL_CONNECT = 111,      //글로벌 접속 오류
        ERROR_GLOBAL_DATABASE,      //글로벌 DB 오류
        ERROR_GLOBAL_DATANONE,      //글로벌 DB Read 오류

        ERROR_MYSQL_CONNECT = 121,       //마이 접속 오류
        ERROR_MYSQL_DATABASE,       //마이 SQL 오류
        ERROR_MYSQL_DATANONE,       //마이 DB Read 오류

        ERROR_LOG_CONNECT = 131,         //로그 접속 오류
        ERROR_LOG_DATABASE,         //로그 SQL 오류
        ERROR_LOG_DATANONE,         //로그 DB Read 오류

        ERROR_MEM_CONNECT = 141,         //메모리 접속 오류
        ERROR_MEM_DATABASE,         //메모리 SQL 오류
        ERROR_MEM_DATANONE,         //메모리 DB Read 오류

        ERROR_REDIS_CONNECT = 151,       //Redis 접속 오류
        ERROR_REDIS_DATABASE,       //Redis 오류

        ERROR_MONGO_CONNECT = 160,       //MongoDB 접속 오류

        //입력값 오류
        ERROR_INVALID_ERROR = 200,       //잘못된 에러값
        ERROR_INVALID_VERSION,      //잘못된 버전값
        ERROR_INVALID_ID,           //잘못된 계정값
        ERROR_INVALID_USER,         //잘못된 캐릭터명
        ERROR_INVALID_PAGE,         //잘못된 페이지
        ERROR_INVALID_CHANNEL, //잘못된 채널
        ERROR_INVALID_DATATABLE = 210, //잘못된 DataTable 값 설정
        ERROR_INVALID_CHARACTER = 213,  // 잘못된 캐릭터
        ERROR_INVALID_ITEM,  // 잘못된 아이템
        ERROR_INVALID_SKILL,  // 잘못된 스킬
        ERROR_INVALID_POST,  // 잘못된 우편
        ERROR_INVALID_AUCTION, // 잘못된 경매
        ERROR_INVALID_EMPLOY, // 잘못된 고용
        ERROR_INVALID_RUNE, // 잘못된 유물
        ERROR_INVALID_LEAGUETYPE, // 잘못된 리그타입
        ERROR_INVALID_CHAT, // 채팅 내용 오류
        ERROR_INVALID_NPSN = 240, // 잘못된 NPSN
        ERROR_INVALID_GOLD = 251, // 잘못된 골드
        ERROR_INVALID_GUILD = 290, // 잘못된 길드명
        ERROR_INVALID_GUILDOFFER, // 잘못된 길드제의
        ERROR_INVALID_MEMBER, // 잘못된 길드원 명
        ERROR_INVALID_RAIDSEQ, // 잘못된 길드 레이드 시리얼

        ERROR_EXIST_ID = 300,  //이미존재 계정

        //중복으로 실패
        ERROR_ALREADY_CONNECT = 400,     //이미 게임 접속
        ERROR_ALREADY_LOGIN,        //이미 게임 로그인
        ERROR_ALREADY_BLOCK,        //이미 차단됨
        ERROR_ALREADY_NAME,         //이미 닉네임 존재
        /// <summary>
        /// Pinned to 30001, so the next member is pinned back to 405 to keep the 400 range going.
        /// </summary>
        ERROR_ALREADY_INVITE = 30001,  //이미 초대 요청함
        ERROR_ALREADY_EVENT = 405,        //이미 이벤트 진행함
        ERROR_ALREADY_REGISTRATE,   //이미 경매 등록됨
        ERROR_ALREADY_FRIEND = 30002,  //이미 친구 등록함
        ERROR_ALREADY_ATTEND = 408,       //이미 오늘 출석함
        ERROR_ALREADY_REWARD,       //이미 오늘의 석션 보상함
        ERROR_ALREADY_KICK,   //이미 길드 추방됨
        ERROR_ALREADY_COMPLETE, //이미 완료한 달성도
        /// <summary>
        /// 416 skips 412 to 415.
        /// </summary>
        ERROR_ALREADY_BRRREWARD = 416,        //이미 보스러쉬 보상 수령함
        ERROR_ALREADY_REGIST_USER = 450,  //이미 등록한 사용자
        ERROR_ALREADY_BUYITEM = 460,  //구입한 아이템임
        ERROR_ALREADY_GUILD = 490, //이미 길드 존재
        ERROR_ALREADY_GUILDOFFER, //이미 길드 제운
        ERROR_ALREADY_GUILDCLOSE,       //이미 길드 향상됨
        ERROR_ALREADY_GUILDNAME,        //이미 길드명 존재
        ERROR_ALREADY_SEND_STAMINA = 30008,  //오늘 스태미나 보냄


        //재화부족
        ERROR_NOT_ENOUGH_AMOUNT = 500, //수량 부족
        ERROR_NOT_ENOUGH_GOLD,  //골드 부족
        ERROR_NOT_ENOUGH_CASH,  //캐시 부족
        ERROR_NOT_ENOUGH_COIN,  //코인 부족

        ERROR_NOT_ENOUGH_STAMINA = 510, //스태미나 부족
        ERROR_NOT_ENOUGH_LEVEL,  //레벨 부족
        ERROR_NOT_ENOUGH_TICKET,  //증표 부족
        ERROR_NOT_ENOUGH_BOX,  //상자 부족
        ERROR_NOT_ENOUGH_COUNT, //카운트 부족
        ERROR_NOT_ENOUGH_NAME, //이름년수 부족
        ERROR_NOT_ENOUGH_REFRESHCOUNT = 550, //리프레쉬 카운트 부족

        ERROR_CANT_PROCESS_THAT = 600, //할 수 없는 행동
        ERROR_CANT_CONNECT_SERVER, //서버 접속이 불가능하다
        ERROR_CANT_SEND_POST, //우편 보내기 불가능 하다
        ERROR_CANT_DELETE_CHARACTER,//캐릭터 삭제 불가능 - 길드장, 이벤트 진행 출둥
        ERROR_CANT_ACCEPT_INVITE,  // 초청 수락 불가능
        ERROR_CANT_LEVEL_UP,  // 레벨업 불가능
        ERROR_CANT_SEND_INVITE,  // 초청 불가능
        ERROR_CANT_RECOMMEND_ME,  // 자기 자신 추천 불가
        ERROR_CANT_LEAVE_GUILDMASTER = 680,  // 길드장 탈퇴불가능
        ERROR_CANT_DELETE_INGUILD, // 길드 가입 상태 시 캐릭삭제 불가능
        ERROR_CANT_EXPEL_MYSELF, // 스스로 평의원 추방 불가능
        ERROR_CANT_OFFER_24H, // 길드 신청 후 24시간 경과 여부
        ERROR_CANT_PERMIT_GUILDOFFER = 691, // 길드 신청 허용 권한없음
        ERROR_CANT_PERMIT_GUILDDENY, // 길드 신청 허용거부 권한없음
        ERROR_CANT_PERMIT_GUILDEXPEL, // 길드원 평의원 추방 권한없음
        ERROR_CANT_PERMIT_GUILDGRADE, // 길드원 계급변경 권한없음

        ERROR_SO_MANY_PET = 700, //펫 보유 수량 초과
        ERROR_SO_MANY_KATORY, //까딜라 보유 수량 초과
        ERROR_SO_MANY_INVITE = 30006, //초대 보유 수량 초과
        ERROR_SO_MANY_MYFRIEND = 30004, //내 친구 등록 보유수량 초과
        ERROR_SO_MANY_YOURFRIEND = 30005, //상대방  친구 등록 보유수량 초과
        ERROR_SO_MANY_RUNE = 705, //루비 보유 수링 초과
        ERROR_SO_MANY_USER, //사용자 보유 수량 초과
        ERROR_SO_MANY_CHANNEL, //채널 보유 수량 초과
        ERROR_SO_MANY_SENDREWARD = 709, //보낸 선물 보유 수량 초과
        /// <summary>
        /// Pinned to 100003, next to the coupon codes 100001, 100002 and 100004 further down.
        /// </summary>
        ERROR_SO_MANY_COUPON = 100003, //사용 가능 타수 초과
        ERROR_SO_MANY_DROPFRIEND = 711, //드롭 가능 수강 초과
        ERROR_SO_MANY_USE_COUPON = 731, //사용 가능 횟수 초과
        ERROR_SO_MANY_MEMBER = 790, // 길드원 최대 초과

        ERROR_WRONG_VIP = 800, //잘못된 VIP 사용자
        ERROR_WRONG_GACHATYPE, //잘못된 가챠타입
        ERROR_WRONG_ID,  // - 아이디 식별 번호
        ERROR_WRONG_NAME,  // - 이름이 틀림

        ERROR_WITHDRAWAL_USER = 900, //잘못된 탈퇴 사용자
        ERROR_BLOCK_DROP, //채팅 제한 중..
        ERROR_BLOCK_CHAT = 903, //채팅 제한 중..

        ERROR_PURCHASE_PRODUCT = 1000,  //1000 불가능 상품
        ERROR_PURCHASE_GOOGLE,  //1001 GOOGLE회원 아님
        ERROR_PURCHASE_APPLE = 1011, //1011 APPLE회원 아님
        ERROR_PURCHASE_TSTORE = 1021, //1021 TSTORE회원 아님
        ERROR_PURCHASE_NSTORE = 1031, //1031 NSTORE회원 아님
        ERROR_PURCHASE_KAKAO = 1041,  //1041 kakao회원 아님
        ERROR_PURCHASE_COMPLETE = 1097,  //1097 이미 처리
        ERROR_PURCHASE_FALSE = 1098,  //1098 결재건 찾을  없음
        ERROR_PURCHASE_EMPTY = 1099,  //1099 결재건 파라메타 없음

        ERROR_OUTSIDE_CONNECT = 2001,     //SHOP Server 접속 오류

        ERROR_BLOCK_CHARACTER = 8700, //차단 캐릭터
        ERROR_BLOCK_USER = 8800, //차단 상태

        ERROR_NOT_FOUND_STAGE = 10000,//찾는 스테이지 없음
        ERROR_MOD_SETTLEMENTING = 99999, //정산 중입니다.

        ERROR_INVALID_COUPON = 100001, //비정상 쿠폰
        /// <summary>
        /// Implicit after 100001, so 100002.
        /// </summary>
        ERROR_ALREADY_COUPON, //이미 사용한 쿠폰
        ERROR_NO_START_COUPON = 100004, //아직 쿠폰 사용 시작 시간이 안됨

        /// <summary>
        /// These run 140001 to 140007 in declaration order.
        /// </summary>
        GOLD_DAILY_BUY_COUNT_NOT_ENOUGHT = 140001,
        MILEAGE_GACHA_NOT_ENOUGHT,
        GACHA_COOLTIME_NOT_TOUCH,
        SHOP_BUY_ITEM_FAILED,
        RED_TICKET_SHORTAGE,
        CONSUMABLE_GACHA_COIN_SHORTAGE,
        INVALID_SHOP_ITEM_BUY,
    }
}
