/*
 * Builds a field mission button container. Create makes it through UIContainerBase and calls
 * Setup, which shifts the button to the right of the filled party slots. A tap plays feedback and
 * opens UIFieldMissionPopup unless a container with that name already exists. SetMissionImage
 * switches the button's image by animation name.
 */
using Holoville.HOTween.Core;
using UnityEngine;

public class UIBtnFieldMission : UIContainerBase
{
    //===================================================================
    //      <<                  UIHierarchy                  >>      |
    // Root                                                           |
    // --_btn                                                         |
    // ----_imgMission                                                |
    //===================================================================
    protected UIButton _btn;                                    // UIHierarchy | Root->_btn
    protected PackedSprite _imgMission;                         // UIHierarchy | Root->_btn->_imgMission

    //========================================================
    //              <<Static>>
    //========================================================
    #region O Static Function
    public static string GetDefaultName()
    {
        string defaultName = "UIBtnFieldMission";
        return defaultName;
    }

    public static UIBtnFieldMission Create()
    {
        var potalBtnNode = UIContainerBase.Create<UIBtnFieldMission>(GetDefaultName(), (int)ePrefab.UIBtnFieldMission, false, null);
        potalBtnNode.Setup();
        return potalBtnNode;
    }
    #endregion

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    //========================================================
    //              <<UI Create>>
    //========================================================
    #region O UI Create Function
    protected override void SetChild()
    {
        _btn = AddInputDelegate<UIButton>(this.transform, "_btn", OnClickDungeonMission);
        _imgMission = FindChildComponent<PackedSprite>(_btn.transform, "_imgMission");
    }
    #endregion

    //========================================================
    //              <<UI Setup>>
    //========================================================
    #region O UI Setup Function
    public void Setup()
    {
        // 파티 슬롯 갯수 구해서 갯수에 맞게 위치 조정
        int playerButtonCount = 0;

        // Counts filled slots only up to the first empty one, so slots [a, b, null, d] give a
        // count of 2.
        for( int i = 0 ; i < UICtnPartyStateBar.slots.Length ; i ++ )
        {
            if( UICtnPartyStateBar.slots[i] == null )
            {
                break;
            }

            ++playerButtonCount;
        }

        // With no filled slot, the button keeps its prefab position.
        if( playerButtonCount > 0 )
        {
            Reposition(playerButtonCount);
        }
    }

    private void OnClickDungeonMission(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.button_basic);

            // 이미 UI가 생성되어 있다면 넘어감
            if ( !SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIFieldMissionPopup.GetDefaultName() ) )
            {
                UIFieldMissionPopup.Create();
            }
        }
    }

    public void SetMissionImage(int index)
    {
        // The index is used as the animation name, so index 2 plays "2".
        _imgMission.PlayAnim(index.ToString());
    }

    /// <summary>
    /// The argument is a slot count, not a position index. The button's x becomes 60 + count * 260,
    /// so 2 filled slots put it at x 580; y and z are kept.
    /// </summary>
    public void Reposition(int index)
    {
        Transform tempTransform = _btn.transform;
        Vector3 pos = new Vector3(60 + index * 260, tempTransform.localPosition.y, tempTransform.localPosition.z);
        tempTransform.localPosition = pos;
    }
    #endregion
}
