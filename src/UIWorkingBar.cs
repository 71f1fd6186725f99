/*
 * Shows a progress bar that follows a game object on screen and fills from 0 to 1 over a set
 * number of seconds, then closes itself. Create names each container after the target's unique
 * code, so each target gets its own bar, and calls Setup, which sets the state and opens it. Each
 * LateUpdate adds frame time, refreshes the fill and screen position while the target exists, and
 * hides the bar while IsShowBackStepUI reports true.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIWorkingBar : UIContainerBase
{
    private PackedSprite _imgBarBg;
    private UIProgressBar _barWork;
    private float _barMaxGuage;
    private float _currGuage;
    private ObjectBase _targetObj;
    private Vector3 _offSet;

    public static string GetDefaultName()
    {
        return "UIWorkingBar";
    }

    public static UIWorkingBar Create(ObjectBase targetObj, Vector3 offSet,float time)
    {
        string name = UIWorkingBar.GetDefaultName() + targetObj._UniqueCode;
        UIWorkingBar container = UIWorkingBar.Create<UIWorkingBar>(name, 351263, false);
        container.Setup(targetObj,offSet, time);
        return container;
    }

    protected override void OpenProccess()
    {
        // Opening starts at 95% scale and springs to full size over 0.5 s with an elastic ease;
        // the tween is tracked in _hotweenList.
        _imgBarBg.transform.localScale = Vector3.one * 0.95f;

        TweenParms parms = new TweenParms().Prop("localScale",Vector3.one).Ease(EaseType.EaseOutElastic);
        Tweener scaleEffect = HOTween.To(_imgBarBg.transform, 0.5f, parms);
        _hotweenList.Add(scaleEffect);
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        base.SetChild();
        _imgBarBg = UIContainerRoot.FindChildComponent<PackedSprite>(this.transform,"_imgBarBg");
        if (_imgBarBg != null)
        {
            _barWork = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgBarBg.transform,"_barWork");
        }
    }

    public void Setup(ObjectBase targetObj, Vector3 offSet, float time)
    {
        if (targetObj == null)
        {
            return;
        }

        _targetObj = targetObj;
        _offSet = offSet;

        _barMaxGuage = time;
        _currGuage = 0;

        RefreshBar();
        UpdatePosition();
        Open();
    }

    private void LateUpdate()
    {
        // Time builds up from zero toward the total time given to Setup; reaching it closes the
        // bar.
        _currGuage += Time.deltaTime;
        if (_currGuage >= _barMaxGuage)
        {
            Close();
        }
        else
        {
            if (false == IsDestoryTargetObject())
            {
                RefreshBar();
                UpdatePosition();
            }
        }

        UpdateVisible();
    }

    private void RefreshBar()
    {
        if (_barWork == null)
        {
            return;
        }
        // Fill is elapsed over total time, e.g. 0.5 s of 2 s gives 0.25.
        _barWork.Value = _currGuage / _barMaxGuage;
    }

    private void UpdateVisible()
    {
        bool isCameraFocused = SingletonGameObjectBase<UIControlManager>.Instance.IsShowBackStepUI();
        // SetActive is only called when the current state differs from the wanted one, not every
        // frame.
        if (isCameraFocused == _imgBarBg.gameObject.activeInHierarchy)
        {
            _imgBarBg.gameObject.SetActive(!isCameraFocused);
        }
    }

    protected void UpdatePosition()
    {
        if (_targetObj == null)
        {
            return;
        }

        Vector3 offSet = _offSet;
        // The offset is raised by the target's height, then the world point is converted into this
        // container's UI layer.
        offSet.y += _targetObj._Height;
        Vector3 uiPosition=  UIControlManager.PositionToUICoordinate(_targetObj.transform.position + offSet, _UIConainerInfo._UILayer);
        transform.position = uiPosition;

    }

    protected bool IsDestoryTargetObject()
    {
        // A missing target closes the bar and stops position updates.
        if (_targetObj == null)
        {
            Close();
            return true;
        }

        return false;


    }
}
