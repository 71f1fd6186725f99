/*
 * Shows the hero's stamina as "current / max" with a fill bar and, while below max, a mm : ss
 * countdown to the next recharge. Create loads resource 351037, takes its component and runs
 * Setup, which only wires children and tap handlers, so a separate Refresh fills the display.
 * Refresh recomputes max stamina, clamps the current count to a table limit and turns on
 * _isCharging when below max. Update then counts down each frame until the count reaches max, and
 * refreshes once. A tap opens the consumable item shop.
 */
using OBTARIX;
using System.Text; 
using UnityEngine;

public class UIBtnTitleStamina : UIContainerRoot
{
    protected UIButton _btnProperty;
    protected UIProgressBar _barStamina;
    protected UIButton _btnCharge;
    protected SpriteText _txtStamina;
    protected PackedSprite _imgStamina;
    protected PackedSprite _imgTimeBg;
    protected SpriteText _txtTime;

    private string _strMinutes;
    private int _minutes = -1;

    /// <summary>
    /// Public so other code can read or set the charging state, but hidden from the Inspector.
    /// </summary>
    [HideInInspector]
    public bool _isCharging = false;

    //PUBLIC FUNC===================================================================
    public static UIBtnTitleStamina Create(Transform target, Vector3 position, GameObject parentUIObj)
    {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(
            351037) as GameObject;
        UIBtnTitleStamina newObject = prefab.GetComponent<UIBtnTitleStamina>();
        newObject.Setup(target, position, parentUIObj);

        return newObject;
    }

    public void Setup(Transform target, Vector3 position, GameObject parentUIObj)
    {
        this.transform.parent = target;
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        transform.localPosition = position;

        _btnProperty = AddInputDelegate<UIButton>(transform, "_btnProperty", OnClickCharge);
        _barStamina = FindChildComponent<UIProgressBar>(_btnProperty.transform, "_barStamina");
        _btnCharge = AddInputDelegate<UIButton>(_barStamina.transform, "_btnCharge", OnClickCharge);
        _txtStamina = FindChildComponent<SpriteText>(_barStamina.transform, "_txtStamina");
        _imgStamina = FindChildComponent<PackedSprite>(_barStamina.transform, "_imgStamina");
        _imgTimeBg = FindChildComponent<PackedSprite>(_barStamina.transform, "_imgTimeBg");
        _txtTime = FindChildComponent<SpriteText>(_imgTimeBg.transform, "_txtTime");
    }

	public override void Refresh()
	{
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
        {
            // RefreshMaxStamina runs before _Stamina is read, so _FillTicketCount below reflects
            // the current maximum.
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.RefreshMaxStamina();
            StaminaInfo stamina = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina;

            int stCurr = stamina._TicketCount;
            // The upper bound comes from DataTable entry 800401010. A count above it is cut down
            // both on screen and in the stored stamina through SetCurStamina; for example, 250
            // with a bound of 200 becomes 200.
            float sThreshold = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(800401010, "value");

            if (stCurr > (int)sThreshold)
            {
                stCurr = (int)sThreshold;
                stamina.SetCurStamina((int)sThreshold);
            }

            int stMax = stamina._FillTicketCount;

            StringBuilder sb = new StringBuilder();
            sb.Append(stCurr.ToString("N0"));
            sb.Append(" / ");
            sb.Append(stMax.ToString("N0"));

            _txtStamina.Text = sb.ToString();
            sb.Length = 0;
            // Convert.ToSingle makes this a float division, so 30 of 60 sets the bar to 0.5.
            _barStamina.Value = System.Convert.ToSingle(stCurr) / System.Convert.ToSingle(stMax);

            // Below max shows the timer and starts Update's countdown. At or above max only the
            // timer is hidden, and clearing _isCharging is left to Update.
            if (stCurr < stMax)
            {
                _imgTimeBg.gameObject.SetActive(true);
                _isCharging = true;
            }
            else
            {
                _imgTimeBg.gameObject.SetActive(false);
            }
        }
	}

    public void BlockState(bool isBlock)
    {
        if (_btnProperty != null)
            _btnProperty.controlIsEnabled = !isBlock;

        if (_btnCharge != null)
            _btnCharge.controlIsEnabled = !isBlock;
    }

    public void PlayAnim()
    {
        if (_imgStamina != null)
            _imgStamina.animation.Play();
    }

    protected void OnClickCharge(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);

            // Tapping either button tries to open the consumable item shop content through
            // ContentsExcuteManager.
            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ConsumableItemShop);
        }
    }

    public void Update()
	{
		// 충전 중에만 실행
        if (_isCharging)
		{
            StaminaInfo stamina = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina;

            if (stamina != null)
            {
                // Once the count reaches the fill count, charging stops and Refresh rewrites the
                // text and hides the timer.
                if (stamina._TicketCount >= stamina._FillTicketCount)
                {
                    _isCharging = false;
                    Refresh();
                    return;
                }

                // 충전에 필요한 시간을 얻어온다.
                int needRechargeTime = stamina._RechargeTime - (int)stamina._PastTime;

                // Example: 185 seconds left gives minute 3, cached as "03 : ". The seconds give
                // "5", which gets a leading zero, so the label reads "03 : 05".
                int minute = needRechargeTime / 60;

                if (minute != _minutes)
                {
                    _minutes = minute;
                    _strMinutes = _minutes.ToString();
                    _strMinutes = _strMinutes.Length < 2 ? 
                        (0).ToString() + _strMinutes + " : " : _strMinutes + " : ";
                }

                string second = (needRechargeTime % 60).ToString();

                _txtTime.Text = second.Length < 2 ? _strMinutes + (0).ToString() + second : _strMinutes + second;
            }
		}
	}
}
