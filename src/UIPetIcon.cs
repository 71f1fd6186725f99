/*
 * Shows a pet portrait with its icon, rank frame, rank-phase badge, up to five grade stars, level
 * text, and piece, equip and lock marks. Awake resolves a chain of nested children, and each
 * SetData overload then fills code, level, rank and grade and runs the same setter sequence. The
 * PetInfo overload reads the equip flag from the info, while the sequence overload looks the pet
 * up in PetManager and takes the equip flag from the caller. There is no Clear step, so each
 * setter overwrites only its own indicator.
 */
using UnityEngine;
using Communication;
using System.Text;

public class UIPetIcon : UIContainerRoot
{
	private const int							prefabPath		= 568312;

	/// <summary>
	/// Used as both the width and the height of the pet icon sprite.
	/// </summary>
	private const int							PET_ICON_SIZE 	= 70;
	
	/// <summary>
	/// Matches the length of _imgPetGrade and bounds every star loop.
	/// </summary>
	private const int							MAX_GRADE 		= 5;

    //! 컴포넌트
    private Transform                           _imgPetIconBg;
    private PackedSprite                        _imgPetRankBg;
    private SimpleSprite                        _imgPetIcon;
    private PackedSprite                        _imgPetRankPhase;
    private PackedSprite                        _imgPetLevelBg;
    private SpriteText                          _txtPetLevel;
    private PackedSprite						_imgPetPieceMark;
	private PackedSprite						_imgPetEquipMark;
	private PackedSprite						_imgPetLock;
	private PackedSprite[]						_imgPetGrade = new PackedSprite[5];

    private int                                 _petSeq;
    private int                                 _petCode;
    private int                                 _petLv = 1;
    private int                                 _petRank;
    private int                                 _petGrade;

    public static string GetDefaultName()
    {
        return "UIPetIcon";
    }

    /// <summary>
    /// Loads the resource under the prefabPath key and returns null if it is not a GameObject.
    /// Otherwise it takes that object's UIPetIcon component and puts it under parent at pos, with z
    /// fixed at -10 and the same scale on all three axes.
    /// </summary>
    public static UIPetIcon Create(Transform parent, Vector2 pos, float scale = 1.0f)
    {
        GameObject prefab = ResourceManager.Instance.LoadResource(prefabPath, null, true) as GameObject;

        if (prefab == null)
        {
            return null;
        }

        UIPetIcon ui = prefab.GetComponent<UIPetIcon>();
        ui.transform.parent = parent;
        ui.transform.localPosition = new UnityEngine.Vector3(pos.x, pos.y, -10.0f);
        ui.transform.localScale = new UnityEngine.Vector3(scale, scale, scale);
        return ui;
    }

    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
		// Each lookup searches under the previous result, so this order is required. Star i is
		// found under star i-1, making the five stars a nested chain.
		_imgPetIconBg 		= FindChildComponent<Transform>(this.transform, "_imgPetIconBg");
        _imgPetRankBg       = FindChildComponent<PackedSprite>(_imgPetIconBg.transform, "_imgPetRankBg");
        _imgPetIcon         = FindChildComponent<SimpleSprite>(_imgPetRankBg.transform, "_imgPetIcon");
        _imgPetRankPhase    = FindChildComponent<PackedSprite>(_imgPetIcon.transform, "_imgPetRankPhase");
		for (int i = 0; i < MAX_GRADE; ++i)
		{
			if (i == 0)
				_imgPetGrade[i] = FindChildComponent<PackedSprite>(_imgPetIcon.transform, "_imgPetGrade");
			else
				_imgPetGrade[i] = FindChildComponent<PackedSprite>(_imgPetGrade[i-1].transform, "_imgPetGrade");
		}
        _imgPetLevelBg      = FindChildComponent<PackedSprite>(_imgPetIcon.transform, "_imgPetLevelBg");
		_txtPetLevel        = FindChildComponent<SpriteText>(_imgPetLevelBg.transform, "_txtPetLevel");
        _imgPetPieceMark    = FindChildComponent<PackedSprite>(_imgPetIcon.transform, "_imgPetPieceMark"); 
        _imgPetEquipMark    = FindChildComponent<PackedSprite>(_imgPetIcon.transform, "_imgPetEquipMark"); 
        _imgPetLock         = FindChildComponent<PackedSprite>(_imgPetIcon.transform, "_imgPetLock"); 
    }

    public void SetData(PetInfo petInfo, bool isLock, bool isPiece = false)
    {
        _petSeq     = petInfo._petSeq;
        _petCode    = petInfo._petCode;
        _petLv      = petInfo == null ? 0 : petInfo._petLevel;
        // Rank is the code's offset from the table's original_pet_code; for example, code 1003
        // with original 1000 gives rank 3.
        _petRank    = _petCode - (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "original_pet_code");

        // A pet that is not summoned shows the table's start_grade. A summoned pet shows its own
        // grade.
        if (petInfo == null || !petInfo.IsPetSummon)
            _petGrade = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "start_grade");
        else
            _petGrade = petInfo._petGrade;

        //! 이미지 세팅
        SetPetImg();
        SetPetRank();
        SetPetRankPhase();
        SetPetGrade();
        SetPetLevel();
        SetPetEquipMark(petInfo._bEquip);
        SetPetLock(isLock);
        SetPetPieceMark(isPiece);
    }

    public void SetData(int petSeq, int petCode, bool isEquip, bool isLock, bool isPiece = false)
    {
        // When no pet has this sequence, the level becomes 0 and the grade falls back to
        // start_grade.
        PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.GetPet(petSeq);

        _petSeq     = petSeq;
        _petCode    = petCode;
        _petLv      = petInfo == null ? 0 : petInfo._petLevel;
		_petRank	= petCode - (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(petCode, "original_pet_code");

		if (petInfo == null || !petInfo.IsPetSummon)
            _petGrade = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "start_grade");
        else
            _petGrade = petInfo._petGrade;

        //! 이미지 세팅
        SetPetImg();
        SetPetRank();
        SetPetRankPhase();
        SetPetGrade();
        SetPetLevel();
        SetPetEquipMark(isEquip);
        SetPetLock(isLock);
        SetPetPieceMark(isPiece);
    }

    public void SetPetImg()
    {
		// The icon path key comes from the table's "icon" column and is drawn at 70 by 70.
		int pathKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "icon");
		ChangeSimpleSprite(_imgPetIcon, pathKey, PET_ICON_SIZE, PET_ICON_SIZE);
    }

    public void SetPetRank()
    {
        // The rank number is used directly as the frame index.
        _imgPetRankBg.SetFrame(_petRank);
    }

    public void SetPetRankPhase()
    {
        int spriteFrame = -1;
		float xSize 	= 0f;
		float ySize 	= 0f;

        // Maps the rank to a phase badge frame and size; for example, Purple_3 gives frame 5 at 46
        // by 17. Ranks not listed hide the badge.
        switch ((enumPetRank)_petRank)
        {
            case enumPetRank.Green_1:
                spriteFrame = 0;
				xSize 		= 16f;
				ySize 		= 17f;
                break;
            case enumPetRank.Blue_1:
                spriteFrame = 1;
				xSize 		= 16f;
				ySize 		= 17f;
                break;
            case enumPetRank.Blue_2:
                spriteFrame = 2;
				xSize 		= 30f;
				ySize 		= 18f;
                break;
            case enumPetRank.Purple_1:
                spriteFrame = 3;
				xSize 		= 16f;
				ySize 		= 17f;
                break;
            case enumPetRank.Purple_2:
                spriteFrame = 4;
				xSize 		= 30f;
				ySize 		= 18f;
                break;
            case enumPetRank.Purple_3:
                spriteFrame = 5;
				xSize 		= 46f;
				ySize 		= 17f;
                break;
            default:
                spriteFrame = -1;
				xSize = 0f;
				ySize = 0f;
                break;
        }
        _imgPetRankPhase.gameObject.SetActive(spriteFrame > -1);
		_imgPetRankPhase.SetFrame(spriteFrame);
        _imgPetRankPhase.SetSize(xSize, ySize);

    }

    public void SetPetGrade()
    {
        // Example: grade 3 turns stars 0 to 2 on and stars 3 and 4 off.
        for (int i = 0; i < MAX_GRADE; ++i)
        {
            if (i < _petGrade)
                _imgPetGrade[i].gameObject.SetActive(true);
            else
                _imgPetGrade[i].gameObject.SetActive(false);
        }
    }

    public void SetPetLevel()
    {
        // The text is written only while the level text object is itself active; otherwise it
        // keeps its old text. Level 7 becomes "Lv.7".
        if (_txtPetLevel.gameObject.activeSelf == true)
        {
            StringBuilder sb = new StringBuilder();
            _txtPetLevel.Text = string.Concat("Lv.", _petLv);
            sb.Length = 0;
        }
        
    }

	public void SetPetPieceMark(bool isPiece = false)
	{
        _imgPetPieceMark.gameObject.SetActive(isPiece);
    }

	public void SetPetEquipMark(bool isEquip = false)
	{
        _imgPetEquipMark.gameObject.SetActive(isEquip);
    }

	public void SetPetLock(bool isLock = false)
	{
        // The lock mark and the level background are always set opposite to each other.
        _imgPetLock.gameObject.SetActive(isLock);
		_imgPetLevelBg.gameObject.SetActive(!isLock);
    }

    public void SetPieceHide()
    {
        // Hides the lock, the level background and every grade star, and empties the level text.
        // The icon and the piece mark are left as they are.
        _imgPetLock.gameObject.SetActive(false);
        _imgPetLevelBg.gameObject.SetActive(false);

        _txtPetLevel.Text = string.Empty;

        for (int i = 0; i < MAX_GRADE; ++i)
        {
            _imgPetGrade[i].gameObject.SetActive(false);
        }
    }
}
