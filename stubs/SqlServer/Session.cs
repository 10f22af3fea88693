// One client connection of the SQL Server stand-in: pre-login, LOGIN7, then SQL batches, RPC calls
// and transaction-manager requests, each answered with TDS tokens.
using System.Text;

namespace SqlServerStandIn;

public sealed partial class Session
{
    private readonly Server server;
    private readonly Stream stream;
    private string loginDatabase = "master";
    private bool loggedIn;

    public Session(Server server, Stream stream)
    {
        this.server = server;
        this.stream = stream;
    }

    public void Run()
    {
        try
        {
            for (Message message = Message.Read(stream); message != null; message = Message.Read(stream))
            {
                var w = new TdsWriter();
                switch (message.Type)
                {
                    case 0x12:
                        PreLogin(w);
                        break;
                    case 0x10:
                        // After a refused login the connection stays open until the client closes it,
                        // as SQL Server's does; SqlClient then reports the error without retrying.
                        loggedIn = Login(message.Data, w);
                        break;
                    case 0x06:
                        w.Done(TdsWriter.DoneToken, TdsWriter.DoneAttention, 0);
                        break;
                    default:
                        if (!loggedIn)
                        {
                            return;
                        }
                        if ((message.Status & 0x18) != 0)
                        {
                            ResetConnection(w);
                        }
                        Request(message, w);
                        break;
                }
                Message.Write(stream, 0x04, w.ToArray());
            }
        }
        finally
        {
            CloseDatabase();
        }
    }

    private void PreLogin(TdsWriter w)
    {
        // VERSION, ENCRYPTION (2 = not supported), INSTOPT, THREADID, MARS, then the values.
        byte[][] values = { new byte[] { 15, 0, 0, 0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
        int offset = values.Length * 5 + 1;
        for (int i = 0; i < values.Length; i++)
        {
            w.Byte((byte)i);
            w.Byte((byte)(offset >> 8));
            w.Byte((byte)offset);
            w.Byte(0);
            w.Byte((byte)values[i].Length);
            offset += values[i].Length;
        }
        w.Byte(0xFF);
        foreach (byte[] value in values)
        {
            w.Bytes(value);
        }
    }

    private bool Login(byte[] data, TdsWriter w)
    {
        uint tdsVersion = BitConverter.ToUInt32(data, 4);
        string Field(int at) => Encoding.Unicode.GetString(data, BitConverter.ToUInt16(data, at), BitConverter.ToUInt16(data, at + 2) * 2);
        string user = Field(40);
        string password = DecodePassword(data, 44);
        string database = Field(68);

        if (!string.Equals(user, server.Login, StringComparison.OrdinalIgnoreCase) || password != server.Password)
        {
            w.Message(0xAA, 18456, 14, "Login failed for user '" + user + "'.");
            w.Done(TdsWriter.DoneToken, TdsWriter.DoneError, 0);
            return false;
        }
        if (database.Length > 0)
        {
            loginDatabase = database;
        }
        if (server.DatabaseFile(loginDatabase) == null)
        {
            w.Message(0xAA, 4060, 11, "Cannot open database \"" + loginDatabase + "\" requested by the login. The login failed.");
            w.Done(TdsWriter.DoneToken, TdsWriter.DoneError, 0);
            return false;
        }
        UseDatabase(loginDatabase, w, "master");
        w.EnvChange(7, TdsType.DefaultCollation, new byte[0]);
        w.EnvChange(2, "us_english", "");
        // The packet size is always stated as 4096, and the client's packet size from LOGIN7 is
        // not read. SQL Server takes the size the client asks for, within its limits.
        w.EnvChange(4, "4096", "4096");
        // LOGINACK returns the client's own TDS version and a fixed program version of 15.0.0.0.
        // SQL Server reports the TDS version it agreed to and its own build.
        w.Sized(0xAD, a =>
        {
            a.Byte(1);
            a.Bytes(new[] { (byte)(tdsVersion >> 24), (byte)(tdsVersion >> 16), (byte)(tdsVersion >> 8), (byte)tdsVersion });
            a.BVarChar("Microsoft SQL Server");
            a.Bytes(new byte[] { 15, 0, 0, 0 });
        });
        w.Done(TdsWriter.DoneToken, 0, 0);
        return true;
    }

    /// <summary>LOGIN7 scrambles the password: each byte's nibbles swapped, then XOR 0xA5.</summary>
    private static string DecodePassword(byte[] login, int at)
    {
        int offset = BitConverter.ToUInt16(login, at);
        int length = BitConverter.ToUInt16(login, at + 2) * 2;
        var bytes = new byte[length];
        for (int i = 0; i < length; i++)
        {
            int b = login[offset + i] ^ 0xA5;
            bytes[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
        }
        return Encoding.Unicode.GetString(bytes);
    }

    /// <summary>A pooled connection's reset: back to the login's database, no open transaction.</summary>
    private void ResetConnection(TdsWriter w)
    {
        RollbackOpenTransaction();
        if (server.DatabaseFile(loginDatabase) != null)
        {
            UseDatabase(loginDatabase, w, database);
        }
        w.EnvChange(18, new byte[0], new byte[0]);
    }

    private void Request(Message message, TdsWriter w)
    {
        var r = new TdsReader(message.Data);
        r.SkipAllHeaders();
        try
        {
            switch (message.Type)
            {
                case 0x01:
                    string sql = r.Unicode((message.Data.Length - r.Position) / 2);
                    RunBatch(sql, new Variables(), w, TdsWriter.DoneToken);
                    w.Done(TdsWriter.DoneToken, 0, 0);
                    break;
                case 0x03:
                    Rpc(r, w);
                    break;
                case 0x0E:
                    TransactionRequest(r, w);
                    w.Done(TdsWriter.DoneToken, 0, 0);
                    break;
                default:
                    throw new SqlError(50000, "The stand-in does not support TDS message type 0x" + message.Type.ToString("X2") + ".");
            }
        }
        catch (Exception e)
        {
            SqlError error = Translate(e);
            w.Message(0xAA, error.Number, error.Severity, error.Message);
            w.Done(message.Type == 0x03 ? TdsWriter.DoneProcToken : TdsWriter.DoneToken, TdsWriter.DoneError, 0);
        }
    }

    private void Rpc(TdsReader r, TdsWriter w)
    {
        int nameLength = r.UShort();
        // Of the well-known procedure IDs, only 10 (sp_executesql) is recognised. Others, such as
        // 11 to 13 (sp_prepare, sp_execute, sp_prepexec), become "?". SQL Server runs those as
        // well.
        string procedure = nameLength == 0xFFFF ? (r.UShort() == 10 ? "sp_executesql" : "?") : r.Unicode(nameLength);
        r.UShort();
        var parameters = new List<Parameter>();
        while (!r.AtEnd && r.Peek() != 0xFF && r.Peek() != 0x80)
        {
            var p = new Parameter { Name = r.BVarChar(), Output = (r.Byte() & 0x01) != 0 };
            p.Type = TdsType.ReadInfo(r);
            p.Value = p.Type.ReadValue(r);
            parameters.Add(p);
        }

        var variables = new Variables();
        if (string.Equals(procedure, "sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            foreach (var p in parameters.Skip(2))
            {
                variables.Set(p.Name, p.Value);
            }
            RunBatch((string)parameters[0].Value, variables, w, TdsWriter.DoneInProcToken);
        }
        else
        {
            int at = 0;
            RunProcedure(Sql.Name(Sql.Lex(procedure), ref at), parameters, variables, w);
        }
        // The RETURNSTATUS token always carries 0. SQL Server sends the value the procedure
        // returned.
        w.Byte(0x79);
        w.Int(0);
        for (int i = 0; i < parameters.Count; i++)
        {
            Parameter p = parameters[i];
            if (p.Output)
            {
                w.Byte(0xAC);
                w.UShort(i);
                w.BVarChar(p.Name);
                w.Byte(0x01);
                w.Int(0);
                w.UShort(0x0001);
                p.Type.WriteInfo(w);
                p.Type.WriteValue(w, variables.Get(p.Name));
            }
        }
        w.Done(TdsWriter.DoneProcToken, 0, 0);
    }

    private void TransactionRequest(TdsReader r, TdsWriter w)
    {
        int request = r.UShort();
        // Only begin (5), commit (7) and rollback (8) are accepted here. SQL Server also takes
        // other transaction-manager requests, such as save points and distributed-transaction
        // requests.
        switch (request)
        {
            case 5:
                if (transaction != null)
                {
                    throw new SqlError(50000, "A transaction is already open on this connection.");
                }
                transaction = connection.BeginTransaction();
                transactionId = server.NextTransactionId();
                w.EnvChange(8, BitConverter.GetBytes(transactionId), new byte[0]);
                break;
            case 7:
            case 8:
                if (transaction == null)
                {
                    throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                }
                if (request == 7)
                {
                    transaction.Commit();
                }
                else
                {
                    transaction.Rollback();
                }
                transaction.Dispose();
                transaction = null;
                w.EnvChange((byte)(request == 7 ? 9 : 10), new byte[0], BitConverter.GetBytes(transactionId));
                break;
            default:
                throw new SqlError(50000, "The stand-in does not support transaction request " + request + ".");
        }
    }

    private sealed class Parameter
    {
        public string Name;
        public bool Output;
        public TdsType Type;
        public object Value;
    }
}
