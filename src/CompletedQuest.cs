/*
 * Holds a quest's sequence, owner type and code, all set once by the constructor; the sequence and
 * code are kept in ProtectedInt fields behind properties that only subclasses can set.
 */
using Constants;

public class CompletedQuest
{
	private ProtectedInt _seq 	= new ProtectedInt();
	private ProtectedInt	_code	= new ProtectedInt();

	public QuestOwnerType _OwnerType	{ get; protected set; }

	public int _Seq
	{
		get{ return _seq._Value; }
		protected set{ _seq._Value = value; }
	}

	public int _Code
	{
		get { return _code._Value;}
		protected set{ _code._Value = value; }
	}

	public CompletedQuest(int seq, QuestOwnerType ownerType, int code)
	{
		_Seq			= seq;
		_OwnerType		= ownerType;
		_Code			= code;
	}
}
