using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The village's reminder button: of the alerts (AlertBase subclasses) it shows the first that has
/// something new to tell, and runs that alert's action when tapped. An alert hidden by its screen
/// stays away until the next refresh; closing the screen marks what it showed as seen.
/// </summary>
public class AlertManager : SingletonGameObjectBase<AlertManager>
{
    private List<AlertBase> _alerts = new List<AlertBase>();

    private HashSet<Constants.AlertType> _hiddenAlerts = new HashSet<Constants.AlertType>();

    private UIBtnAlert _btnAlert = null;

    /// <summary>
    /// Makes the alerts and takes what they see now as already seen.
    /// </summary>
    public void Initialize()
    {
        _alerts.Clear();
        _hiddenAlerts.Clear();
        _alerts.Add(new AlertSkillEvolution());
        _alerts.Add(new AlertAsyncPVP());
        _alerts.Add(new AlertRuneComposite());
        _alerts.Add(new AlertRuneSlotUnlock());
        _alerts.Add(new AlertRunePageUnlock());

        for (int i = 0; i < _alerts.Count; i++)
        {
            _alerts[i].OnInitialize();
        }
    }

    private AlertBase Find(Constants.AlertType alertType)
    {
        for (int i = 0; i < _alerts.Count; i++)
        {
            if (_alerts[i]._AlertType == alertType)
            {
                return _alerts[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Reads the state of the alert of the type; true when it has something to tell (false when
    /// there is no such alert).
    /// </summary>
    public bool SetNewCondition(Constants.AlertType alertType)
    {
        AlertBase alert = Find(alertType);
        return alert != null && alert.SetNewCondition();
    }

    public bool IsAbleShow(Constants.AlertType alertType)
    {
        AlertBase alert = Find(alertType);
        return alert != null && !_hiddenAlerts.Contains(alertType) && alert.IsAlertableCondition();
    }

    /// <summary>
    /// Shows the button of the first alert that may show, or hides it when none may.
    /// </summary>
    public void RefreshAll()
    {
        _hiddenAlerts.Clear();
        ShowFirstAlert();
    }

    private void ShowFirstAlert()
    {
        for (int i = 0; i < _alerts.Count; i++)
        {
            if (IsAbleShow(_alerts[i]._AlertType))
            {
                Show(_alerts[i]._AlertType);
                return;
            }
        }
        Hide();
    }

    private void Show(Constants.AlertType alertType)
    {
        string name = UICtnAlert.GetDefaultName();
        UICtnAlert container = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(name) as UICtnAlert;
        if (container == null)
        {
            container = UICtnAlert.Create();
            _btnAlert = null;
        }
        if (container == null)
        {
            return;
        }

        if (_btnAlert == null)
        {
            _btnAlert = container.GetComponentInChildren<UIBtnAlert>();
            if (_btnAlert == null)
            {
                return;
            }
            _btnAlert.Init(container);
        }
        container.gameObject.SetActive(true);
        _btnAlert.Setup(alertType);
    }

    /// <summary>
    /// Hides the button (the village is left or covered).
    /// </summary>
    public void Hide()
    {
        UIContainerBase container = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICtnAlert.GetDefaultName());
        if (container != null)
        {
            if (_btnAlert != null)
            {
                _btnAlert.Clear();
            }
            container.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Keeps the alert of the type off the button until the next refresh.
    /// </summary>
    public void HideAlert(Constants.AlertType alertType)
    {
        _hiddenAlerts.Add(alertType);
        ShowFirstAlert();
    }

    /// <summary>
    /// The screen of the alert closed: what it showed counts as seen.
    /// </summary>
    public void OnCloseContent(Constants.AlertType alertType)
    {
        AlertBase alert = Find(alertType);
        if (alert != null)
        {
            alert.OnCloseContent();
        }
    }

    /// <summary>
    /// The alert's button was tapped: its screen opens and the alert leaves the button.
    /// </summary>
    public void Action(Constants.AlertType alertType)
    {
        AlertBase alert = Find(alertType);
        if (alert == null)
        {
            return;
        }
        alert.OnClickAlert();
        HideAlert(alertType);
    }
}
