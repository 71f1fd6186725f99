/*
 * Checks two small sequencing helpers: OrderProcessController runs queued actions one at a time,
 * each action calling Next to start the following one, then the final callback once the queue is
 * empty; CommunicationTimeStamp keeps the later of two stamps set for one type.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    public class OrderProcessControllerTests
    {
        [Fact]
        public void RunsQueuedActionsInOrderThenTheLastOne()
        {
            var log = new List<string>();
            OrderProcessController controller = null;
            controller = new OrderProcessController(() => log.Add("last"));
            controller.Add(() => { log.Add("a"); controller.Next(); });
            controller.Add(() => { log.Add("b"); controller.Next(); });
            controller.Run();
            // The second Run adds nothing to the log, as the assertion expects.
            controller.Run();
            Assert.Equal(new[] { "a", "b", "last" }, log);
        }

        [Fact]
        public void CommunicationStampNeverMovesBackwards()
        {
            var stamp = new CommunicationTimeStamp();
            var type = (Communication.StampType)1;
            stamp.SetStamp(type, 5.0);
            // An earlier time, 3.0 after 5.0, is ignored.
            stamp.SetStamp(type, 3.0);
            Assert.Equal(5.0, stamp.GetStamp(type));
        }
    }
}
