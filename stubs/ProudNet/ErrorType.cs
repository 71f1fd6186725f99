// Stands in for ProudNet's ErrorType (Nettention.Proud): the kind of a connection result or
// error. The code reads members under two spellings (ErrorType_Ok and Ok), so both name one value.
namespace Nettention.Proud
{
    public enum ErrorType
    {
        Ok = 0,
        ConnectFailed = 1,
        AlreadyConnectedHost = 2,
        LingerTimeout = 3,
        DisconnectFromRemote = 4,
        DisconnectFromLocal = 5,
        RecvSyncHackSuspected = 6,
        InvalidPacketFormat = 7,
        RMIFunctionNotImplemented = 8,
        UnknownHostID = 9,

        ErrorType_Ok = Ok,
        ErrorType_ConnectFailed = ConnectFailed,
        ErrorType_AlreadyConnectedHost = AlreadyConnectedHost,
        ErrorType_LingerTimeExceeded = LingerTimeout,
    }
}
