// Stands in for ProudNet's BeforeRmiSummary, AfterRmiSummary and MessageSummary (Nettention.Proud):
// what a stub hands its profiling hooks around a handler, and what a proxy hands
// NotifySendByProxy about a sent message.
namespace Nettention.Proud
{
    public class BeforeRmiSummary
    {
        public RmiID rmiID;
        public string rmiName;
        public HostID hostID;
        public object hostTag;
    }

    public class AfterRmiSummary
    {
        public RmiID rmiID;
        public string rmiName;
        public HostID hostID;
        public object hostTag;
        public long elapsedTime;
    }

    public class MessageSummary
    {
        public RmiID rmiID;
        public string rmiName;
        public int payloadLength;
    }
}
