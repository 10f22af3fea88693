/*
 * Wraps one MessageQueue so callers can send objects and receive messages with a fixed wait,
 * turning an MSMQ receive timeout into TimeoutException. The constructor turns off sender id,
 * authentication, encryption, acknowledgements and journaling for outgoing messages; send and
 * receive share one transaction type, and Dispose releases the queue.
 */
using System;
using System.Messaging;

namespace Obnoza.FC.MSMQ {
    /// <summary>
    /// 公共队列接口
    /// </summary>
    public class CommonQueue : IDisposable {
        protected MessageQueue queue;
        protected TimeSpan timeout;
        /// <summary>
        /// Automatic enlists each send and receive in an external transaction context when one is
        /// active; subclasses may change it.
        /// </summary>
        protected MessageQueueTransactionType transactionType = MessageQueueTransactionType.Automatic;

        public CommonQueue(string queuePath, int timeoutSeconds) {
            queue = new MessageQueue(queuePath);
            // For example 30 gives Receive a 30-second wait.
            timeout = TimeSpan.FromSeconds(Convert.ToDouble(timeoutSeconds));

            queue.DefaultPropertiesToSend.AttachSenderId = false;
            queue.DefaultPropertiesToSend.UseAuthentication = false;
            queue.DefaultPropertiesToSend.UseEncryption = false;
            queue.DefaultPropertiesToSend.AcknowledgeType = AcknowledgeTypes.None;
            queue.DefaultPropertiesToSend.UseJournalQueue = false;
        }

        /// <summary>
        /// 从队列中接收一条消息
        /// </summary>
        /// <exception cref="TimeoutException"></exception>
        public virtual object Receive() {
            try {
                return queue.Receive(timeout, transactionType);
            } catch (MessageQueueException ex) {
                // Any other queue error is rethrown with its original stack.
                if (ex.MessageQueueErrorCode == MessageQueueErrorCode.IOTimeout)
                    throw new TimeoutException();
                throw;
            }
        }

        /// <summary>
        /// 发送消息到队列
        /// </summary>
        /// <param name="msg"></param>
        public virtual void Send(Object msg) {
            queue.Send(msg, transactionType);
        }

        public void Dispose() {
            queue.Dispose();
        }
    }
}
