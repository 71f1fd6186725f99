/// <summary>
/// Singleton that stores a searched nickname record and another player's Player object, each
/// replaced whole by its setter. SearchNickInfo is a value type bundling user and character
/// sequence, class code and nickname.
/// </summary>
public class OtherPlayerManager : SingletonBase<OtherPlayerManager>
{

	public SearchNickInfo _SearchNickInfo{ get; private set; }

    public Player _OtherPlayer { get; private set; }



	public void SetSearchNickInfo(SearchNickInfo searchNickInfo)
    {
        _SearchNickInfo = searchNickInfo;
    }

    public void SetOtherPlayer( Player _otherPlayer )
    {
        _OtherPlayer = _otherPlayer;
    }
	
	public struct SearchNickInfo
	{
		public int 	_userSeq;
		public int	_charSeq;
		public int 	_classCode;
		public string _nickName;

		public SearchNickInfo(int userSeq, int charSeq, int classCode, string nickName)
		{
			_userSeq = userSeq;
			_charSeq = charSeq;
			_classCode = classCode;
			_nickName = nickName;
		}
	}
}
