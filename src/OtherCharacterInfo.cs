/*
 * A read-only snapshot of another player's character, with guild data set separately. Because it
 * is a struct, SetGuildInfo on a copy leaves the original unchanged. _Levels, however, returns the
 * internal array, so edits made through it are shared.
 */
using UnityEngine;

public struct OtherCharacterInfo
{
	private int _characterSeq;
	private int _classCode;
	private string _name;
	private int[] _levels;
	private int _gs;

	private string _guildName;
	private int _guildIconCode;

	/// <summary>
	/// Only the first two levels are copied, so levels needs at least two entries.
	/// </summary>
	public OtherCharacterInfo(int seq, int classCode, string name, int[] levels, int gs)
	{
		_characterSeq = seq;
		_classCode = classCode;
		_name = name;
		_gs = gs;
		
		_levels = new int[2];
		_levels[0] = levels[0];
		_levels[1] = levels[1];

		_guildName = string.Empty;
		_guildIconCode = 0;
	}

	public int _CharacterSeq
	{
		get { return _characterSeq; }
	}
	
	public int _ClassCode
    {
        get { return _classCode; }
    }

    public string _Name
    {
        get { return _name; }
    }
    
    public int[] _Levels
    {
        get { return _levels; }
    }

	public int _Gs
	{
		get { return _gs; }
	}

	public string _GuildName
	{
		get { return _guildName; }
	}

	public int _GuildIconCode
	{
		get { return _guildIconCode; }
	}

	public void SetGuildInfo(string name, int iconCode)
	{
		_guildName = name;
		_guildIconCode = iconCode;
	}
}
