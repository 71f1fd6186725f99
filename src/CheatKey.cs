/*
 * Singleton component holding debug and cheat state as fields: display toggles, cheat text and
 * messages, auto-play and super-power flags, attack, defense, HP and MP values of one million
 * each, and a time scale of 2.
 */
using System.Text;
using UnityEngine;

public class CheatKey : SingletonGameObjectBase<CheatKey>
{
	private bool _isShowCombatNum;

	private bool _isShowVersion;

	public bool _ApliyCheat;

	public string _Cheat;

	public string _ProtocolErrorMessage;

	public string _LoadingSceneMessage;

	public bool _isAutoPlay;

	public bool _isSuperPower;

	private bool _isShowAutoTarget;

	private bool _isCachingAssets;

	private bool _isZoneCompleteQual;

	public bool _isCheatTimeScale;

	public bool _debugTextIndex;

	private readonly float x = 0.01f;

	private readonly float y = 0.99f;

	private StringBuilder _stringBuilder = new StringBuilder();

	private int _atk = 1000000;

	private int _def = 1000000;

	private int _hp = 1000000;

	private int _mp = 1000000;

	public float _timeScale = 2f;

	public string _fps { get; protected set; }

	public bool _IsDebugGui { get; protected set; }

	public bool _IsReviewGui { get; protected set; }
}
