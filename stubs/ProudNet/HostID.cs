// Stands in for ProudNet's HostID (Nettention.Proud): the number that names a host (the server,
// a client, or a P2P group) on a realtime connection.
namespace Nettention.Proud
{
    public enum HostID
    {
        HostID_None = 0,
        HostID_Server = 1,
    }
}
