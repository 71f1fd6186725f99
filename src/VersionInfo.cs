/*
 * Collects what the version check reports: connection state, market link and notice, season and
 * weather, event image, pages and codes, the expected client version and the resource versions of
 * each pack, plus a device level and an inspection flag. Each Set method takes one part of the
 * reply and fills defaults for missing trailing entries. SetAccess stores nothing here and instead
 * passes the server addresses to WebCommunicator. IsValidVersion compares the stored version with
 * ClientInfo's version string.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VersionInfo : UnityEngine.Object
{
	/// <summary>
	/// Holds the version number of each resource pack, filled by SetResourceVersion; sp0 is not
	/// assigned there and keeps its default of 0.
	/// </summary>
	public class ResourceVerionsInfo
	{
		public int low;

		public int sp0_animation;

		public int sp0_background;

		public int sp0_building;

		public int sp0_camera;

		public int sp0_effect;

		public int sp0_monster;

		public int sp0_npc;

		public int sp0_pet;

		public int sp0_player;

		public int sp0_quest;

		public int sp0_scene;

		public int sp0_sound;

		public int sp0_stage;

		public int sp0_tactic;

		public int sp0_texture;

		public int sp0;

		public int sp1;

		public int sp2;

		public int sp3;

		public int sp4;

		public int sp5;

		public int sp6;

		public int sp7;

		public int sp8;

		public int sp9;
	}

	private const int _EventCount = 3;

	private const int _ResourceCount = 10;

	public ConnectState _connectState
	{
		get;
		private set;
	}

	public string _marketURL
	{
		get;
		private set;
	}

	public string _noticeMessage
	{
		get;
		private set;
	}

	public int _environmentSeason
	{
		get;
		private set;
	}

	public int _environmentWeather
	{
		get;
		private set;
	}

	public string _eventImageURL
	{
		get;
		private set;
	}

	public string[] _eventPages
	{
		get;
		private set;
	}

	public int[] _eventCodes
	{
		get;
		private set;
	}

	public Version _clientVersion
	{
		get;
		private set;
	}

	public VersionInfo.ResourceVerionsInfo _ResourceVerionsInfo
	{
		get;
		private set;
	}

	public int _deviceLevel
	{
		get;
		private set;
	}

	public int _checkInspectionThings
	{
		get;
		private set;
	}

	/// <summary>
	/// Starts disconnected, with empty strings, season and weather at 0, three event page slots and
	/// ten event code slots, so the Set methods can write by index. _clientVersion stays null until
	/// SetVersion, so IsValidVersion returns false before then.
	/// </summary>
	public VersionInfo()
	{

		this._connectState = ConnectState.NotConnet;
		this._marketURL = string.Empty;
		this._noticeMessage = string.Empty;
		this._environmentSeason = 0;
		this._environmentWeather = 0;
		this._eventImageURL = string.Empty;
		this._eventPages = new string[3];
		this._eventCodes = new int[10];
		this._ResourceVerionsInfo = new VersionInfo.ResourceVerionsInfo();
	}

	/// <summary>
	/// Position 0 is the connect state as an int, 1 the market link and 2 the notice. Missing
	/// trailing entries become empty strings, entries that are not strings become null through the
	/// as cast, and a null or empty list leaves every field as it was.
	/// </summary>
	public void SetConnect(ArrayList connectArray)
	{
		if (connectArray != null && connectArray.Count > 0)
		{
			this._connectState = (ConnectState)System.Convert.ToInt32(connectArray[0]);
			this._marketURL = ((connectArray.Count <= 1) ? string.Empty : (connectArray[1] as string));
			this._noticeMessage = ((connectArray.Count <= 2) ? string.Empty : (connectArray[2] as string));
			// The notice arrives URL-escaped and is decoded here, after the empty default has been
			// applied.
			this._noticeMessage = WWW.UnEscapeURL(this._noticeMessage);
		}
	}

	/// <summary>
	/// Reads ip_login, ip_protocol and ip_cdn and hands them to WebCommunicator, keeping nothing on
	/// this object. When the dictionary is non-empty, all three keys must be present, because the
	/// Dictionary indexer throws on a missing key.
	/// </summary>
	public void SetAccess(Dictionary<string, object> data)
	{
		if (data != null && data.Count > 0)
		{
			string loginAddress = data["ip_login"].ToString();
			string protocolAddress = data["ip_protocol"].ToString();
			string cdnAddress = data["ip_cdn"].ToString();
			WebCommunicator.SetAddress(loginAddress, protocolAddress, cdnAddress);
		}
	}

	/// <summary>
	/// Position 0 is the season and position 1 the weather; a one-element list sets the weather to
	/// 0.
	/// </summary>
	public void SetEnvironment(ArrayList environmentArray)
	{
		if (environmentArray != null && environmentArray.Count > 0)
		{
			this._environmentSeason = ((environmentArray.Count <= 0) ? 0 : System.Convert.ToInt32(environmentArray[0]));
			this._environmentWeather = ((environmentArray.Count <= 1) ? 0 : System.Convert.ToInt32(environmentArray[1]));
		}
	}

	/// <summary>
	/// Fills from positions 0 to 6: the image URL, then three pages, then three codes. Missing
	/// positions reset their slot to an empty string or 0, so a list of length 2 sets the image and
	/// the first page and clears the rest. Only the first three of the ten code slots are ever
	/// written.
	/// </summary>
	public void SetEvent(ArrayList eventArray)
	{
		if (eventArray != null && eventArray.Count > 0)
		{
			this._eventImageURL = ((eventArray.Count <= 0) ? string.Empty : (eventArray[0] as string));
			this._eventPages[0] = ((eventArray.Count <= 1) ? string.Empty : (eventArray[1] as string));
			this._eventPages[1] = ((eventArray.Count <= 2) ? string.Empty : (eventArray[2] as string));
			this._eventPages[2] = ((eventArray.Count <= 3) ? string.Empty : (eventArray[3] as string));
			this._eventCodes[0] = ((eventArray.Count <= 4) ? 0 : System.Convert.ToInt32(eventArray[4]));
			this._eventCodes[1] = ((eventArray.Count <= 5) ? 0 : System.Convert.ToInt32(eventArray[5]));
			this._eventCodes[2] = ((eventArray.Count <= 6) ? 0 : System.Convert.ToInt32(eventArray[6]));
		}
	}

	public bool IsValidVersion()
	{
		if (this._clientVersion == null || string.IsNullOrEmpty(SingletonGameObjectBase<ClientInfo>.Instance._Version))
		{
			return false;
		}
		if (this._clientVersion.CompareTo(new Version(SingletonGameObjectBase<ClientInfo>.Instance._Version)) == 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// System.Version needs two to four numeric components, so a string such as "1", or a null,
	/// makes this throw.
	/// </summary>
	public void SetVersion(string versionString)
	{
		this._clientVersion = new Version(versionString);
	}

	/// <summary>
	/// The version reply's "resource" arrives as a dictionary; its pack versions are read as the
	/// JsonData form reads them.
	/// </summary>
	public void SetResourceVersion(Dictionary<string, object> data)
	{
		// A null dictionary is ignored; any other is written out as JSON text and parsed back, so
		// that the JsonData overload does the reading.
		if (data != null)
		{
			this.SetResourceVersion(JsonMapper.ToObject(JsonMapper.ToJson(data)));
		}
	}

	/// <summary>
	/// Fields are assigned one by one with explicit int casts, so a read that fails partway stops
	/// the method with the earlier fields already updated.
	/// </summary>
	public void SetResourceVersion(JsonData data)
	{
		this._ResourceVerionsInfo.low = (int)data["low"];
		this._ResourceVerionsInfo.sp0_animation = (int)data["sp0_animation"];
		this._ResourceVerionsInfo.sp0_background = (int)data["sp0_background"];
		this._ResourceVerionsInfo.sp0_building = (int)data["sp0_building"];
		this._ResourceVerionsInfo.sp0_camera = (int)data["sp0_camera"];
		this._ResourceVerionsInfo.sp0_effect = (int)data["sp0_effect"];
		this._ResourceVerionsInfo.sp0_monster = (int)data["sp0_monster"];
		this._ResourceVerionsInfo.sp0_npc = (int)data["sp0_npc"];
		this._ResourceVerionsInfo.sp0_pet = (int)data["sp0_pet"];
		this._ResourceVerionsInfo.sp0_player = (int)data["sp0_player"];
		this._ResourceVerionsInfo.sp0_quest = (int)data["sp0_quest"];
		this._ResourceVerionsInfo.sp0_scene = (int)data["sp0_scene"];
		this._ResourceVerionsInfo.sp0_sound = (int)data["sp0_sound"];
		this._ResourceVerionsInfo.sp0_stage = (int)data["sp0_stage"];
		this._ResourceVerionsInfo.sp0_tactic = (int)data["sp0_tactic"];
		this._ResourceVerionsInfo.sp0_texture = (int)data["sp0_texture"];
		this._ResourceVerionsInfo.sp1 = (int)data["sp1"];
		this._ResourceVerionsInfo.sp2 = (int)data["sp2"];
		this._ResourceVerionsInfo.sp3 = (int)data["sp3"];
		this._ResourceVerionsInfo.sp4 = (int)data["sp4"];
		this._ResourceVerionsInfo.sp5 = (int)data["sp5"];
		this._ResourceVerionsInfo.sp6 = (int)data["sp6"];
		this._ResourceVerionsInfo.sp7 = (int)data["sp7"];
		this._ResourceVerionsInfo.sp8 = (int)data["sp8"];
		this._ResourceVerionsInfo.sp9 = (int)data["sp9"];
	}

	public void SetDeviceLevel(int level)
	{
		this._deviceLevel = level;
	}

	public void SetCheckInspectionThings(int checkState)
	{
		this._checkInspectionThings = checkState;
	}
}
