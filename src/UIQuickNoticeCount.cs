using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

/// <summary>
/// 빠른 건물 이동 갯수(진행 하는 갯수) UI
/// </summary>
public class UIQuickNoticeCount : UIContainerBase
{
	protected PackedSprite		_imgBg;			// 백그라운드
	protected SpriteText		_txtNumber;		// 숫자

	private int					_buildingSeq;	// 건물 시퀀스
	private Vector3				_offSet;		// 옵셋

    /// <summary>
    /// Unlike the quick-jump button, the container name carries no building sequence, so only one
    /// badge can exist under this name.
    /// </summary>
    public UIQuickNoticeCount()
	{ }

    /// <summary>
    /// 디폴트 이름
    /// </summary>
	public static string GetDefaultName()
	{
        return "UIQuickNoticeCount";
	}

	/// <param name="buildingSeq">건물 시퀀스</param>
	/// <param name="offset">오프셋</param>
	/// <param name="count">건물 진행 갯수</param>
	public static UIQuickNoticeCount Create(int buildingSeq, Vector3 offset, int count)
	{
        UIQuickNoticeCount ui = UIContainerBase.Create<UIQuickNoticeCount>(
            GetDefaultName(), 					// 컨테이너 이름
            351165); // 컨테이너 리소스 경로

		ui.Setup(buildingSeq, offset, count);

		return ui;
	}

	protected override void SetActivatedInputBack() { _IsActivatedInputBack = false; }

	/// <summary>
	///  건물 시퀀스, 오프셋, 진행중인 갯수 설정
	/// </summary>
	public void Setup(int buildingSeq, Vector3 offset, int count)
	{
		_buildingSeq = buildingSeq;
		_offSet = offset;

		// The count is set once; to show a new number, Setup must be called again.
		_txtNumber.Text = count.ToString();

		UpdatePosition();
    }

	/// <summary>
    /// UI를 건물 위치에 맞춰 이동시킨다.
	/// </summary>
	protected void LateUpdate()
	{
		UpdatePosition();
    }

    protected override void SetChild()
	{
        _imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgBg");
        _txtNumber = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform, "_txtNumber");
    }

	protected void UpdatePosition()
	{
        BuildingBase building = SingletonGameObjectBase<ObjectManager>.Instance.GetBuilding(_buildingSeq);
		if (building == null)
			return;

        Vector3 longTouchInterval = _offSet;
		Vector3 uiPosition = UIControlManager.PositionToUICoordinate(building.transform.position + longTouchInterval, _UIConainerInfo._UILayer);
		transform.position = uiPosition;
    }
}
