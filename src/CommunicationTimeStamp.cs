/*
 * Keeps the newest timestamp for each stamp type, starting at 0 for the first two enum values, and
 * SetStamp ignores any value older than the stored one.
 */
using System.Collections.Generic;

public class CommunicationTimeStamp
{
	private Dictionary<Communication.StampType, double> _stamp;
	
	public CommunicationTimeStamp()
	{
		if(_stamp == null)
			_stamp = new Dictionary<Communication.StampType, double>();
		
		if(_stamp.Count == 0)
		{
            // Only these two keys exist, so any other type makes SetStamp or GetStamp throw
            // KeyNotFoundException.
            for (int ix = 0; ix < 2; ++ix)
            {
                _stamp.Add((Communication.StampType)ix, 0.0);
			}
        }
	}

	public void SetStamp(Communication.StampType type, double stamp)
	{
		if(stamp < _stamp[type])
			return;
		
		_stamp[type] = stamp;
	}
	
	public double GetStamp(Communication.StampType type)
	{
		return _stamp[type];
	}
}
