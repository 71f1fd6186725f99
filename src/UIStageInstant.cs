/*
 * Shows the instant-clear ticket panel for one stage: a lock cover, or a progress bar and counter
 * with a use button. Setup stores the stage code, locks the panel unless all of the stage's
 * missions are cleared, and calls Refresh. Refresh reads the hero's ticket data and the stage
 * clear record to fill the bar. Tapping the button spends a ticket through the hero's
 * InstantStageTicket for the stored stage.
 */
using UnityEngine;
public class UIStageInstant : UIContainerRoot
{
    #region Fields
    PackedSprite _imgLock;
    UIText _txtLock;
    PackedSprite _imgBg;
    
    UIProgressBar _progress;    
    UIText _txtInstantValue;
    UIButton _btnInstant;

    int _stageCode;
    #endregion

    #region Properties

    #endregion

    #region Methods
    /// <summary>
    /// Returns null if the resource fails to load. Otherwise it parents the widget, sets its local
    /// position with z fixed at -10, and applies a uniform scale.
    /// </summary>
    public static UIStageInstant Create(Transform parent, Vector2 pos, float scale = 1.0f)
    {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(568311, null, true) as GameObject;
        if (prefab == null)
        {
            return null;
        }

        UIStageInstant ui = prefab.GetComponent<UIStageInstant>();
        ui.transform.parent = parent;
        ui.transform.localPosition = new Vector3(pos.x, pos.y, -10f);
        ui.transform.localScale = new Vector3(scale, scale, scale);

        return ui;
    }

    void Awake()
    {
        SetChild();
    }

    void SetChild()
    {
        _imgLock = FindChildComponent<PackedSprite>(transform, "_imgLock");
        _txtLock = FindChildComponent<UIText>(_imgLock.transform, "_txtLock");
        _imgBg = FindChildComponent<PackedSprite>(transform, "_imgBg");

        // The progress bar is found two levels below _imgBg, and its value text is found below the
        // bar.
        Transform pBarRoot = _imgBg.transform.FindChild("_imgProgressBg");
        _progress = UIContainerRoot.FindChildComponent<UIProgressBar>(pBarRoot, "_progress");
        _txtInstantValue = UIContainerRoot.FindChildComponent<UIText>(_progress.transform, "_txtInstantValue");
        _btnInstant = AddInputDelegate<UIButton>(_imgBg.transform, "_btnInstant", OnClickInstant);
    }
	
    /// <summary>
    /// Returns without changes if there is no hero or ticket data. A stage with no clear record
    /// shows the ticket maximum as its count, so the bar is full.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
        if (hero == null) return;
        InstantStageTicket ticketInfo = hero._Info._InstantStageTicket;
        if (ticketInfo == null) return;

        StageInfo info = SingletonGameObjectBase<StageManager>.Instance.GetStageClearInfo(_stageCode);

        int ticketCount = ticketInfo._StageTicketMax;
        int maxTicketCount = ticketInfo._StageTicketMax;

        // Clamps the divisor to 1 so the division below cannot divide by zero; the error log marks
        // the bad data.
        if (maxTicketCount <= 0)
        {
            maxTicketCount = 1;
            Debug.LogError("Ticket Max Count Zero");
        }
        
        if (info != null)
        {
            ticketCount = info.SkipTicketCount;
        }

        // Example: SkipTicketCount 2 with a maximum of 5 gives a bar value of 0.4 and the text "2
        // / 5".
        _progress.Value = (float)ticketCount / (float)maxTicketCount;
        _txtInstantValue.Text = ticketCount + " / " + maxTicketCount; 
    }

    /// <summary>
    /// Call this before relying on Refresh or Use, because both read _stageCode.
    /// </summary>
    public void Setup(int stageCode)
    {
        _stageCode = stageCode;

        bool isLock = true;

        bool isClearAll = SingletonGameObjectBase<StageMissionManager>.Instance.IsAllClearMission(_stageCode);
        if (isClearAll)
        {
            isLock = false;
        }
  
        SetLock(isLock);
        Refresh();
    }

    /// <summary>
    /// The lock cover and the content are always toggled opposite to each other, so exactly one of
    /// them is active.
    /// </summary>
    public void SetLock(bool isLock)
    {
        _imgLock.gameObject.SetActive(isLock);
        _imgBg.gameObject.SetActive(!isLock);
    }

    /// <summary>
    /// Uses activeInHierarchy, so the result is also false while the whole panel or one of its
    /// parents is inactive.
    /// </summary>
    public bool IsLock()
    {
        return _imgLock.gameObject.activeInHierarchy;
    }

    public void Use()
    {
        Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
        InstantStageTicket ticket = hero._Info._InstantStageTicket;
        // Passes this transform along with the stage code to the ticket's Use.
        ticket.Use(_stageCode, transform);
    }

    #region Input
    /// <summary>
    /// Acts only on a tap: it clears other input targets, plays the button sound, then calls Use.
    /// </summary>
    void OnClickInstant(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
		    SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
            Use();
        }
    }
    #endregion 
    #endregion
}
