using System.Collections.Generic;
using Newtonsoft.Json;

public class DataTransmuter
{
    /// <summary>
    /// Writes a request or reply as one line of JSON, the form it has on the wire.
    /// </summary>
    public static string GetLogString(Dictionary<string, object> data)
    {
        return JsonConvert.SerializeObject(data, Formatting.None);
    }
}
