/*
 * Holds one session's rune state: the local hero's rune list and socket grid, the rune lists of
 * other characters keyed by sequence, the current page, the unlocked page codes, the registered
 * design items and the last compose result. The private constructor builds three lookup tables
 * once: shape pieces parsed from RuneConstant strings, slot rows from the data table grouped into
 * pages, and table runes grouped by rank. It also derives each page's minimum level from those
 * slot rows. For the local hero, Equip, UnEquip, RemoveEquipRune and ClearEquipRune change the
 * socket grid and the rune list together, so both must agree on which sockets are filled. Stat
 * totals start from the equipped runes of each page, are merged by buff code and are then scaled
 * by a page bonus, while the random helpers draw weighted indices from rate columns through one
 * shared StringBuilder that each of them leaves empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;


/// <summary>
/// RuneManager
/// 
/// 
///     1. RuneManager는 로컬에서 플레이하는 하나의 세션에 대해 플레이어의 Rune 정보를 관리 한다.
///     2. Rune 과 관련한 기능을 모듈화하여 관리 한다. 
///     
/// </summary>
/// 

public class RuneManager : SingletonBase<RuneManager> 
{
    #region common

    //기타 룬 들
    public RuneSockets _RuneSockets { get; protected set; }
    /// <summary>
    /// The local hero's rune list; GetRuneList returns it whenever the hero's own sequence is asked
    /// for.
    /// </summary>
    public RuneList _RuneList { get; protected set; }

    /// <summary>
    /// Starts at _RuneMinPage and is changed only by SetRunePage; GetPageNeedMinLevel falls back to
    /// it for out-of-range pages.
    /// </summary>
    public int _CurrentRunePage { get; protected set; }
    /// <summary>
    /// Holds the first-slot codes of bought pages. SetRunePageUnLocked fills it and IsRunePageBuy
    /// reads it.
    /// </summary>
    public List<int> _RunePageUnlockedList { get; protected set; }

    //compose, retry, premium ...
    public RuneConstant.RuneDesignType _runeDesignType { get; private set; }

    /// <summary>
    /// Holds the rune lists of other characters by sequence. OtherEquip fills it, and
    /// ClearOtherPlayerRune or RemoveOtherEquipRunes empties it.
    /// </summary>
    private Dictionary<int, RuneList> _otherPlayerRuneList;

    private Dictionary<int, List<RuneConstant.RuneSlotInfo>> _runeSlotTable;    //룬 조합 슬롯 정보
    private Dictionary<int, List<RuneConstant.RuneShapeSlotInfo>> _runeShapeTable; //룬 조각 슬롯 모양 정보

    private Dictionary<RuneConstant.RuneRank, List<Rune>> _runeRankCodeTable;   //룬 랭크별 코드 모은 곳

    //룬 디자인 정보
    private Dictionary<RuneConstant.RuneDesignType, ItemBase> _runeDesignTable;     //최초등록용

    //최소 사용 레벨
    private int[] _useRuneMinLevel;

    //초월결과
    private Rune _resultRune;
    private int _resultDesignScrollSerial;

	/// <summary>
	/// Shared by GetRandomRankIndex and GetRandomShapeIndex to build column names; each expects it
	/// empty on entry and empties it before returning.
	/// </summary>
	private StringBuilder _builder = new StringBuilder();
	
	// 룬 조합 후 얻어진 룬들 비교용 
    public List<Rune> _oldRuneList = new List<Rune>();

    #endregion

    #region Init RuneManager

    /// <summary>
    /// Fills the shape, slot and rank tables here only; no other member of this class adds entries
    /// to them afterwards.
    /// </summary>
    private RuneManager()
    {
        _RuneSockets = new RuneSockets();
        _RuneList = new RuneList();

        _otherPlayerRuneList = new Dictionary<int, RuneList>();

        _runeSlotTable = new Dictionary<int, List<RuneConstant.RuneSlotInfo>>();
        _runeShapeTable = new Dictionary<int, List<RuneConstant.RuneShapeSlotInfo>>();

        _runeRankCodeTable = new Dictionary<RuneConstant.RuneRank, List<Rune>>();

        _RunePageUnlockedList = new List<int>();

        _runeDesignTable = new Dictionary<RuneConstant.RuneDesignType, ItemBase>();


        // The starting page is the lowest one until SetRunePage replaces it.
        _CurrentRunePage = RuneConstant.RuneCommonInfo._RuneMinPage;
        
		//Shape Info 
        List<int> shapeDetails = new List<int>();
        // Shape string i becomes key i + 1, so the first string in _RuneShapeIndexs is shape 1.
        for (int i = 0; i < RuneConstant.RuneCommonInfo._RuneShapeIndexs.Length; i++)
        {
            int shapeKey = i + 1;

            // A '~' separates the pieces of one shape. Each piece becomes one entry, in order, in
            // that shape's list, and GetRuneShapeIndexs picks an entry by its line argument.
            string[] shapes = RuneConstant.RuneCommonInfo._RuneShapeIndexs[i].Split('~');

            for (int j = 0; j < shapes.Length; j++)
            {
                // Splitting on the brackets and commas leaves empty parts before and after the
                // brackets, which the check below skips. For example, a piece written as (0,2,0)
                // keeps the numbers 0, 2, 0.
                string[] shapeIndex = shapes[j].Split('(', ',', ')');

                for (int k = 0; k < shapeIndex.Length; k++)
                {
                    if (!string.IsNullOrEmpty(shapeIndex[k]))
                    {
                        shapeDetails.Add(System.Convert.ToInt32(shapeIndex[k]));
                    }
                }

                if (!_runeShapeTable.ContainsKey(shapeKey))
                {
                    _runeShapeTable.Add(shapeKey, new List<RuneConstant.RuneShapeSlotInfo>());
                }

                _runeShapeTable[shapeKey].Add(new RuneConstant.RuneShapeSlotInfo(shapeDetails));

                // Emptied after each piece so the next piece's numbers are not appended to this
                // one.
                shapeDetails.Clear();
            }
        }



	//RuneSlot Info , 22개 슬롯 Pagenation   
        int typeKey = RuneConstant.RuneCommonInfo._RuneMinPage;

        // Slot rows are taken in the order GetCodes returns them and cut into pages of
        // _RuneMaxSlotCount rows each, starting at _RuneMinPage.
        List<int> codes = OBTARIX.DataTable.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.RuneSlot));

        for (int i = 0; i < codes.Count; ++i)
        {
            int code = codes[i];

            int slotCount = (int)OBTARIX.DataTable.Instance.GetData(codes[i], "slot_count");
            int needLevel = (int)OBTARIX.DataTable.Instance.GetData(codes[i], "need_lv");
            int needHeroCoin = (int)OBTARIX.DataTable.Instance.GetData(codes[i], "unlock_price_herocoin");

            // Moves to the next page every _RuneMaxSlotCount rows. With 22 rows per page, rows 0
            // to 21 go to the first page and row 22 opens the second; the i > 0 guard keeps row 0
            // on the starting page.
            if (i > 0 && i % RuneConstant.RuneCommonInfo._RuneMaxSlotCount == 0)
            {
                typeKey++;
            }

            if (!_runeSlotTable.ContainsKey(typeKey))
            {
                _runeSlotTable.Add(typeKey, new List<RuneConstant.RuneSlotInfo>());
            }

            _runeSlotTable[typeKey].Add(new RuneConstant.RuneSlotInfo(code, slotCount, needLevel, needHeroCoin));
        }


        //page 별 최소 레벨
        _useRuneMinLevel = new int[_runeSlotTable.Keys.Count];

        // There is one entry per page: element i holds the need level of the first slot row of
        // page i + 1. Page keys are therefore expected to run from 1 without gaps, and
        // GetPageNeedMinLevel reads an entry back with page - 1.
        for (int i = 0; i < _runeSlotTable.Keys.Count; ++i)
        {
            _useRuneMinLevel[i] = _runeSlotTable[i + 1][0]._needLevel;
        }


		//Rune Info랑 연동시킨다.
        List<int> rankCodes = OBTARIX.DataTable.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.Rune));

        // Every rune table row becomes a template Rune grouped by its rank_type;
        // GetRandomRune(RuneRank) draws from these lists by rank and shape type.
        for (int i = 0; i < rankCodes.Count; ++i)
        {
            int rankType = (int)OBTARIX.DataTable.Instance.GetData(rankCodes[i], "rank_type");

            int shapeType = (int)OBTARIX.DataTable.Instance.GetData(rankCodes[i], "shape_type");
            int optionCode = (int)OBTARIX.DataTable.Instance.GetData(rankCodes[i], "option_code");
            int imgKey = (int)OBTARIX.DataTable.Instance.GetData(rankCodes[i], "rune_option_img_key");

            RuneConstant.RuneRank key = (RuneConstant.RuneRank)rankType;
            if (!_runeRankCodeTable.ContainsKey(key))
            {
                _runeRankCodeTable.Add(key, new List<Rune>());
            }

            // A template carries the table code, rank, option code and shape type; the remaining
            // constructor arguments are zero.
            _runeRankCodeTable[key].Add(new Rune(0, rankCodes[i], rankType, optionCode, shapeType, 0, 0));
        }


    }

    #endregion

    /// <summary>
    /// This setter is the only writer of _runeDesignType.
    /// </summary>
    public void SetRuneDesignType(RuneConstant.RuneDesignType runeDesignType)
    {
        _runeDesignType = runeDesignType;
    }

    /// <summary>
    /// Looks up the local hero's rune by table code. Equipped runes on pages 1 to _RuneMaxPage are
    /// searched before unequipped runes of ranks D through SSS, so an equipped rune wins over an
    /// unequipped one with the same code. Within each pass the first match is returned, and the
    /// result is null when the hero has no list or nothing matches.
    /// </summary>
    public Rune GetRuneByTableCode(int itemTableCode) //_OnLoadProfile 에서 쓰이는 함수 // 쿨타임 보여줄때 쓰이는 것
    {
        RuneList myRuneList = GetRuneList(CharacterManager.Instance._HeroSeq);
        if (myRuneList != null)
        {
            List<EquipRune> equipRunes= new List<EquipRune>();
            // Pages are numbered from 1, so i + 1 covers 1 to _RuneMaxPage; null page lists are
            // skipped.
            for (int i = 0; i < RuneConstant.RuneCommonInfo._RuneMaxPage; ++i)
            {
                List<EquipRune> temp = myRuneList.GetEquipRuneList(i + 1);
                if (temp != null)
                {
                    equipRunes.AddRange(temp);
                }
            }

            for (int i = 0; i < equipRunes.Count; ++i)
            {
                if (equipRunes[i] != null && equipRunes[i]._Code == itemTableCode)
                {
                    return equipRunes[i];
                }
            }

            List<Rune> unEquipRunes = new List<Rune>();
            // Walks the RuneRank enum by value from D to SSS, so every rank whose value lies
            // between them is included.
            for (RuneConstant.RuneRank rank = RuneConstant.RuneRank.D;
                                                        rank <= RuneConstant.RuneRank.SSS; ++rank)
            {
                List<Rune> temp = myRuneList.GetUnEquipRuneList(rank);
                if (temp != null)
                {
                    unEquipRunes.AddRange(temp);
                }
            }

            for (int i = 0; i < unEquipRunes.Count; ++i)
            {
                if (unEquipRunes[i] != null && unEquipRunes[i]._Code == itemTableCode)
                {
                    return unEquipRunes[i];
                }
            }

        }

        return null;
    }

	// 현재 나의 rune 리스트를 갑는다 
	public void CaptuerMyRuneList()
	{
		// Snapshots the current inventory into _oldRuneList. IsGetNewRune compares the later
		// inventory against this snapshot, so this call must come before the action whose new
		// runes should be detected.
		_oldRuneList = GetAllRunesFromMyInven();
	}

	//나의 Equip/UnEquip Runes 리스트 얻음 
	public List<Rune> GetAllRunesFromMyInven()
	{
        // Equipped runes of every page come first, then unequipped runes by rank from D to SSS.
        // The result is an empty list, never null, when the hero has no rune list.
        List<Rune> runelist = new List<Rune>();
		RuneList myRuneList = GetRuneList(CharacterManager.Instance._HeroSeq);

		if(myRuneList == null)
		return runelist;

        List<EquipRune> euipedList = new List<EquipRune>();//eruip 된룬들

		for (int i = 0; i < RuneConstant.RuneCommonInfo._RuneMaxPage; ++i)
		{
			List<EquipRune> temp = myRuneList.GetEquipRuneList(i + 1);
			if (temp != null)
			{
				// Each EquipRune is added as a Rune so both groups share one list.
				temp.ForEach( (x)=> {runelist.Add((Rune)x); } );
			}
		}

		List<Rune> unEquipRunes = new List<Rune>();// 미 룬
		for (RuneConstant.RuneRank rank = RuneConstant.RuneRank.D;
													rank <= RuneConstant.RuneRank.SSS; ++rank)
		{
			List<Rune> temp = myRuneList.GetUnEquipRuneList(rank);
			if (temp != null)
			{
				runelist.AddRange(temp);
			}
		}

        return runelist;
	}

	//새로 얻은 룬이 있는가 ?
	public bool IsGetNewRune()
	{
		// True when the current inventory holds any rune that Except, using Rune's equality, does
		// not find in the snapshot. Runes that disappeared since the snapshot do not make it true.
		return GetAllRunesFromMyInven().Except(_oldRuneList).Any() ;
	}

	/// <summary>
	/// Uses the same two-pass search as GetRuneByTableCode, with equipped runes first, but matches
	/// _Sequence instead of _Code.
	/// </summary>
	public Rune GetRuneByIndex(int runeSeq) //_OnLoadProfile 에서 쓰이는 함수 // 쿨타임 보여줄때 쓰이는 것
    {
        RuneList myRuneList = GetRuneList((int)CharacterManager.Instance._HeroSeq);
        if (myRuneList != null)
        {
            List<EquipRune> equipRunes= new List<EquipRune>();
            for (int i = 0; i < RuneConstant.RuneCommonInfo._RuneMaxPage; ++i)
            {
                List<EquipRune> temp = myRuneList.GetEquipRuneList(i + 1);
                if (temp != null)
                {
                    equipRunes.AddRange(temp);
                }
            }

            for (int i = 0; i < equipRunes.Count; ++i)
            {
                if (equipRunes[i] != null && equipRunes[i]._Sequence == runeSeq)
                {
                    return equipRunes[i];
                }
            }

            List<Rune> unEquipRunes = new List<Rune>();
            for (RuneConstant.RuneRank rank = RuneConstant.RuneRank.D;
                                                        rank <= RuneConstant.RuneRank.SSS; ++rank)
            {
                List<Rune> temp = myRuneList.GetUnEquipRuneList(rank);
                if (temp != null)
                {
                    unEquipRunes.AddRange(temp);
                }
            }

            for (int i = 0; i < unEquipRunes.Count; ++i)
            {
                if (unEquipRunes[i] != null && unEquipRunes[i]._Sequence == runeSeq)
                {
                    return unEquipRunes[i];
                }
            }

        }

        return null;
    }

    public List<int> GetBuffCodes()  //프로퍼티 보여줄때 쓰이느 것
    {
        List<int> buffCodes = new List<int>();
        // Collects buff_code from every option row in GetCodes order; duplicates are kept.
        List<int> optionCodes = OBTARIX.DataTable.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.Option));

        for (int i = 0; i < optionCodes.Count; ++i)
        {
            buffCodes.Add((int)OBTARIX.DataTable.Instance.GetData(optionCodes[i], "buff_code"));
        }

        return buffCodes;
    }

	//재화로 획득한 서버 dAta에 code가 룬 gachacode내에 등록되어있는지 여부체크.
	public bool IsValidateRuneTableCode(int tableCode)
    {
        List<int> rankCodes = OBTARIX.DataTable.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.Rune));
        // True only when tableCode is one of the rune category's codes; a null code list gives
        // false.
        if(rankCodes == null)
        return false;
        
        for (int i = 0; i < rankCodes.Count; ++i)
        {
            if(rankCodes[i] == tableCode)
            {
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// Reads rank_type for any table code. A code without that column yields D, so a missing column
    /// and a real D rank give the same result.
    /// </summary>
    public RuneConstant.RuneRank GetRuneRank(int tableCode) //CashShop에서 상품 레어리티를 보여줄때 m_DataTableIterator.ParseRuneRank 를 넘
    {
        RuneConstant.RuneRank rank = RuneConstant.RuneRank.D;

        if (OBTARIX.DataTable.Instance.HasData(tableCode, "rank_type"))
        {
            int rankTypeNum = (int)OBTARIX.DataTable.Instance.GetData(tableCode, "rank_type");
            rank = (RuneConstant.RuneRank)rankTypeNum;
        }

        return rank;
    }

    /// <summary>
    /// Picks a random template one rank above the given rank, with a shape type fixed by the source
    /// rank. D gives C with shape 1; C gives B and B gives A, both with shape 2; A, S and SS give
    /// the next rank with shape 14; SSS stays SSS with shape 14. For example, an A input keeps the
    /// S templates whose _ShapeType is 14 and returns one chosen by GetRandomRange. The result is
    /// null when the target rank has no templates.
    /// </summary>
    public Rune GetRandomRune(RuneConstant.RuneRank runeRank) //룬 합성 할때 Rune으이 결과물을 처리하는데 쓰임
    {
        int shapeType = 0;
        RuneConstant.RuneRank rank = RuneConstant.RuneRank.D;

        switch (runeRank)
        {
            case RuneConstant.RuneRank.D:
                shapeType = 1;
                rank = RuneConstant.RuneRank.C;
                break;
            case RuneConstant.RuneRank.C:
                shapeType = 2;
                rank = RuneConstant.RuneRank.B;
                break;
            case RuneConstant.RuneRank.B:
                shapeType = 2;
                rank = RuneConstant.RuneRank.A;
                break;
            case RuneConstant.RuneRank.A:
                shapeType = 14;
                rank = RuneConstant.RuneRank.S;
                break;
            case RuneConstant.RuneRank.S:
                shapeType = 14;
                rank = RuneConstant.RuneRank.SS;
                break;
            case RuneConstant.RuneRank.SS:
                shapeType = 14;
                rank = RuneConstant.RuneRank.SSS;
                break;
            case RuneConstant.RuneRank.SSS:
                shapeType = 14;
                rank = RuneConstant.RuneRank.SSS;
                break;
        }

        if (_runeRankCodeTable.ContainsKey(rank))
        {
            List<Rune> shapeTypeList = new List<Rune>();
            List<Rune> runes = _runeRankCodeTable[rank];

            for (int i = 0; i < runes.Count; ++i)
            {
                if (runes[i]._ShapeType == shapeType)
                {
                    shapeTypeList.Add(runes[i]);
                }
            }

            return shapeTypeList[GameUtil.GetRandomRange(0, shapeTypeList.Count)];
        }

        return null;
    }

    /// <summary>
    /// Holds the compose result until GetComposeResultRune reads it; it stays until the next call
    /// overwrites it.
    /// </summary>
    public void SetComposeResultRune(Rune rune)
    {
        _resultRune = rune;
    }

    public Rune GetComposeResultRune()
    {
        return _resultRune;
    }

    /// <summary>
    /// A page inside _RuneMinPage to _RuneMaxPage reads its own entry. Any other value falls back
    /// to the current page's minimum level, so page 0 returns the level of _CurrentRunePage.
    /// </summary>
    public int GetPageNeedMinLevel(int currentPage) //룬 페이지 최소 레벨 리턴
    {
        int minLevel = 0;

        if (currentPage >= RuneConstant.RuneCommonInfo._RuneMinPage && currentPage <= RuneConstant.RuneCommonInfo._RuneMaxPage)
        {
            minLevel = _useRuneMinLevel[currentPage - 1];
        }
        else
        {
            minLevel = _useRuneMinLevel[_CurrentRunePage - 1];
        }

        return minLevel;
    }

    //룬 조각 슬롯 모양들 (int[]) 6개의 조각당 길이는는 1~3의 가변 ( 0은 사용자가 빌수 있는 자리 )
    public int[] GetRuneShapeIndexs(int line, int shapeType) //룬 합성 갯수 체크시 사용 , // GetRuneShapeIndexs(6,2) 0,0,0,0,2,0
    {
        if (_runeShapeTable.ContainsKey(shapeType))
        {
            // line selects the piece within the shape, counted from 0 in the order the '~' pieces
            // were parsed. An unknown shape type gives null.
            return _runeShapeTable[shapeType][line].GetRuneShapeIndexs();
        }

        return null;
    }

    public void SetRunePage(int currentRunePage)
    {
        _CurrentRunePage = currentRunePage;
    }

    public void SetRunePageUnLocked(string runePageUnlocked)
    {
        // Replaces the whole list rather than adding to it. Each comma-separated part must parse
        // with Convert.ToInt32, and IsRunePageBuy matches these codes against a page's first slot
        // code.
        _RunePageUnlockedList.Clear();

        string[] unlocks = runePageUnlocked.Split(',');
        for (int i = 0; i < unlocks.Length; ++i)
        {
            _RunePageUnlockedList.Add(System.Convert.ToInt32(unlocks[i]));
        }
    }

    /// <summary>
    /// True only for pages above _RuneMinPage whose first slot need level is strictly below the
    /// hero's first level value. With a need level of 30, level 30 gives false and level 31 gives
    /// true; the minimum page always gives false.
    /// </summary>
    public bool IsRunePageUnlock(int runeCurrentPage) //레벨제한으로 해금할 수 있는지
    {
        bool checkCanUnlock = false;

        if (runeCurrentPage > RuneConstant.RuneCommonInfo._RuneMinPage)
        {
            List<RuneConstant.RuneSlotInfo> runSlotInfos = _runeSlotTable[runeCurrentPage];

            if (CharacterManager.Instance._Hero._Info._Levels[0]._Value > runSlotInfos[0]._needLevel)
            {
                checkCanUnlock = true;
            }
        }

        return checkCanUnlock;
    }

    /// <summary>
    /// Returns the need level of the page's first slot, or 0 for the minimum page and any page
    /// below it.
    /// </summary>
    public int GetUnLockNeedLevel(int runeCurrentPage)
    {
        int needLevelPage = 0;

        if (runeCurrentPage > RuneConstant.RuneCommonInfo._RuneMinPage)
        {
            List<RuneConstant.RuneSlotInfo> runSlotInfos = _runeSlotTable[runeCurrentPage];
            needLevelPage = runSlotInfos[0]._needLevel;
        }

        return needLevelPage;
    }

    /// <summary>
    /// Scans the page's slots in order and returns the first positive hero coin price, passing over
    /// slots priced 0. The result is 0 for the minimum page or when no slot has a price.
    /// </summary>
    public int GetUnLockNeedHeroCoin(int runeCurrentPage) //해금에 필요한 HeroCoin 갯수 리턴
    {
        int needUnlockCoin = 0;

        if (runeCurrentPage > RuneConstant.RuneCommonInfo._RuneMinPage)
        {
            List<RuneConstant.RuneSlotInfo> runSlotInfos = _runeSlotTable[runeCurrentPage];

            for (int i = 0; i < runSlotInfos.Count; ++i)
            {
                if (runSlotInfos[i]._unLockPriceHeroCoin > 0)
                {
                    needUnlockCoin = runSlotInfos[i]._unLockPriceHeroCoin;
                    break;
                }
            }
        }

        return needUnlockCoin;
    }

    /// <summary>
    /// Finds the page holding the slot whose slot_count minus one equals slotIndex, so slotIndex 0
    /// matches a row with slot_count 1. Pages are tried in the dictionary's key order and the first
    /// match wins; with no match the minimum page is returned.
    /// </summary>
    public int GetRunePageNumber(int slotIndex)
    {
        int[] pages = new int[_runeSlotTable.Keys.Count];
        _runeSlotTable.Keys.CopyTo(pages, 0);
         for (int i = 0; i < pages.Length; ++i)
        {
            List<RuneConstant.RuneSlotInfo> slotInfos = _runeSlotTable[pages[i]];
            for (int j = 0; j < slotInfos.Count; ++j)
            {
                if (slotInfos[j]._slotCount - 1 == slotIndex)
                {
                    return pages[i];
                }
            }
        }

        return RuneConstant.RuneCommonInfo._RuneMinPage;
    }

    /// <summary>
    /// A page counts as bought when it exists in the slot table and is either page 1 or has its
    /// first slot code in _RunePageUnlockedList. A page missing from the slot table is never
    /// bought.
    /// </summary>
    public bool IsRunePageBuy(int currentPage)
    {
        if (!_runeSlotTable.ContainsKey(currentPage))
        {
            return false;
        }

        if (currentPage == 1)
        {
            return true;
        }

        //unlock 1(현금), 2(지령서) 모두 해금인식
        List<RuneConstant.RuneSlotInfo> pageInfos = _runeSlotTable[currentPage];
        for (int i = 0; i < _RunePageUnlockedList.Count; ++i)
        {
            if (_runeSlotTable[currentPage][0]._code == _RunePageUnlockedList[i])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Drops every other character's rune list; the hero's own list is kept.
    /// </summary>
    public void ClearOtherPlayerRune()
    {
        if (_otherPlayerRuneList != null)
        {
            _otherPlayerRuneList.Clear();
        }
    }
    
	//캐릭터 시퀀스로 리스트얻기
	public RuneList GetRuneList(int characterSeq)
    {
        // The hero's sequence always maps to _RuneList, even if _otherPlayerRuneList holds an
        // entry under the same key.
        if (characterSeq == CharacterManager.Instance._HeroSeq)
        {
            return _RuneList;
        }

        if (_otherPlayerRuneList.ContainsKey(characterSeq))
        {
            return _otherPlayerRuneList[characterSeq];
        }

        return null;
    }

    /// <summary>
    /// Checks whether needPlaceCount more runes of one rank fit, with capacity _RuneInvenSlotCount
    /// times _RuneInvenSlotPageMaxCount counted per rank. With capacity 100, holding 95 and needing
    /// 6 makes 101, which gives false, while 94 plus 6 fits. A rank with no list, or with an empty
    /// list, gives true without looking at needPlaceCount.
    /// </summary>
    public bool IsEnoughRuneInven(RuneConstant.RuneRank runeRank, int needPlaceCount)
    {
        bool enoughRuneInven = false;

        if (_RuneList._UnEquipRuneDic.ContainsKey(runeRank))
        {
            int invenTotlaCount = RuneConstant.RuneCommonInfo._RuneInvenSlotCount * RuneConstant.RuneCommonInfo._RuneInvenSlotPageMaxCount;
            List<Rune> runeInven = _RuneList._UnEquipRuneDic[runeRank];

            int targetInvenCount = runeInven.Count;
            if (targetInvenCount > 0)
            {
                int useInvenCount = targetInvenCount + needPlaceCount;
                if (useInvenCount > invenTotlaCount)
                {
                    enoughRuneInven = false;
                }
                else
                {
                    enoughRuneInven = true;
                }
            }
            else
            {
                enoughRuneInven = true;
            }
        }
        else
        {
            enoughRuneInven = true;
        }

        return enoughRuneInven;
    }

    /// <summary>
    /// Builds an EquipRune at socketIndex and places it only when LineCheck returns false and every
    /// socket it covers is empty in both the socket grid and the rune list; a true LineCheck
    /// refuses the placement.
    /// </summary>
    public bool Equip(int currentPage, Rune rune, int socketIndex)
    {
        EquipRune equipRune = new EquipRune(rune, socketIndex);
        List<int> equipSocketIndexList = equipRune.GetEquipSocketIndexList();

        bool socketLineCheck = _RuneSockets.LineCheck(currentPage, rune, equipRune);
        bool isEmptyRuneSocket = _RuneSockets.IsEmptySocket(currentPage, equipSocketIndexList);
        bool isEmptyRuneList = _RuneList.IsEmptySocket(currentPage, equipSocketIndexList);

        if (socketLineCheck || !isEmptyRuneSocket || !isEmptyRuneList)
        {
            return false;
        }

        // The socket grid is filled before the rune list. Both calls run even if the first returns
        // false, and the result is true only when both succeed.
        bool isSuccessAddToSocket = _RuneSockets.Equip(currentPage, equipRune);
        bool isSuccessAddToRuneList = _RuneList.Equip(currentPage, rune, equipRune);

        return isSuccessAddToSocket && isSuccessAddToRuneList;
    }

    /// <summary>
    /// Other characters have no socket grid here, so only their RuneList is updated, with no
    /// emptiness or line checks. A list is created for charSeq on first use.
    /// </summary>
    public bool OtherEquip(int currentPage, int charSeq, Rune rune, int socketIndex)
    {
        if (!_otherPlayerRuneList.ContainsKey(charSeq))
        {
            _otherPlayerRuneList.Add(charSeq, new RuneList());
        }

        EquipRune otherRune = new EquipRune(rune, socketIndex);
        return _otherPlayerRuneList[charSeq].Equip(currentPage, rune, otherRune);
    }

    /// <summary>
    /// Stores runeList for charSeq, replacing any list already there, and always returns true.
    /// </summary>
    public bool OtherEquip(int charSeq, RuneList runeList)
    {
        if (!_otherPlayerRuneList.ContainsKey(charSeq))
        {
            _otherPlayerRuneList.Add(charSeq, new RuneList());
        }

        _otherPlayerRuneList[charSeq] = runeList;
        return true;
    }

    public bool UnEquip(int currentPage, EquipRune equipRune)
    {
        List<int> equipSocketIndexList = equipRune.GetEquipSocketIndexList();
        // Refuses only when all covered sockets are empty in both the grid and the rune list. If
        // either store still holds something, both UnEquip calls run, and the result is true only
        // when both succeed.
        if (_RuneSockets.IsEmptySocket(currentPage, equipSocketIndexList) && _RuneList.IsEmptySocket(currentPage, equipSocketIndexList))
        {
            return false;
        }

        bool socketUnEquipResult = _RuneSockets.UnEquip(currentPage, equipRune);
        bool runeListUnEquipResult = _RuneList.UnEquip(currentPage, equipRune);

        return socketUnEquipResult && runeListUnEquipResult;
    }

    /// <summary>
    /// Runs the same checks as Equip without changing any state. The two methods must stay in step
    /// so that true here means Equip passes its checks.
    /// </summary>
    public bool EquipAvailable(int currentPage, Rune rune, int socketIndex)
    {
        EquipRune equipRune = new EquipRune(rune, socketIndex);
        List<int> equipSocketIndexList = equipRune.GetEquipSocketIndexList();

        bool socketLineCheck = _RuneSockets.LineCheck(currentPage, rune, equipRune);
        bool isEmptyRuneSocket = _RuneSockets.IsEmptySocket(currentPage, equipSocketIndexList);
        bool isEmptyRuneList = _RuneList.IsEmptySocket(currentPage, equipSocketIndexList);

        if (socketLineCheck || !isEmptyRuneSocket || !isEmptyRuneList)
        {
            return false;
        }

        return true;
    }

	// 결정석 Runedesignscroll리스트 @ merge compose view

    public List<ItemTableInfo> GetDesignScrollList(RuneConstant.RuneDesignType runeDesignType)
    {
        // Each of the three design types selects one sort type; any other type leaves 0, which
        // then matches only packs whose sort_type is 0.
        int typeNum = 0;

        switch (runeDesignType)
        {
            case RuneConstant.RuneDesignType.DesignAdvancement:
                typeNum = (int)Constants.SortType.AncientAdvance;
                break;
            case RuneConstant.RuneDesignType.DesignOption:
                typeNum = (int)Constants.SortType.AncientOption;
                break;
            case RuneConstant.RuneDesignType.DesignShape:
                typeNum = (int)Constants.SortType.AncientShape;
                break;
        }

        // Reads only rune design packs in the equip set category. Each pack whose sort_type
        // matches is kept together with its order and craft_able values.
        List<int> codes = OBTARIX.DataTable.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.EquipSet), (int)Constants.CodeTableSubCategory.RuneDesignPack);
        List<RuneConstant.RuneDesignItemGroupInfo> redcodes = new List<RuneConstant.RuneDesignItemGroupInfo>();
        for (int i = 0; i < codes.Count; ++i)
        {
            int sortType = (int)OBTARIX.DataTable.Instance.GetData(codes[i], "sort_type");
            if (sortType == typeNum)
            {
                int order = (int)OBTARIX.DataTable.Instance.GetData(codes[i], "order");
                int craftAble = (int)OBTARIX.DataTable.Instance.GetData(codes[i], "craft_able");
                redcodes.Add(new RuneConstant.RuneDesignItemGroupInfo(codes[i], order, craftAble));
            }
        }

        // Sorting happens before any item is read, so the returned items follow the packs' sorted
        // order.
        redcodes.Sort(new RuneConstant.RuneDesignSortUpComparer());

        List<ItemTableInfo> runeDesigns = new List<ItemTableInfo>();

        StringBuilder item = new StringBuilder();

        for (int designListIndex = 0; designListIndex < redcodes.Count; ++designListIndex)
        {
            // Each pack has up to ten item columns, item1_code to item10_code. A zero code is
            // skipped, and only packs whose craft_able equals CountUnitType.Active contribute
            // items.
            for (int itemCountIndex = 0, itemCount = 10; itemCountIndex < itemCount; ++itemCountIndex)
            {
                item.Append("item");
                item.Append(itemCountIndex + 1);
                item.Append("_code");
                int itemCode = (int)OBTARIX.DataTable.Instance.GetData(redcodes[designListIndex]._code, item.ToString());

                if (itemCode != 0)
                {
                    int craftAble = redcodes[designListIndex]._craftAble;
                    if (craftAble == (int)Constants.CountUnitType.Active)
                    {
                        runeDesigns.Add(new ItemTableInfo(itemCode));
                    }
                }

                // Resets the builder so the next column name is built from scratch.
                item.Length = 0;
            }
        }

        return runeDesigns;
    }

    /// <summary>
    /// Clears the hero's equipped runes and the socket grid together so neither keeps entries the
    /// other lacks; unequipped runes stay.
    /// </summary>
    public void ClearEquipRune()
    {
        _RuneList._EquipRuneDic.Clear();
        _RuneSockets._Sockets.Clear();
    }

    public void ClearUnEquipRune()
    {
        _RuneList._UnEquipRuneDic.Clear();
    }

    /// <summary>
    /// Removes the rune from both the rune list and the socket grid without the emptiness checks
    /// that UnEquip makes.
    /// </summary>
    public void RemoveEquipRune(int currentPage, EquipRune equipRune)
    {
        _RuneList.RemoveEquipRune(currentPage, equipRune);
        _RuneSockets.RemoveEquipRune(currentPage, equipRune);
    }

    public void RemoveOtherEquipRunes(int charSeq)
    {
        if (_otherPlayerRuneList.ContainsKey(charSeq))
        {
            _otherPlayerRuneList.Remove(charSeq);
        }
    }

    public void RemoveUnEquipRune(Rune rune)
    {
        _RuneList.RemoveUnEquipRune(rune);
    }

    /// <summary>
    /// Delegates to the hero's _RuneList.
    /// </summary>
    public bool IsBonus(int currentPage)
    {
        return _RuneList.IsBonus(currentPage);
    }

    public float GetBonusValueByIndex(int index)
    {
        return _RuneList.GetBonusValueByIndex(index);
    }

    /// <summary>
    /// Returns the length of piece 0 of the given shape.
    /// </summary>
    public int RuneIndexCount(int shapeType)
    {
        int[] runeIndex = GetRuneShapeIndexs(0, shapeType); //binary search 해서 룬 index리턴함 [0],[1] ~ 0~11까지.
        return runeIndex.Length;  // 위의 해당 index에서의 길이 (6칸: [000000], [002000] = [2]) = 2칸 가능함.
    }


	public ItemBase GetFindRuneDesign(int itemCode)
    {
        ItemBase resultItemInfo = null;

        // This returns the registered design item that matches the given item code.
        RuneConstant.RuneDesignType[] designTypes = new RuneConstant.RuneDesignType[_runeDesignTable.Keys.Count];
        _runeDesignTable.Keys.CopyTo(designTypes, 0);
        for (int i = 0; i < designTypes.Length; ++i)
        {
            // The keys were copied to an array first, so the dictionary is not enumerated
            // directly. The first non-null registered item with a matching item code is returned;
            // the result is null when none matches.
            if (_runeDesignTable.ContainsKey(designTypes[i]) && _runeDesignTable[designTypes[i]] != null && _runeDesignTable[designTypes[i]]._ItemCode == itemCode)
            {
                resultItemInfo = _runeDesignTable[designTypes[i]];
                break;
            }
        }

        return resultItemInfo;
    }

    /// <summary>
    /// Returns the live table itself, so callers see, and can change, its entries; removed designs
    /// remain as keys with null values.
    /// </summary>
    public Dictionary<RuneConstant.RuneDesignType, ItemBase> GetAllRuneDesign()
    {
        return _runeDesignTable;
    }

    public void AddRuneDesign(RuneConstant.RuneDesignType runeDesignType, int itemCode) // 각 디자인 타입별로 결정체를 등록하는부분.
    {
        // Looks up the hero's item with ItemManager and stores it for the type, replacing any
        // earlier registration.
        ItemBase itemInfo = ItemManager.Instance.FindItem(CharacterManager.Instance._HeroSeq, itemCode);

        if ( _runeDesignTable.ContainsKey( runeDesignType))
        {
            _runeDesignTable[runeDesignType] = itemInfo;
        }
        else
        {
            _runeDesignTable.Add(runeDesignType, itemInfo);
        }
    }

    public void RemoveRuneDesign(RuneConstant.RuneDesignType runeDesignType)
    {
        if (_runeDesignTable.ContainsKey(runeDesignType))
        {
            // Clears the registration by setting the value to null. The key stays, so
            // GetAllRuneDesign still lists the type.
            _runeDesignTable[runeDesignType] = null;
        }
    }

    public ItemBase ConfirmRegistDesign(RuneConstant.RuneDesignType needFindDesignType) //등록된 결정체가 있는지 검색(IsExistRegisterDesign)하는 기능.
    {
        if (_runeDesignTable.ContainsKey(needFindDesignType))
        {
            // Returns null both when the type was never registered and when it was removed.
            return _runeDesignTable[needFindDesignType] != null ? _runeDesignTable[needFindDesignType] : null;
        }

        return null;
    }

    /// <summary>
    /// Sums the stat values of all equipped pages for a character, keyed by buff code.
    /// GetEquipedRuneValue already merges runes with the same buff code within one page, and this
    /// method merges them across pages. With isBonus set and at least one bonus page, each total
    /// grows by its own value times bonusPercent, so a total of 10 with bonusPercent 0.2 becomes
    /// 12.
    /// </summary>
    public Dictionary<int, RuneConstant.RuneEquipValue> GetEquipedRuneStatus(int characterSeq, bool isBonus)
    {
        Dictionary<int, RuneConstant.RuneEquipValue> equipedValues = new Dictionary<int, RuneConstant.RuneEquipValue>();

        Dictionary<int, List<RuneConstant.RuneEquipValue>> equipOptionValues = GetEquipedRuneValue(characterSeq);
        if (equipOptionValues != null)
        {
            // Computed before the merge; GetResultBonusValue scans the pages again through its own
            // GetEquipedRuneValue call.
            float bonusPercent = GetResultBonusValue(characterSeq);

            List<RuneConstant.RuneEquipValue> tempAllEquipedValue = new List<RuneConstant.RuneEquipValue>();

            int[] pages = new int[equipOptionValues.Count];
            equipOptionValues.Keys.CopyTo(pages, 0);
            for (int j = 0; j < pages.Length; ++j)
            {
                List<RuneConstant.RuneEquipValue> temp = equipOptionValues[pages[j]];

                tempAllEquipedValue.AddRange(temp.ToArray());
            }

            for (int j = 0; j < tempAllEquipedValue.Count; ++j)
            {
                RuneConstant.RuneEquipValue option = tempAllEquipedValue[j];

                // The first option seen for a buff code is stored, and later options add their
                // value to it.
                if (equipedValues.ContainsKey(option._optionBuffCode))
                {
                    equipedValues[option._optionBuffCode]._value += option._value;
                }
                else
                {
                    equipedValues.Add(option._optionBuffCode, option);
                }
            }

            int[] statusKeys = new int[equipedValues.Count];
            equipedValues.Keys.CopyTo(statusKeys, 0);
            for (int i = 0; i < statusKeys.Length; ++i)
            {
                int statusTweak = statusKeys[i];
                if (equipedValues.ContainsKey(statusTweak) && isBonus)
                {
                    // When IsPageBonus is false, bonusPercent is already 0, so skipping the step
                    // leaves the same totals.
                    if (SingletonBase<RuneManager>.Instance.IsPageBonus(characterSeq))
                    {
                        float additionalValue = equipedValues[statusTweak]._value * bonusPercent;
                        equipedValues[statusTweak]._value += additionalValue;
                    }
                }
            }
        }

        return equipedValues;
    }

    /// <summary>
    /// Turns the summed, bonus-included values into a map by stat type. Each buff code is cast
    /// directly to ObjectStatusType, so buff codes share their numbering with that enum.
    /// </summary>
    public Dictionary<ObjectStatusType, float> GetRuneStatConversionValues(int characterSeq)
    {
        Dictionary<ObjectStatusType, float> sumStats = new Dictionary<ObjectStatusType, float>();

        Dictionary<int, RuneConstant.RuneEquipValue> sumValues = GetEquipedRuneStatus(characterSeq, true);

        if (sumValues != null)
        {
            int[] optionCodeList = new int[sumValues.Keys.Count];
            sumValues.Keys.CopyTo(optionCodeList, 0);
            for (int i = 0; i < optionCodeList.Length; ++i)
            {
                int optionCode = optionCodeList[i];

                if (sumValues.ContainsKey(optionCode))
                {
                    ObjectStatusType statType = (ObjectStatusType)optionCode;
                    float equipOptionValue = sumValues[optionCode]._value;

                    if (sumStats.ContainsKey(statType))
                    {
                        sumStats[statType] += equipOptionValue;
                    }
                    else
                    {
                        sumStats.Add(statType, equipOptionValue);
                    }
                }
            }    
        }

        return sumStats;       
    }

    public float GetResultBonusValue(int characterSeq)
    {
        float bonusPercent = 0.0f;

        // Counts the equipped pages that IsBonus reports as bonus pages and returns the bonus
        // value for that count, or 0 when no page qualifies. For example, two bonus pages give
        // GetBonusValueByIndex(2).
        Dictionary<int, List<RuneConstant.RuneEquipValue>> pageOptions = GetEquipedRuneValue(characterSeq);
        if (pageOptions != null)
        {
            int bonusCount = 0;

            int[] pages = new int[pageOptions.Count];
            pageOptions.Keys.CopyTo(pages, 0);
            for (int i = 0; i < pages.Length; ++i)
            {
                bool isBonusPage = IsBonus(pages[i]);
                if (isBonusPage)
                {
                    bonusCount++;
                }
            }

            if (bonusCount > 0)
            {
                bonusPercent = GetBonusValueByIndex(bonusCount);
            }
        }

        return bonusPercent;
    }

    /// <summary>
    /// True when at least one equipped page is a bonus page, using the same count as
    /// GetResultBonusValue.
    /// </summary>
    public bool IsPageBonus(int characterSeq)
    {
        bool isPageBonus = false;

        Dictionary<int, List<RuneConstant.RuneEquipValue>> pageOptions = GetEquipedRuneValue(characterSeq);
        if (pageOptions != null)
        {
            int bonusCount = 0;

            int[] pages = new int[pageOptions.Count];
            pageOptions.Keys.CopyTo(pages, 0);
            for (int i = 0; i < pages.Length; ++i)
            {
                bool isBonusPage = IsBonus(pages[i]);
                if (isBonusPage)
                {
                    bonusCount++;
                }
            }

            isPageBonus = bonusCount > 0;
        }

        return isPageBonus;
    }

    /// <summary>
    /// Builds one RuneEquipValue per buff code for each equipped page. Runes sharing a buff code
    /// add their option values into one entry, and each page list is then sorted with
    /// RuneValueSortComparer. Pages with a null rune list are left out, and an unknown character
    /// gives an empty dictionary, not null.
    /// </summary>
    private Dictionary<int, List<RuneConstant.RuneEquipValue>> GetEquipedRuneValue(int characterSeq)
    {
        Dictionary<int, List<RuneConstant.RuneEquipValue>> pageOptions = new Dictionary<int, List<RuneConstant.RuneEquipValue>>();

        RuneList runeList = GetRuneList(characterSeq);
        if (runeList != null)
        {
            Dictionary<int, List<EquipRune>> equipRuneDic = runeList._EquipRuneDic;
            if (equipRuneDic != null)
            {
                int[] pages = new int[equipRuneDic.Count];
                equipRuneDic.Keys.CopyTo(pages, 0);
                for (int i = 0; i < pages.Length; ++i)
                {
                    int page = pages[i];

                    if (equipRuneDic.ContainsKey(page))
                    {
                        List<EquipRune> equipRunes = equipRuneDic[page];
                        if (equipRunes != null)
                        {
                            // The page entry is created before the rune loop, so a page with an
                            // empty rune list still appears with an empty list and is still
                            // counted by the bonus methods.
                            if (!pageOptions.ContainsKey(page))
                            {
                                pageOptions.Add(page, new List<RuneConstant.RuneEquipValue>());
                            }

                            for (int j = 0; j < equipRunes.Count; ++j)
                            {
                                int buffCode = equipRunes[j].GetOptionBuffCode();
                                string ment = equipRunes[j].GetOptionMent();
                                int optionValueType = equipRunes[j].GetOptionValueType();
                                float optionValue = equipRunes[j].GetOptionValue();
                                //v3.5 추가사항. ment는 한글이 붙어있으므로, remain time을 위한 외국어 지원을 위해 하위 코드로 대체 및 튜닝시간 절약 효과

                                string mentNoValue = equipRunes[j].GetOptionMentNoValue();

                                // Adds to an existing entry with the same buff code. Only the
                                // first rune of each buff code creates an entry, and that entry
                                // carries that rune's texts and value type.
                                if (!EquipValueUpdate(pageOptions[page], buffCode, optionValue))
                                {
                                    pageOptions[page].Add(new RuneConstant.RuneEquipValue(mentNoValue, buffCode, ment, optionValueType, optionValue));
                                }
                            }

                            pageOptions[page].Sort(new RuneConstant.RuneValueSortComparer());  //추가한 이유 : UI 출력에서 이팩트가 덧 씌여져서.
                        }
                    }
                }    
            }
        }

        return pageOptions;
    }

    //Option 정보 중  (0x0000/1A0010x x/스탯수치 /0x0000x) 스탯수치의 값만 더해 준다.
    private bool EquipValueUpdate(List<RuneConstant.RuneEquipValue> equipValues, int optionBuffCode, float value)
    {
        // Adds value to the first entry with a matching buff code and returns true. It returns
        // false when the list is null or has no match, which tells the caller to append a new
        // entry.
        if (equipValues != null)
        {
            for (int i = 0; i < equipValues.Count; ++i)
            {
                if (equipValues[i]._optionBuffCode == optionBuffCode)
                {
                    equipValues[i]._value += value;
                    return true;
                }
            }
        }

        return false;
    }

    //룬 조합 이벤트 값 가져오기,  v3.2
    public float GetHotTimeEventValue()
    {
        // Starts at 1.0, so the multiplier is 1 when no matching event runs. Only the two rune
        // compose hot time codes count and the largest wins; an event value of 50 gives (50 + 100)
        // * 0.01 = 1.5.
        float finalHotValue = 1.0f;
        List<EventInfo> hotTimeEvents = SingletonGameObjectBase<EventManager>.Instance.GetUsingEventListByEventType(EventInfo.EventType.HotTime);
        if (hotTimeEvents != null)
        {
            for (int hotTimeIndex = 0; hotTimeIndex < hotTimeEvents.Count; ++hotTimeIndex)
            {
                switch (hotTimeEvents[hotTimeIndex]._EventCode)
                {
                    case (int)EventInfo.EventTypeCode.HotTimeUpFiftyRuneCompose:
                    case (int)EventInfo.EventTypeCode.HotTimeUpThirtyRuneCompose:
                        float hotValue = (((HotTimeEventInfo)hotTimeEvents[hotTimeIndex])._EventValue + 100) * 0.01f;
                        // Values below 1.0 never replace the starting value, so the result is at
                        // least 1.0.
                        if (hotValue > finalHotValue)
                        {
                            finalHotValue = hotValue;
                        }
                        break;
                }
            }
        }

        return finalHotValue;
    }

    public float GetDailyRuneComposeEventValue()
    {
        float finalHotValue = 1.0f;
        // Only this one event code is read; when it is absent the result stays 1.0.
        EventInfo dailyValue = SingletonGameObjectBase<EventManager>.Instance.GetEventTypeCode(EventInfo.EventTypeCode.DailyDownRuneComposeCost);
        if (dailyValue != null)
        {
            // The event value is a percent reduction: 30 gives 0.7. The result replaces 1.0 when
            // it is smaller, so the reduction is applied.
            float hotValue = ((100 - ((DailyEventInfo)dailyValue)._EventValue)) * 0.01f;
            if (hotValue < finalHotValue)
            {
                finalHotValue = hotValue;
            }
        }

        return finalHotValue;
    }

	//재화를 통해 얻은 룬 리스트 Rune 프라이빗 샵
    public List<Rune> GetRandomRune(int cashTableCode)
    {
        int runeItemCount = (int)(OBTARIX.DataTable.Instance.GetData(cashTableCode, "item_count"));
        // A zero item_count returns null before any random draw.
        if (runeItemCount == 0)
        {
            return null;
        }

        // Draws runeItemCount rank indices from this code's rank rates and the same number of
        // option indices.
        int[] rankIndex = GetRandomRankIndex(cashTableCode, runeItemCount);
        int[] optionIndex = GetRandomOptionIndex(runeItemCount);

        int[] shapeIndex = new int[runeItemCount];
        for (int i = 0; i < runeItemCount; ++i)
        {
            // Option index i maps to code 344110001 + i, the same consecutive rows that
            // GetRandomOptionIndex weighed.
            shapeIndex[i] = GetRandomShapeIndex(344110001 + optionIndex[i]);
        }

        List<Rune> runeList = new List<Rune>();
        for (int i = 0; i < runeItemCount; ++i)
        {
            Rune rune = null;
            runeList.Add(rune);
        }

        return runeList;
    }

    /// <summary>
    /// Reads five weights, rank1_rate to rank5_rate, from tableCode and draws count indices from 0
    /// to 4.
    /// </summary>
    private int[] GetRandomRankIndex(int tableCode, int count)
    {
        float[] rateArray = new float[5];
        _builder.Append("rank");
        // Remembers the prefix length, so each column name is rebuilt by cutting back to the
        // prefix and then appending the number and suffix: rank1_rate, rank2_rate and so on.
        int rankStringLength = _builder.Length;
        for (int i = 0; i < rateArray.Length; ++i)
        {
            _builder.Length = rankStringLength;
            _builder.Append(i + 1);
            _builder.Append("_rate");
            rateArray[i] = (float)OBTARIX.DataTable.Instance.GetData(tableCode, _builder.ToString());
        }
        // Empties the shared builder, because the next helper that uses it expects to start empty.
        _builder.Length = 0;
        return GetRandomResult(rateArray, count);
    }

    private int[] GetRandomOptionIndex(int count)
    {
        // The number of weights is the count of consecutive existing codes from 344110001 upward,
        // so rows after a gap are not weighed.
        int categoryCount = GetCategoryCountByTableCode(344110001);
        
        float[] rateArray = new float[categoryCount];
        for (int i = 0; i < rateArray.Length; ++i)
        {
            int optionCode = 344110001 + i;
            if (OBTARIX.DataTable.Instance.HasCode(optionCode))
            {
                rateArray[i] = (float)OBTARIX.DataTable.Instance.GetData(optionCode, "get_rate");
            }
            else
            {
                rateArray[i] = 0;
            }
        }

        return GetRandomResult(rateArray, count);
    }

    /// <summary>
    /// Counts the codes startCode, startCode + 1 and onward until the first missing one; the result
    /// is 0 when startCode itself is missing.
    /// </summary>
    private int GetCategoryCountByTableCode(int startCode)
    {
        int count = 0;
        
        for (; OBTARIX.DataTable.Instance.HasCode(startCode + count); ++count)
        {
        }

        return count; 
    }

    private int GetRandomShapeIndex(int optionCode)
    {
        // Reads eleven weights, shape1_rate to shape11_rate, from the given row and draws one
        // index from 0 to 10.
        float[] rateArray = new float[11];
        _builder.Append("shape");
        int rankStringLength = _builder.Length;
        for (int i = 0; i < rateArray.Length; ++i)
        {
            _builder.Length = rankStringLength;
            _builder.Append(i + 1);
            _builder.Append("_rate");
            rateArray[i] = (float)OBTARIX.DataTable.Instance.GetData(optionCode, _builder.ToString());
        }

        _builder.Length = 0;
        return GetRandomResult(rateArray, 1)[0];
    }

    //Result is min 0 ~ max(rateArray.Length) - 1 (e.g. 4)
    private int[] GetRandomResult(float[] rateArray, int count)
    {
        // Makes weighted draws: index j owns the range from the sum of the earlier weights to that
        // sum plus rateArray[j]. With weights 50, 30 and 20 the total is 100, and a draw of 65
        // misses 0 to 50 and lands in 50 to 80, giving index 1. A draw exactly on a border goes to
        // the lower index because the loop stops at the first match.
        float n0 = 0;
        float allWeight = 0;

        foreach (float weight in rateArray)
        {
            allWeight += weight;
        }

        int[] targets = new int[count];

        for (int i = 0; i < count; ++i)
        {
            // Unity's float Random.Range includes both ends, so v can equal allWeight; that value
            // lands in the range of the last index with a positive weight.
            float v = UnityEngine.Random.Range(n0, allWeight);
            float targetRange = n0;

            float beforeWeight = 0;

            for (int j = 0; j < rateArray.Length; ++j)
            {
                targetRange = beforeWeight;
                beforeWeight += rateArray[j];

                // When every weight is 0, both v and every range are 0, so the first index matches
                // and 0 is returned.
                if (targetRange <= v && v <= beforeWeight)
                {
                    targets[i] = j;
                    break;
                }
            }
        }

        return targets;
    }
}
