using UnityEngine;
using System.Collections.Generic;

using Constants;

/// <summary>
/// Mail reward: title, text and the items it carries.
/// </summary>
public class PostRewardInfo
{
	public string _PostTitle;
	public string _PostComent;

	public List< PostRewardItemInfo > _PostRewardItemInfo = new List< PostRewardItemInfo >();
}

/// <summary>
/// One reward entry; ProtectedInt wraps each number stored here.
/// </summary>
public class PostRewardItemInfo
{
	public ProtectedInt		_RewardType			= new ProtectedInt();	// 골드, 경험치, 아이템
	public ProtectedInt 	_ItemCode			= new ProtectedInt();		// 아이템일 때
	public ProtectedInt		_Amount				= new ProtectedInt();
	public bool				_IsAccumulate		= false;
}
