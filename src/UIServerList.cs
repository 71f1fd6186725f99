/*
 * Server-selection screen with two panels: a current-server view with start and show-list buttons,
 * and a full list. The full list has a paged index on the left and server entries on the right.
 * Create swaps the default font material's shader, then builds the container, and Setup fills the
 * current server and one index item per ten servers. A slot item calls the static SelectSlot to
 * reach the live instance. SetSelectSlot then rebuilds the right panel: page index -1 shows the
 * recent and recommended servers, and any other index shows that page's ten servers. The chosen
 * page is kept, so reopening the list restores it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIServerList : UIContainerBase
{
	protected BTButton _btCurentBg;
	protected BTButton _btnTotalServersBg;
	
	protected UIButton _btnClose;
	
	protected BTButton _btDefaultBg;

	protected BTButton _btServersBg;

	protected BTButton _imgNameBg;
	protected SpriteText _txtCurName;

	protected UIButton _btnShowList;
	protected UIButton _btnStartGame;
	protected PackedSprite _imgCurState;
	
	protected BTButton _btnleftbg;
	
	protected BTButton _btnrightbg;
	
	protected UIRadioBtn _btnDefaultServerList;
	protected PackedSprite _imgDefaultSelect;
	
	protected UIScrollList _scrollList;
	
	private UIServerListSlotBase _selectedSlotBase;
	/// <summary>
	/// Index of the page shown on the right; -1 means the recent/recommended view, and it starts
	/// there.
	/// </summary>
	private int _selectSlotIndex = -1;
	
	
	protected System.Action _startcallback;
	
	public GameObject _serverInfoPrefab;

	
	static public string GetDefaultName()
	{
		return "UIServerList";
	}

	static public UIServerList Create(System.Action startcallback)
	{
		// Changes the shader of the shared default font material before the container is built, so
		// text made with that material afterwards uses it.
		UIManager.instance.defaultFontMaterial.shader = Shader.Find("BRARANO/UI/ChinaFontServerList");
		UIServerList temp = Create<UIServerList>(GetDefaultName(), 980000, false);
		temp.Setup(startcallback);
		return temp;	
	}
	
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		base.SetChild();
		
		_btCurentBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnCurServer");
		_btnTotalServersBg = UIContainerRoot.FindChildComponent<BTButton>( transform , "_btnTotalServers" );
		_btnClose = UIContainerRoot.FindChildComponent<UIButton>( _btnTotalServersBg.transform , "_btnClose" );
		_btnClose.SetInputDelegate(OnClickCloseBtn);
		
		_btnleftbg = UIContainerRoot.FindChildComponent<BTButton>( _btnTotalServersBg.transform , "_btnleftbg" );
		_btnrightbg = UIContainerRoot.FindChildComponent<BTButton>( _btnTotalServersBg.transform , "_btnrightbg" );

		_btDefaultBg = UIContainerRoot.FindChildComponent<BTButton>(_btnrightbg.transform, "_btDefaultBg");
		_btServersBg = UIContainerRoot.FindChildComponent<BTButton>(_btnrightbg.transform, "_btServersBg");

		_btnShowList = UIContainerRoot.FindChildComponent<UIButton>( _btCurentBg.transform , "_btnShowList" );
		_btnShowList.SetInputDelegate(OnClickShowList);

		_btnStartGame = UIContainerRoot.FindChildComponent<UIButton>( _btCurentBg.transform , "_btnStartGame" );
		_btnStartGame.SetInputDelegate(OnClickStartGame);
		_imgNameBg = UIContainerRoot.FindChildComponent<BTButton>( _btCurentBg.transform , "_imgNameBg" );
		
		_txtCurName = UIContainerRoot.FindChildComponent<SpriteText>(_imgNameBg.transform, "_txtName");
		_imgCurState = UIContainerRoot.FindChildComponent<PackedSprite>( _btCurentBg.transform , "_imgServerState" );
		_imgCurState.PlayAnim(0);

		_scrollList = UIContainerRoot.FindChildComponent<UIScrollList> (_btnleftbg.transform, "_scrollList");
		
		_btnDefaultServerList = UIContainerRoot.FindChildComponent<UIRadioBtn> (_btnleftbg.transform, "_btnDefaultServerList");
		_btnDefaultServerList.SetInputDelegate(OnClickDefautlServerList);
		// The default-list radio button is put in group 10 and given state 1; the page slots and
		// radio-group behaviour live elsewhere.
		_btnDefaultServerList.SetGroup(10);
		_btnDefaultServerList.SetState(1);
		
		_imgDefaultSelect = UIContainerRoot.FindChildComponent<PackedSprite> (_btnDefaultServerList.transform, "_imgSelected");
		_imgDefaultSelect.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Starts on the current-server panel with the full list hidden; the list is filled now so
	/// SetSelectSlot can find items later.
	/// </summary>
	private void Setup(System.Action action)
	{
		_startcallback = action;
		SetCurrentServer();
		SetServerList();
		_btCurentBg.gameObject.SetActive(true);
		_btnTotalServersBg.gameObject.SetActive(false);
		
		Open();
	}
	
	private void SetTransform()
	{
	}

	private void SetAchorPos( Transform target , UIConstants.Anchor anchor )
	{
	}


	/// <summary>
	/// Swaps to the full list and re-applies the last page, so the first open shows the default
	/// view (-1).
	/// </summary>
	private void OnClickShowList(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
	   	{
			_btCurentBg.gameObject.SetActive(false);
			_btnTotalServersBg.gameObject.SetActive(true);
			SetSelectSlot(_selectSlotIndex);
		}	
	}
	
	/// <summary>
	/// Runs the caller's start action before closing; a null callback just closes.
	/// </summary>
	private void OnClickStartGame(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (_startcallback != null)
				_startcallback();

			Close();

		}
	}

	/// <summary>
	/// Returns to the current-server panel and re-reads the current server, since a choice made in
	/// the list may have changed it.
	/// </summary>
	private void OnClickCloseBtn( ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			_btCurentBg.gameObject.SetActive(true);
			_btnTotalServersBg.gameObject.SetActive(false);
			SetCurrentServer();
		}
	}
	
	private void OnClickDefautlServerList( ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SetSelectSlot(-1);
		}
	}
	
	private void ShowDefautlServerList()
	{
		_imgDefaultSelect.gameObject.SetActive(true);
		_btDefaultBg.gameObject.SetActive(true);
		_btServersBg.gameObject.SetActive(false);
		
		//최근 접속 서버
		UIServerInfo[] serverInfos = _btDefaultBg.transform.GetComponentsInChildren<UIServerInfo>(true);
		// Entries from the previous showing are deactivated and destroyed at once, so nothing
		// doubles up with the ones created below.
		for (int i = 0; i < serverInfos.Length; ++i) {
			serverInfos[i].gameObject.SetActive(false);
			
			DestroyImmediate(serverInfos[i].gameObject);
		}
		
		// The last-login entry sits at a fixed spot above the recommended grid.
		ServerInfo lastServer = SingletonBase<ServerListManager>.Instance.LastLoginInfo;		
		UIServerInfo.Create(_btDefaultBg.transform, new Vector3(-148f, 108f, -1), lastServer);
		
		
		//권장 서버
		
		List<ServerInfo> serverlist = SingletonBase<ServerListManager>.Instance._serverInfoRecommendList;
		int col = 0;
		int row = 0;
		
		// Recommended servers fill two columns 298 apart and rows 80 apart from y = 209-233 = -24.
		// For example, i=3 gives row 1, column 1, at (150, -104).
		for(int i = 0; i < serverlist.Count; ++i)
		{
			row = i / 2;
			col = i % 2;
			
			UIServerInfo.Create(_btDefaultBg.transform, new Vector3(-148f + col * (298) , 209f - 233 - row * (80) , -1), serverlist[i]);
		}
	}

	public void SetCurrentServer() 
	{
		// With no selected server the name and state icon keep their previous values.
		ServerInfo currentServer = SingletonBase<ServerListManager>.Instance.CurSelectInfo;
		if (currentServer == null)
			return;
		
		_txtCurName.Text = currentServer.display_name;
		
		_imgCurState.PlayAnim((int)currentServer.server_state);
	}
	
	public void SetServerList()
	{
		int count = SingletonBase<ServerListManager>.Instance._serverInfoList.Count;
		
		// One index item per ten servers, rounded up: 25 servers give 24/10+1 = 3. With zero
		// servers, -1/10 is 0 in C#, so one item is still made.
		int totalLoop = (count - 1) / 10 + 1;
		
		for(int i = 0; i < totalLoop; ++i)
		{
			UIServerListSlotRoot tempUIServerListSlotRoot = UIServerListSlotRoot.Create(_scrollList);
			
			UIServerListSlotBase tempUIServerListSlotBase = tempUIServerListSlotRoot._itemSlot;
			
			// If the new root has no slot, a second root is created once; the page index is then
			// written into that slot.
			if(tempUIServerListSlotBase == null)
			{ 
				tempUIServerListSlotRoot = UIServerListSlotRoot.Create(_scrollList);
				tempUIServerListSlotBase = tempUIServerListSlotRoot._itemSlot;
			}
			
			tempUIServerListSlotBase.InsertItem(i);
		}
	
		_scrollList.SetSelectedItem(0);
	}

	/// <summary>
	/// Static entry point for code without a reference to the screen; it does nothing unless the
	/// screen is open.
	/// </summary>
	public static void SelectSlot(int index)
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			UIServerList temp = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIServerList;
			if (temp != null)
			{
				temp.SetSelectSlot(index);
			}
		}
	}
	
	/// <summary>
	/// Clears the old highlight first so at most one page item is highlighted at a time.
	/// </summary>
	public void SetSelectSlot(int index)
	{
		if (_selectedSlotBase != null)
		{
			_selectedSlotBase.SetSelect(false);
			_selectedSlotBase = null;
		}
		
		// Any index from 0 up selects a page of the full server list; a negative index falls
		// through to the default view.
		if(index > -1) 
		{	
			UIServerListSlotBase temp = 
				_scrollList.GetItem(index).gameObject.GetComponent<UIServerListSlotRoot>()._itemSlot;
		
			if (temp != null)
			{
				_selectedSlotBase = temp;
				_selectedSlotBase.SetSelect(true);
			}

			_imgDefaultSelect.gameObject.SetActive(false);
			_btDefaultBg.gameObject.SetActive(false);
			_btServersBg.gameObject.SetActive(true);
			
			UIServerInfo[] serverInfos = _btServersBg.transform.GetComponentsInChildren<UIServerInfo>(true);
			for (int i = 0; i < serverInfos.Length; ++i) {
				serverInfos[i].gameObject.SetActive(false);
				
				DestroyImmediate(serverInfos[i].gameObject);
			}
		
			List<ServerInfo> serverlist = SingletonBase<ServerListManager>.Instance._serverInfoList;
			int col = 0;
			int row = 0;
		
			int maxCount = 0;
			// Caps the page's end at the list size: with 25 servers, page 2 covers 20 to 24.
			if((index + 1) * 10 > serverlist.Count){
				maxCount = serverlist.Count;	
			}
			else{
				maxCount = (index + 1) * 10;
			}
		
			for(int i = index * 10; i < maxCount; ++i)
			{
				// Positions are relative to the page start, in the same two-column grid as the
				// default view but starting from y = 159, so entry 23 of page 2 (offset 3) lands
				// at (150, 79).
				row = (i - (index * 10)) / 2;
				col = (i - (index * 10)) % 2;
			
				UIServerInfo.Create(_btServersBg.transform, new Vector3(-148f + col * (298) , 209f - 50f - row * (80) , -1), serverlist[i]);
			}		
		}
		else {
			ShowDefautlServerList();
		}
		
		// Stored after the view is built; OnClickShowList re-applies it next time.
		_selectSlotIndex = index;
		
	}

	/// <summary>
	/// Public form of the close button: back to the current-server panel with the name refreshed.
	/// </summary>
	public void CloseTotalServer()
	{
		_btCurentBg.gameObject.SetActive(true);
		_btnTotalServersBg.gameObject.SetActive(false);
		SetCurrentServer();	
	}
}
