/*
 * Runs a set of toggle buttons as mutually exclusive tabs. Awake binds each non-null button to a
 * CmdSelectTab holding its index, and a tap calls OnChangeTab. ChangeTab disables the chosen
 * button's control, sets its visual state and shows its child objects, while it re-enables and
 * hides the rest. Start selects _curTab, which is 0 at first, using a synthetic PRESS pointer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITabButton : MonoBehaviour
{
	public class CmdSelectTab
	{
		public CmdSelectTab(UITabButton wnd, int idx)
		{
			_wnd = wnd;
			_idx = idx;
		}
		public void execute(ref POINTER_INFO ptr)
		{
			// Non-tap events are ignored before any other work is done.
			if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			if (_wnd == null)
				return;
			_wnd.OnChangeTab(ref ptr, _idx);
		}
		private UITabButton _wnd;
		private int _idx;
	}

    enum eBUTTONSTATE { ENABLE = 0, DISABLE }
    [SerializeField]
    private List<UIStateToggleBtn> _listTab = null;

    private CommandPattern           _cmdChangeTab = null;
    private EZInputDelegate			 _delChangeTab = null;

	private int _curTab;

	// Use this for initialization
	void Awake()
	{
		if( _listTab == null ) return;

		for (int i = 0; i < _listTab.Count; ++i)
		{
			if (_listTab[i] == null) continue;

			CmdSelectTab cmd = new CmdSelectTab(this, i);
			_listTab[i].AddInputDelegate(cmd.execute);
		}
	}
	void Start ()
    {
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = POINTER_INFO.INPUT_EVENT.PRESS;
		OnChangeTab(ref ptr, _curTab);
	}

    public int GetSelectTab()
    {
        return _curTab;
    }

    public void SetCmdChangeTab(CommandPattern cmd)
    {
        _cmdChangeTab = cmd;
    }

	public void SetCmdChangeTab(EZInputDelegate del)
	{
		_delChangeTab = del;
	}

	public void Clear()
	{
		_listTab.Clear();
	}

    public void OnChangeTab(ref POINTER_INFO ptr, int idx)
	{
        // The EZInputDelegate callback runs only after a valid index is selected; the
        // CommandPattern callback has already run inside ChangeTab by then.
        bool selected = ChangeTab(idx);
        if(selected && _delChangeTab != null)
        {
            _delChangeTab(ref ptr);
        }
    }

    public bool ChangeTab(int idx)
	{
		// An out-of-range index changes nothing and returns false, for example idx 3 when there
		// are three tabs.
		if( idx < 0 || idx >= _listTab.Count ) return false;
		_curTab = idx;

		int size = _listTab.Count;
		int ctSize = 0;
		bool isSelectd = false;
        for (int i = 0; i < size; ++i)
		{
            if (idx == i)
            {
                isSelectd = true;
            }
            else
            {
                isSelectd = false;
            }

            if (_listTab[i] == null) continue;
            // The selected tab gets control disabled and state 0 (ENABLE); every other tab gets
            // control enabled and state 1 (DISABLE).
            _listTab[i].controlIsEnabled = !isSelectd;
			(_listTab[i] as AutoSpriteBase).SetState(isSelectd == true ? (int)eBUTTONSTATE.ENABLE : (int)eBUTTONSTATE.DISABLE);
			ctSize = _listTab[i].transform.childCount;
			Transform t = null;
			for( int j = 0; j < ctSize; ++j)
			{
                t = _listTab[i].transform.GetChild(j);
				if( t == null ) continue;

				t.gameObject.SetActive(isSelectd);
			}
		}

		if( _cmdChangeTab != null ) _cmdChangeTab.execute();
		return true;
	}
}
