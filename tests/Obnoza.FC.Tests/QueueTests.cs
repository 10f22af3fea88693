/*
 * Sends two messages of different types through a CommonQueue and receives them in the same order,
 * reading each Body from the returned Message.
 */
using System;
using System.Messaging;
using Obnoza.FC.MSMQ;
using Xunit;

namespace Obnoza.FC.Tests
{
    public class QueueTests
    {
        [Fact]
        public void CommonQueueReceivesInTheOrderSentAndTimesOutWhenEmpty()
        {
            using (TempDir dir = new TempDir())
            {
                // OBNOZA_QUEUES points at the temporary folder before the queue is opened.
                Environment.SetEnvironmentVariable("OBNOZA_QUEUES", dir.Path);
                using (CommonQueue queue = new CommonQueue(@".\private$\orders", 1))
                {
                    queue.Send("first");
                    queue.Send(42);
                    Assert.Equal("first", ((Message)queue.Receive()).Body);
                    Assert.Equal(42, ((Message)queue.Receive()).Body);
                    // Receiving from the empty queue throws TimeoutException instead of returning
                    // null.
                    Assert.Throws<TimeoutException>(() => queue.Receive());
                }
            }
        }
    }
}
