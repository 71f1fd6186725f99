/*
 * Floats a small button showing a building's icon and short name above that building, and tapping
 * it asks ObjectManager to quick-move to the building. Create builds a container named per
 * building sequence and calls Setup. Setup stores the sequence and offset, fills the icon and
 * name, positions the UI and opens it. LateUpdate then repositions it every frame from the
 * building's world position. OpenProccess pops it in with an elastic scale tween.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

/// <summary>
/// 빠른 건물 이동 UI
/// </summary>
public class UIQuickMoveBuilding : UIContainerBase
{    
    protected int				_buildingSeq;				// 빠른 이동할 건물 시퀀스

    protected Vector3			_offSet;					// anchor 포지션 위치를 만들기 위한 오프셋

    // UI관련
    protected SimpleSprite      _buildingIcon;              // 건물 아이콘
    protected UIButton          _quickButton;
    protected SpriteText        _txtBuildingName;           // 건물의 이름
    protected Transform         _middlecenterContainer;

    /// <summary>
    /// 디폴트 이름
    /// </summary>
    public static string GetDefaultName()
    {
        return "UIQuickMoveBuilding";
    }

    /// <summary>
    /// 컨테이너 이름(건물 시퀀스를 붙인다.)
    /// </summary>
    public static string GetContainerName(int buildingSeq)
    {
        // The sequence is appended so each building gets its own container. For example, sequence
        // 12 gives UIQuickMoveBuilding_12.
        return GetDefaultName()+"_"+buildingSeq;
    }

    /// <param name="buildingSeq">원하는 건물 시퀀스</param>
    /// <param name="offset">옵셋</param>
    public static UIQuickMoveBuilding Create(int buildingSeq, Vector3 offset)
    {
        UIQuickMoveBuilding ui = 
            UIContainerBase.Create<UIQuickMoveBuilding>(
            GetContainerName(buildingSeq), 					// 컨테이너 이름
            351163); // 컨테이너 리소스 경로

        ui.Setup(buildingSeq, offset);

        return ui;
    }

    protected override void SetActivatedInputBack() { _IsActivatedInputBack = false; }

    protected override void SetChild()
    {
        _middlecenterContainer	= transform.FindChild("_middlecenterContainer");

        _buildingIcon			= FindChildComponent<SimpleSprite>(_middlecenterContainer, "_buildingIcon");
        _txtBuildingName		= FindChildComponent<SpriteText>(_middlecenterContainer, "_txtBuildingName");

        _quickButton			= AddInputDelegate<UIButton>(_middlecenterContainer, "_quickButton", OnClickQuickMoveButton);
    }

    /// <summary>
    /// 원하는 건물 Seq셋팅한다.
    /// </summary>
    public void Setup(int buildingSeq, Vector3 offSet)
    {
        _buildingSeq = buildingSeq;
        _offSet = offSet;

        // If no building exists for the sequence, Setup returns before Open, leaving the icon,
        // name and position unset.
        BuildingBase building = SingletonGameObjectBase<ObjectManager>.Instance.GetBuilding(_buildingSeq);
        if (building == null)
            return;

        // The icon key is read from the data table row of the building's object code, and the
        // sprite is drawn at 90 by 90.
        int imageKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(building._ObjectCode, "icon_img_key");
        ChangeSimpleSprite(_buildingIcon, imageKey, 90, 90);        

        _txtBuildingName.Text = building._BuildingTableInfo.BuildingQuickName;

        UpdatePosition();

        Open();
    }

    protected override void OpenProccess()
    {
        // Starting at 70 percent scale, the container grows back to full size over half a second
        // with an elastic overshoot.
        _middlecenterContainer.localScale = new Vector3(1.0f, 1.0f, 1.0f) * 0.7f;

        Tweener tween = HOTween.To(
                _middlecenterContainer,
                0.5f,
                new TweenParms()
                  .Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f))
                  .Ease(EaseType.EaseOutElastic));

        _hotweenList.Add(tween);
    }

    /// <summary>
    /// UI를 건물 위치에 맞춰 이동시킨다.
    /// </summary>
    protected void LateUpdate()
    {
        // Running in LateUpdate places the UI after this frame's movement, so it stays over the
        // building while the building or view moves.
        UpdatePosition();
    }

    protected void UpdatePosition()
    {
        BuildingBase building = SingletonGameObjectBase<ObjectManager>.Instance.GetBuilding(_buildingSeq);
        if (building == null)
            return;

        // The offset is added in world space before conversion to the UI layer's coordinates, so
        // it shifts the anchor point relative to the building.
        Vector3 longTouchInterval = _offSet;
        Vector3 uiPosition = UIControlManager.PositionToUICoordinate(building.transform.position + longTouchInterval, _UIConainerInfo._UILayer);
        transform.position = uiPosition;
    }

    /// <summary>
    /// 빠른 이동 버튼
    /// </summary>
    protected void OnClickQuickMoveButton(ref POINTER_INFO ptr)
    {
        // Only tap events act; other pointer events on the button are ignored.
        if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.button_basic);

            SingletonGameObjectBase<ObjectManager>.Instance.QuikMoveBuilding(_buildingSeq);
        }
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }
}
