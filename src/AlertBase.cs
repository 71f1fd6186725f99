/// <summary>
/// One kind of reminder that AlertManager shows as an alert button: the subclass works out from
/// the game state whether there is something new to tell (SetNewCondition/IsAlertableCondition),
/// what a tap on the alert opens (OnClickAlert) and what counts as seen once the content closes.
/// </summary>
public abstract class AlertBase
{
    private Constants.AlertType _alertType;

    public AlertBase(Constants.AlertType alertType)
    {
        _alertType = alertType;
    }

    public Constants.AlertType _AlertType
    {
        get
        {
            return _alertType;
        }
    }

    /// <summary>
    /// Reads the current state into the conditions; true when there is something to tell.
    /// </summary>
    public abstract bool SetNewCondition();

    /// <summary>
    /// True when the alert should show: there is something to tell that has not been seen.
    /// </summary>
    public abstract bool IsAlertableCondition();

    public abstract void OnClickAlert();

    public abstract void OnCloseContent();

    /// <summary>
    /// Sets what counts as already seen when the alerts start; most alerts have nothing to set.
    /// </summary>
    public virtual void OnInitialize()
    {
    }
}
