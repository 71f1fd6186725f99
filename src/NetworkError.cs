/// <summary>
/// A failed reply as ProtocolManager.Error shows it: the error code, the command as text and the
/// reply written out by DataTransmuter.GetLogString.
/// </summary>
public class NetworkError
{
    public Constants.Networks.ErrorCode code;
    public string description;
    public string data;

    public NetworkError(Constants.Networks.ErrorCode code, string description, string data)
    {
        this.code = code;
        this.description = description;
        this.data = data;
    }
}
