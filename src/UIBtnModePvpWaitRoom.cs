/*
 * Shows a state label next to one side in the PvP waiting room. Create loads a resource and hands
 * its component to Setup, which parents it at the given local position. For the player side, the
 * background keeps its normal scale and the text is anchored left at x=-100. For the other side,
 * the background is mirrored through a negative x scale and the text is anchored right at x=100.
 * The text is written last, after the anchor is set.
 */
using UnityEngine;

/*
 * pvp 대기실에 나오는 UI
 */

public class UIBtnModePvpWaitRoom : UIContainerRoot
{
    protected PackedSprite _imgBg;
    protected SpriteText _txtState;     // 대전 유무, 선택 취소 카운트 여부

    public static string GetDefaultName()
    {
        return "UIBtnModePvpWaitRoom";
    }

    public static UIBtnModePvpWaitRoom Create(Transform target, Vector3 position, string state, bool isPlayer)
    {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(349998, null, true) as GameObject;
        UIBtnModePvpWaitRoom waitRoomBtn = prefab.GetComponent<UIBtnModePvpWaitRoom>();

        waitRoomBtn.Setup(target, position, state, isPlayer);

        return waitRoomBtn;
    }

    protected void Awake()
    {
        SetChild();
    }

    protected void SetChild()
    {
        _imgBg = FindChildComponent<PackedSprite>(transform, "_imgBg");
        _txtState = FindChildComponent<SpriteText>(transform, "_txtState");
    }

    public void Setup(Transform target, Vector3 position, string state, bool isPlayer)
    {
        transform.parent = target;
        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        transform.localPosition = position;

        if (isPlayer)
        {
            _imgBg.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            _txtState.transform.localPosition = new Vector3(-100.0f, 0.0f, -20.0f);
            _txtState.SetAnchor(SpriteText.Anchor_Pos.Middle_Left);
        }
        else
        {
            _imgBg.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
            _txtState.transform.localPosition = new Vector3(100.0f, 0.0f, -20.0f);
            _txtState.SetAnchor(SpriteText.Anchor_Pos.Middle_Right);
        }

        _txtState.Text = state;
    }
}
