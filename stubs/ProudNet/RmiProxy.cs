// Stands in for ProudNet's RmiProxy (Nettention.Proud): the base of the generated proxies. A proxy
// call marshals its arguments into a Message and hands it to RmiSend, which sends it through the
// NetClient the proxy is attached to (core).
namespace Nettention.Proud
{
    public abstract class RmiProxy
    {
        public NetClient core;
        public bool enableNotifySendByProxy;

        public abstract RmiID[] GetRmiIDList();

        public virtual void NotifySendByProxy(HostID[] remotes, MessageSummary summary, RmiContext rmiContext, Message msg)
        {
        }

        protected bool RmiSend(HostID[] remotes, RmiContext rmiContext, Message msg, string rmiName, RmiID rmiID)
        {
            if (enableNotifySendByProxy)
            {
                MessageSummary summary = new MessageSummary();
                summary.rmiID = rmiID;
                summary.rmiName = rmiName;
                summary.payloadLength = msg.Length;
                NotifySendByProxy(remotes, summary, rmiContext, msg);
            }
            return core.Send(remotes, rmiContext, msg);
        }
    }
}
