/*
 * Shows a rune as up to three tile sprites inside one named UI container, placing the tiles from
 * the rune's socket index list and centering the group. Create builds the container and calls
 * Setup, which reuses the rank, option and outline sprites that SetChild found once per tile.
 * GetUIRune finds an existing instance by the same name pattern: default name, separator, then
 * rune sequence. Setup first scales and animates every tile, then places each tile from the one
 * before it through GetRuneSocketDirection and SetRuneSocketPosition, hides unused tiles and opens
 * the container. The outline methods show, hide or recolor the outlines and drive two selection
 * particles per tile, which are created on first show and kept in the tile's struct.
 */
using UnityEngine;

using System.Collections.Generic;

public class UIRune : UIContainerBase
{
    #region Variables
    /// <summary>
    /// Number of tile slots. SetChild expects children _imgRank0 to _imgRank2 under _runeContainer,
    /// and Setup needs a socket list no longer than this.
    /// </summary>
    private const int _MaxRune = 3;

    protected Transform _runeContainer;                     // 룬 컨테이너

    /// <summary>
    /// Holds each tile's references. Because these are structs in an array, fields are written
    /// through _hierarchyRunes[i] directly; changing a local copy would leave the array unchanged.
    /// The particle fields stay null until first shown.
    /// </summary>
    private struct HierarchyRune
    {
        public PackedSprite _imgRank;
        public SimpleSprite _imgOption;
        public PackedSprite _imgOutLine;

        public UIParticleController _particleSelect1;
        public UIParticleController _particleSelect2;
    }
    private HierarchyRune[] _hierarchyRunes;                // 보유한 Rune의 Rune Hierarchy

    public enum OutLineAnimKey
    {
        Blue = 0,
        Red,
    }
    #endregion
    public static int _CreateUIRuneConut = 0;

    private Rune _rune;

    #region Function
    #region Static
    public static string GetDefaultName()
    {
        return "UIRune";
    }

    public static UIRune Create(Rune rune, Vector2 scale)
    {
        // The name is the default name plus the sequence with no separator, and no existing
        // container is checked here, unlike the overload below.
        UIRune uiRune = UIContainerBase.Create<UIRune>(GetDefaultName() + rune._Sequence, 351170, false);
        uiRune.Setup(rune, scale);
        return uiRune;
    }

    public static UIRune Create(Rune rune, Vector2 scale, string separator)
    {
        string strName = GetDefaultName() + separator + rune._Sequence;

        // A container already holding this name is destroyed first, so the new one takes the name
        // that GetUIRune looks up.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(strName) == true)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(strName);
        }

        UIRune uiRune = UIContainerBase.Create<UIRune>(strName, 351170, false);
        uiRune.Setup(rune, scale);
        return uiRune;
    }

    protected override void SetActivatedInputBack()
    {
        this._IsActivatedInputBack = false;
    }

    /// <summary>
    /// Rebuilds the name used by the separator overload of Create. Returns the container only if it
    /// exists and is a UIRune, otherwise null.
    /// </summary>
    public static UIRune GetUIRune(Rune rune, string separator)
    {
        if (rune == null)
        {
            return null;
        }

        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        stringBuilder.Append(GetDefaultName());
        stringBuilder.Append(separator);
        stringBuilder.Append(rune._Sequence);

        string strUIName = stringBuilder.ToString();
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(strUIName) == true)
        {
            return SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(strUIName) as UIRune;
        }
        return null;
    }
    #endregion

    protected override void CloseProccess()
    {
        base.CloseProccess();
        // After the base close, the container is removed by name rather than kept for reuse.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    protected override void SetChild()
    {
        base.SetChild();

        _runeContainer = this.transform.FindChild("_runeContainer");

        _hierarchyRunes = new HierarchyRune[_MaxRune];

        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        stringBuilder.Append("_imgRank");
        // Length of the prefix. Each pass cuts the builder back to it and appends the index,
        // giving _imgRank0, _imgRank1 and _imgRank2.
        int iIndexLength = stringBuilder.Length;

        for (byte i = 0; i < _hierarchyRunes.Length; i++)
        {
            stringBuilder.Length = iIndexLength;
            stringBuilder.Append(i);

            _hierarchyRunes[i]._imgRank = UIContainerRoot.FindChildComponent<PackedSprite>(_runeContainer, stringBuilder.ToString());
            // The option and outline sprites are looked up under each rank image, so they move and
            // scale with it.
            _hierarchyRunes[i]._imgOption = UIContainerRoot.FindChildComponent<SimpleSprite>(_hierarchyRunes[i]._imgRank.transform, "_imgOption");
            _hierarchyRunes[i]._imgOutLine = UIContainerRoot.FindChildComponent<PackedSprite>(_hierarchyRunes[i]._imgRank.transform, "_imgOutLine");
        }
    }

    public void Setup(Rune rune, Vector2 scale)
    {
        // A null rune skips all layout but still opens the container, showing whatever the tiles
        // last held.
        _rune = rune;
        if (_rune != null)
        {
            for (byte i = 0; i < _hierarchyRunes.Length; i++)
            {
                // Rank is treated as 1-based, so rank 1 plays animation 0.
                _hierarchyRunes[i]._imgRank.PlayAnim(_rune.GetRankIndex() - 1);
                ChangeSimpleSprite(_hierarchyRunes[i]._imgOption, rune.GetOptionImageKey(), 64, 64);
                // Scale is set before layout because SetRuneSocketPosition reads each tile's width
                // and height times its localScale.
                _hierarchyRunes[i]._imgRank.transform.localScale = new Vector3(scale.x, scale.y, 1);
                // Tiles hidden by an earlier Setup are shown again, matching tile 0's option and outline.
                _hierarchyRunes[i]._imgRank.gameObject.SetActive(true);
                _hierarchyRunes[i]._imgOption.gameObject.SetActive(_hierarchyRunes[0]._imgOption.gameObject.activeSelf);
                _hierarchyRunes[i]._imgOutLine.gameObject.SetActive(_hierarchyRunes[0]._imgOutLine.gameObject.activeSelf);
            }

            // The list must have between one and _MaxRune entries. Tiles are indexed by list
            // position, and the average below divides by the count.
            List<int> socketIndexList = _rune.GetSocketIndexList(0);
            // 룬의 원점위치 값
            Vector3 startOrgPosition = _hierarchyRunes[0]._imgRank.transform.localPosition;
            // startOrgPosition adds up every placed tile position, starting with tile 0. For
            // example, tiles at x 0, 63 and 126 sum to 189 and average to 63.
            for (int i = 1; i < socketIndexList.Count; i++)
            {
                RuneConstant.RuneDirection runeDirection = GetRuneSocketDirection(socketIndexList[i - 1], socketIndexList[i]);
                startOrgPosition += SetRuneSocketPosition(_hierarchyRunes[i - 1]._imgRank, _hierarchyRunes[i]._imgRank, runeDirection);
            }

            // Tiles past the socket count are hidden, along with any particles already created for
            // them.
            for (int i = socketIndexList.Count; i < _hierarchyRunes.Length; i++)
            {
                _hierarchyRunes[i]._imgOption.gameObject.SetActive(false);
                _hierarchyRunes[i]._imgOutLine.gameObject.SetActive(false);
                _hierarchyRunes[i]._imgRank.gameObject.SetActive(false);

                if (_hierarchyRunes[i]._particleSelect1 != null)
                {
                    _hierarchyRunes[i]._particleSelect1.gameObject.SetActive(false);
                }
                if (_hierarchyRunes[i]._particleSelect2 != null)
                {
                    _hierarchyRunes[i]._particleSelect2.gameObject.SetActive(false);
                }
            }

            Vector3 avgPos = startOrgPosition / (float)socketIndexList.Count;

            // The container is reset to zero in x and y, then moved back by the average tile
            // position, so the group's centroid lands at the origin.
            _runeContainer.transform.localPosition = new Vector3(0.0f, 0.0f, _runeContainer.transform.localPosition.z);
            _runeContainer.transform.localPosition -= avgPos;
        }

        Open();
    }

    public Rune GetRune()
    {
        return _rune;
    }

    public void SetActiveOutLine(bool visible)
    {
        for (byte i = 0; i < _hierarchyRunes.Length; i++)
        {
            _hierarchyRunes[i]._imgOutLine.gameObject.SetActive(visible);

            // Hiding the outlines also hides both particles. Showing them does not bring the
            // particles back; SetAnimOutLine does that.
            if (visible == false)
            {
                DisplayRuneEffect(i, 0, false);
                DisplayRuneEffect(i, 1, false);
            }
        }
    }

    public void SetActiveOption(bool isActive)
    {
        for (byte i = 0; i < _hierarchyRunes.Length; i++)
        {
            _hierarchyRunes[i]._imgOption.gameObject.SetActive(isActive);
        }
    }

	public void SetAnimOutLine(OutLineAnimKey animKey)
	{
		for (byte i = 0; i < _hierarchyRunes.Length; i++)
		{
			// The enum value is the animation index. Blue shows particle 0 and Red shows particle
			// 1, each hiding the other.
			_hierarchyRunes[i]._imgOutLine.PlayAnim((int)animKey);

			if (animKey == OutLineAnimKey.Blue)
			{
				DisplayRuneEffect(i, 0, true);
				DisplayRuneEffect(i, 1, false);
			}
			else
			{
				DisplayRuneEffect(i, 0, false);
				DisplayRuneEffect(i, 1, true);
			}
		}
	}

    /// <summary>
    /// Groups indices into columns of three by truncated division, and within a column the
    /// difference is cast to the enum. Across columns, going from an even index to the next index
    /// gives LeftLeftBottom; otherwise entering an even column lowers the difference by one. For
    /// example, 2→3 goes from column 0 to 1 with 2 even, giving LeftLeftBottom, and 5→6 enters
    /// column 2, so 1 becomes 0.
    /// </summary>
    RuneConstant.RuneDirection GetRuneSocketDirection(int prevShapeNumber, int currShapeNumber)
    {
        int nShapeSub = currShapeNumber - prevShapeNumber;

        int nPrevColumn = (int)(prevShapeNumber / 3.0f);
        int nCurrColumn = (int)(currShapeNumber / 3.0f);

        RuneConstant.RuneDirection runeDirection = (RuneConstant.RuneDirection)nShapeSub;

        if (nPrevColumn != nCurrColumn)
        {
            // 홀수 열에서 넘어감
            if (prevShapeNumber % 2 == 0 && prevShapeNumber == currShapeNumber - 1)
            {
                runeDirection = RuneConstant.RuneDirection.LeftLeftBottom;
            }
            // 짝수 열로 새로 넘어감
            else if (nCurrColumn % 2 == 0)
            {
                runeDirection = (RuneConstant.RuneDirection)((int)runeDirection - 1);
            }
        }

        return runeDirection;
    }

    /// <summary>
    /// Places curr from prev's scaled size and returns curr's new local position. For a 64 by 64
    /// tile at scale 1, Right moves x by 63, so the tiles overlap by one unit. LeftBottom and
    /// RightBottom move x by ∓32 and y down by 48, and LeftLeftBottom moves x by −96 and y down by
    /// 48. Any other direction leaves curr on top of prev.
    /// </summary>
    private Vector3 SetRuneSocketPosition(PackedSprite prev, PackedSprite curr, RuneConstant.RuneDirection direction)
    {
        float fWidth = prev.width * prev.transform.localScale.x;
        float fHeight = prev.height * prev.transform.localScale.y;
        Vector3 setPosition = prev.transform.localPosition;

        // RuneDirection.Right는, 즉 오른쪽은 앞쪽 룬 이미지 오른쪽 끝의 다음 발자국부터 시작
        switch (direction)
        {
            case RuneConstant.RuneDirection.Right:
                {
                    setPosition.x += fWidth - 1.0f;
                }
                break;
            case RuneConstant.RuneDirection.LeftBottom:
                {
                    setPosition.x -= fWidth * 0.5f;
                    setPosition.y -= fHeight * 0.75f;
                }
                break;
            case RuneConstant.RuneDirection.RightBottom:
                {
                    setPosition.x += fWidth * 0.5f;
                    setPosition.y -= fHeight * 0.75f;
                }
                break;
            case RuneConstant.RuneDirection.LeftLeftBottom:
                {
                    setPosition.x -= fWidth * 1.5f;
                    setPosition.y -= fHeight * 0.75f;
                }
                break;
        }

        curr.transform.localPosition = setPosition;
        return setPosition;
    }

    /// <summary>
    /// Instead of Setup's centroid, moves the container so the shape-center tile sits at the
    /// origin, and sets the container's z to 0. It reads _rune and the tile positions, so Setup
    /// must have run with a non-null rune.
    /// </summary>
    public void SetRuneShapeCenterPosition()
    {
        int nIndex = _rune.GetShapeCenterIndex();
        Vector3 setPosition = _hierarchyRunes[nIndex]._imgRank.transform.localPosition;
        setPosition.z = 0;
        _runeContainer.transform.localPosition = -setPosition;
    }
    #endregion
    #region UIRuneEffect
    /// <summary>
    /// selectEffect 0 drives _particleSelect1 and 1 drives _particleSelect2; other values do
    /// nothing. Showing creates the particle on first use, then activates and restarts it. Hiding
    /// only turns off a particle that exists and never creates one.
    /// </summary>
    protected void DisplayRuneEffect(int runeIndex, int selectEffect, bool isShow)
    {
        switch (selectEffect)
        {
            case 0:
                {
                    if (isShow)
                    {
                        if (_hierarchyRunes[runeIndex]._particleSelect1 == null)
                        {
                            CreateRuneEffect(runeIndex, selectEffect);
                        }

                        _hierarchyRunes[runeIndex]._particleSelect1.gameObject.SetActive(true);
                        _hierarchyRunes[runeIndex]._particleSelect1.Play();
                    }
                    else
                    {
                        if (_hierarchyRunes[runeIndex]._particleSelect1 != null)
                        {
                            _hierarchyRunes[runeIndex]._particleSelect1.gameObject.SetActive(false);
                        }
                    }
                }
                break;
            case 1:
                {
                    if (isShow)
                    {
                        if (_hierarchyRunes[runeIndex]._particleSelect2 == null)
                        {
                            CreateRuneEffect(runeIndex, selectEffect);
                        }

                        _hierarchyRunes[runeIndex]._particleSelect2.gameObject.SetActive(true);
                        _hierarchyRunes[runeIndex]._particleSelect2.Play();
                    }
                    else
                    {
                        if (_hierarchyRunes[runeIndex]._particleSelect2 != null)
                        {
                            _hierarchyRunes[runeIndex]._particleSelect2.gameObject.SetActive(false);
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Parents the particle to the tile's rank image at z −30 and registers it in
    /// _UnloadPathKeyParticle under the key it was created with, with identity scale and rotation.
    /// An existing particle is left as it is, so repeated calls create no duplicates.
    /// </summary>
    protected void CreateRuneEffect(int runeIndex, int selectIndex)
    {
        switch (selectIndex)
        {
            case 0:
                {
                    if (_hierarchyRunes[runeIndex]._particleSelect1 == null)
                    {
                        _hierarchyRunes[runeIndex]._particleSelect1 = UIContainerRoot.CreateChild<UIParticleController>(_hierarchyRunes[runeIndex]._imgRank.transform, 567735, "UIRuneEffectSelect1", new Vector3(0.0f, 0.0f, -30.0f));
                        _UnloadPathKeyParticle.Add(_hierarchyRunes[runeIndex]._particleSelect1, 567735);
                        _hierarchyRunes[runeIndex]._particleSelect1.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        _hierarchyRunes[runeIndex]._particleSelect1.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                    }
                }
                break;

            case 1:
                {
                    if (_hierarchyRunes[runeIndex]._particleSelect2 == null)
                    {
                        _hierarchyRunes[runeIndex]._particleSelect2 = UIContainerRoot.CreateChild<UIParticleController>(_hierarchyRunes[runeIndex]._imgRank.transform, 567736, "UIRuneEffectSelect1", new Vector3(0.0f, 0.0f, -30.0f));
                        _UnloadPathKeyParticle.Add(_hierarchyRunes[runeIndex]._particleSelect2, 567736);
                        _hierarchyRunes[runeIndex]._particleSelect2.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        _hierarchyRunes[runeIndex]._particleSelect2.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                    }
                }
                break;
        }
    }
    #endregion
}
