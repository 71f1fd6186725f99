using System.Collections.Generic;

/// <summary>
/// The values of one request, key by key, as NetworkManager.SendRequest sends them.
/// </summary>
public class ProtocolData : Dictionary<string, object>
{
    /// <summary>
    /// Sets the value of key; a key added twice keeps the later value.
    /// </summary>
    public void AddData(string key, object value)
    {
        this[key] = value;
    }
}
