/*
 * Describes one blessing: its sequence, code, value and timing, plus a BlessType looked up from
 * BlessManager by code. _StartTime is realtimeSinceStartup rounded to whole seconds.
 */
using UnityEngine;

public class BlessInfo
{
	public enum BlessType
	{
		None = 0,
		Buff = 330110,
		Debuff = 330120,
		FishingXp = 330210,
		FishingRod = 330220
	}
	
	public int _BuffSeq;
	public int _BuffCode;
	public float _BuffValue;
	public int _StartTime;
	public int _RestTime;
	public BlessType _BlessType;

	#region Bless Method
	public BlessInfo ()
	{
		_BuffSeq = 0;
		_BuffCode = 0;
		_BuffValue = 0;
		_RestTime = 0;
		_StartTime = System.Convert.ToInt32 (Time.realtimeSinceStartup);
		_BlessType = BlessType.None;
	}
	
	public BlessInfo (int buffSeq, int buffCode, float buffValue, int restTime)
	{
		_BuffSeq = buffSeq;
		_BuffCode = buffCode;
		_BuffValue = buffValue;
		_RestTime = restTime;
		_StartTime = System.Convert.ToInt32 (Time.realtimeSinceStartup);
		
		SetBlessType ();
	}
	
	public void SetBlessType ()
	{
		// Must be called again after _BuffCode changes, since nothing else recomputes the type.
		_BlessType = SingletonGameObjectBase<BlessManager>.Instance.GetBlessType (_BuffCode);
	}
	#endregion
}
