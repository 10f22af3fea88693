// Stand-in for Windows Message Queuing (System.Messaging), which Mono cannot construct. It holds
// only the members Obnoza.FC's CommonQueue calls. A queue is a folder named after the queue path
// under the folder named by OBNOZA_QUEUES (the temp folder's "queues" when unset); each message is
// one file holding its body's type and the body serialized as XML, taken oldest first.
// Transactions are not kept: every transaction type is accepted.
using System.IO;
using System.Threading;
using System.Xml.Serialization;

namespace System.Messaging
{
    public enum MessageQueueTransactionType { None, Automatic, Single }

    public enum AcknowledgeTypes { None }

    public enum MessageQueueErrorCode { IOTimeout }

    public class MessageQueueException : Exception
    {
        internal MessageQueueException(MessageQueueErrorCode code) : base(code.ToString())
        {
            MessageQueueErrorCode = code;
        }

        public MessageQueueErrorCode MessageQueueErrorCode { get; private set; }
    }

    public class DefaultPropertiesToSend
    {
        public bool AttachSenderId { get; set; }
        public bool UseAuthentication { get; set; }
        public bool UseEncryption { get; set; }
        public AcknowledgeTypes AcknowledgeType { get; set; }
        public bool UseJournalQueue { get; set; }
    }

    public class Message : IDisposable
    {
        public object Body { get; internal set; }

        public void Dispose()
        {
        }
    }

    public class MessageQueue : IDisposable
    {
        private static int sent;
        private readonly string folder;

        public MessageQueue(string path)
        {
            string name = path.ToLowerInvariant();
            foreach (char c in "\\/:*?\"<>|")
            {
                name = name.Replace(c, '_');
            }
            string root = Environment.GetEnvironmentVariable("OBNOZA_QUEUES");
            folder = Path.Combine(string.IsNullOrEmpty(root) ? Path.Combine(Path.GetTempPath(), "queues") : root, name);
            Directory.CreateDirectory(folder);
            DefaultPropertiesToSend = new DefaultPropertiesToSend();
        }

        public DefaultPropertiesToSend DefaultPropertiesToSend { get; private set; }

        public void Send(object obj, MessageQueueTransactionType transactionType)
        {
            // Written under another name first, so that no reader sees half a message.
            string name = Path.Combine(folder, DateTime.UtcNow.Ticks.ToString("D19") + "-"
                + Interlocked.Increment(ref sent).ToString("D10") + "-" + Guid.NewGuid().ToString("N"));
            using (StreamWriter writer = new StreamWriter(name + ".tmp"))
            {
                writer.WriteLine(obj.GetType().AssemblyQualifiedName);
                new XmlSerializer(obj.GetType()).Serialize(writer, obj);
            }
            File.Move(name + ".tmp", name + ".msg");
        }

        public Message Receive(TimeSpan timeout, MessageQueueTransactionType transactionType)
        {
            DateTime end = DateTime.UtcNow + timeout;
            while (true)
            {
                string[] files = Directory.GetFiles(folder, "*.msg");
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    string taken = file + ".taken";
                    try
                    {
                        // Renaming claims the message: another reader that renames it first wins.
                        File.Move(file, taken);
                    }
                    catch (IOException)
                    {
                        continue;
                    }
                    try
                    {
                        using (StreamReader reader = new StreamReader(taken))
                        {
                            Type type = Type.GetType(reader.ReadLine(), true);
                            return new Message { Body = new XmlSerializer(type).Deserialize(reader) };
                        }
                    }
                    finally
                    {
                        File.Delete(taken);
                    }
                }
                if (DateTime.UtcNow >= end)
                {
                    throw new MessageQueueException(MessageQueueErrorCode.IOTimeout);
                }
                Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
        }
    }
}
