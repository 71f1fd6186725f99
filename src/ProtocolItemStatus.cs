/*
 * Indexes the item status fields sent over the protocol, from ItemSequence at 0 through Option_7
 * at 14. Count, at 15, is the number of fields.
 */
using Nettention.Proud;

	//*************************************************
	//상태 값 전송  (StatusValue)	
	//*************************************************

	public enum ProtocolItemStatus
	{
		ItemSequence = 0,
		ItemCode,
		ComposeGrade,
		PartsNum,
		Forge,
		Amount,
        ChangeCount,
        OptionCount,
        Option_1,
        Option_2,
        Option_3,
        Option_4,
        Option_5,
        Option_6,
        Option_7,
        
		Count,

	}
