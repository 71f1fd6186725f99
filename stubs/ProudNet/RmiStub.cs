// Stands in for ProudNet's RmiStub (Nettention.Proud): the base of the generated stubs. The
// NetClient the stub is attached to (core) hands it each received message on FrameMove;
// ProcessReceivedMessage unmarshals the arguments and calls the handler the game assigned.
namespace Nettention.Proud
{
    public abstract class RmiStub
    {
        public delegate void BeforeRmiInvocationDelegate(BeforeRmiSummary summary);
        public delegate void AfterRmiInvocationDelegate(AfterRmiSummary summary);

        public NetClient core;
        public bool enableStubProfiling;
        public bool enableNotifyCallFromStub;

        public abstract RmiID[] GetRmiIDList { get; }

        public abstract bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag);

        public virtual void NotifyCallFromStub(RmiID rmiID, string methodName, string parameters)
        {
        }

        public void ShowUnknownHostIDWarning(HostID remote)
        {
            core.RaiseWarning(new ErrorInfo(ErrorType.UnknownHostID, "message from unknown host " + remote));
        }
    }
}
