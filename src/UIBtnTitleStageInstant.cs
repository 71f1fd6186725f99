/*
 * Shows the hero's instant-stage tickets as a count, a fill bar and, while tickets are recharging,
 * a mm : ss countdown. Create loads resource 351261, takes its component and runs Setup, which
 * wires the children, routes taps on both buttons to OnClickCharge and ends with a Refresh.
 * Refresh copies the ticket's recharge state into _isCharging. Update then ticks the countdown
 * every frame until the ticket stops being rechargeable, and asks the ticket to update itself when
 * the remaining time goes negative. A tap uses a ticket.
 */
using OBTARIX;
using UnityEngine;

public class UIBtnTitleStageInstant : UIContainerRoot
{
    protected UIButton _btnProperty;
    protected UIProgressBar _barStageInstant;
    protected UIButton _btnCharge;
    protected SpriteText _txtInstant;
    protected PackedSprite _imgInstant;
    protected PackedSprite _imgTimeBg;
    protected SpriteText _txtTime;

    /// <summary>
    /// _strMinutes caches the "mm : " prefix and _minutes the minute it was built for. The computed
    /// minute is never negative, so -1 forces the first build.
    /// </summary>
    private string _strMinutes;
    private int _minutes = -1;
    private bool _isCharging = false;

    //PUBLIC FUNC===================================================================
    public static UIBtnTitleStageInstant Create(Transform target, Vector3 position, GameObject parentUIObj)
    {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(
            351261) as GameObject;
        UIBtnTitleStageInstant newObject = prefab.GetComponent<UIBtnTitleStageInstant>();
        newObject.Setup(target, position, parentUIObj);

        return newObject;
    }

    public void Setup(Transform target, Vector3 position, GameObject parentUIObj)
    {
        this.transform.parent = target;
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        transform.localPosition = position;

        // The whole button and the charge button both call OnClickCharge, so a tap anywhere on the
        // control uses a ticket.
        _btnProperty = AddInputDelegate<UIButton>(transform, "_btnProperty", OnClickCharge);
        _barStageInstant = FindChildComponent<UIProgressBar>(_btnProperty.transform, "_barStageInstant");
        _btnCharge = AddInputDelegate<UIButton>(_barStageInstant.transform, "_btnCharge", OnClickCharge);
        _txtInstant = FindChildComponent<SpriteText>(_barStageInstant.transform, "_txtInstant");
        _imgInstant = FindChildComponent<PackedSprite>(_barStageInstant.transform, "_imgInstant");
        _imgTimeBg = FindChildComponent<PackedSprite>(_barStageInstant.transform, "_imgTimeBg");
        _txtTime = FindChildComponent<SpriteText>(_imgTimeBg.transform, "_txtTime");

        // Ending Setup with Refresh sets the first display and _isCharging, so Update starts
        // counting without an outside Refresh.
        Refresh();
    }

    public override void Refresh()
    {
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
        {
            InstantStageTicket stageInstantTicket =
                    SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._InstantStageTicket;

            if (stageInstantTicket != null)
            {
                // Only an existing hero with a non-null ticket changes the display. Otherwise the
                // previous text, bar and flag stay.
                _isCharging = stageInstantTicket._Rechargeable;

                // The label shows _CalValue while the bar uses _Current, both over _Max. For
                // example, _Current 3 with _Max 5 fills the bar to 0.6.
                _txtInstant.Text = stageInstantTicket._CalValue.ToString() + " / " + stageInstantTicket._Max.ToString();
                _barStageInstant.Value = (float)stageInstantTicket._Current / (float)stageInstantTicket._Max;
                _imgTimeBg.gameObject.SetActive(stageInstantTicket._Rechargeable);
            }
        }
    }

    /// <summary>
    /// Disables or re-enables input on both buttons. The null checks let this run before Setup has
    /// found them.
    /// </summary>
    public void BlockState(bool isBlock)
    {
        if (_btnProperty != null)
            _btnProperty.controlIsEnabled = !isBlock;

        if (_btnCharge != null)
            _btnCharge.controlIsEnabled = !isBlock;
    }

    public void PlayAnim()
    {
        if (_imgInstant != null)
            _imgInstant.animation.Play();
    }

    protected void OnClickCharge(ref POINTER_INFO ptr)
    {
        // Only a tap acts: it detargets every other pointer target, plays click feedback and
        // sound, then asks the ticket to be used.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);

            InstantStageTicket stageInstantTicket =
                SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._InstantStageTicket;

            if (stageInstantTicket != null)
                stageInstantTicket.UseStageInstanctTick();
        }
    }

    public void Update()
    {
        // 충전 중에만 실행
        if (_isCharging)
        {
            InstantStageTicket stageInstantTicket =
                SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._InstantStageTicket;

            if (stageInstantTicket != null)
            {
                // 충전 가능하지 않다면, 충전 종료.
                if (stageInstantTicket._Rechargeable == false)
                {
                    // Clearing the flag and refreshing hides the timer background and stops
                    // further countdown work.
                    _isCharging = false;
                    Refresh();
                    return;
                }

                // 충전에 필요한 남은 시간을 얻어온다.
                float remainTime = stageInstantTicket._OnceRechargeRemainTime;

                // A negative remaining time means the current interval has passed. The ticket
                // updates its count, and the label is left unchanged for this frame.
                if (remainTime < 0f)
                {
                    stageInstantTicket.UpdateCurrentTicket();
                    return;
                }

                // Example: remainTime 125.7 gives minute 2, built once as "02 : ". The seconds are
                // (int)(125.7 % 60) = 5, formatted "05", so the label reads "02 : 05".
                int minute = (int)(remainTime / 60f);

                if (minute != _minutes)
                {
                    _minutes = minute;
                    _strMinutes = _minutes.ToString();
                    // Single-digit minutes get a leading zero; 100 minutes or more show all their
                    // digits.
                    _strMinutes = _strMinutes.Length < 2 ?
                        (0).ToString() + _strMinutes + " : " : _strMinutes + " : ";
                }

                string second = ((int)(remainTime % 60f)).ToString("00");

                _txtTime.Text = second.Length < 2 ? _strMinutes + (0).ToString() + second : _strMinutes + second;
            }
        }
    }
}
