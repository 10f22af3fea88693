// TDS framing, token writing and the value encodings the SQL Server stand-in reads and writes.
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

/// <summary>A whole TDS message: the packets of one request joined.</summary>
public sealed class Message
{
    public byte Type;
    public byte Status;
    public byte[] Data;

    public static Message Read(Stream stream)
    {
        var data = new MemoryStream();
        var header = new byte[8];
        Message message = null;
        while (true)
        {
            if (!Fill(stream, header))
            {
                return null;
            }
            var body = new byte[((header[2] << 8) | header[3]) - 8];
            if (!Fill(stream, body))
            {
                return null;
            }
            message ??= new Message { Type = header[0], Status = header[1] };
            data.Write(body);
            if ((header[1] & 0x01) != 0)
            {
                message.Data = data.ToArray();
                return message;
            }
        }
    }

    public static void Write(Stream stream, byte type, byte[] data)
    {
        // Responses are cut into packets of at most 4096 bytes, whatever packet size the client
        // asked for at login.
        const int room = 4096 - 8;
        int offset = 0;
        byte packetId = 1;
        do
        {
            int count = Math.Min(room, data.Length - offset);
            bool last = offset + count >= data.Length;
            // The SPID bytes of the header are always 0 here. SQL Server puts the session's ID
            // there.
            stream.Write(new byte[] { type, (byte)(last ? 1 : 0), (byte)((count + 8) >> 8), (byte)(count + 8), 0, 0, packetId++, 0 });
            stream.Write(data, offset, count);
            offset += count;
        }
        while (offset < data.Length);
        stream.Flush();
    }

    private static bool Fill(Stream stream, byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = stream.Read(buffer, read, buffer.Length - read);
            if (n == 0)
            {
                return false;
            }
            read += n;
        }
        return true;
    }
}

/// <summary>Reads little-endian TDS values from a request.</summary>
public sealed class TdsReader
{
    private readonly byte[] data;
    public int Position;

    public TdsReader(byte[] data, int position = 0)
    {
        this.data = data;
        Position = position;
    }

    public bool AtEnd => Position >= data.Length;
    public byte Byte() => data[Position++];
    public byte Peek() => data[Position];
    public ushort UShort() { Position += 2; return BitConverter.ToUInt16(data, Position - 2); }
    public int Int() { Position += 4; return BitConverter.ToInt32(data, Position - 4); }
    public uint UInt() { Position += 4; return BitConverter.ToUInt32(data, Position - 4); }
    public long Long() { Position += 8; return BitConverter.ToInt64(data, Position - 8); }
    public ulong ULong() { Position += 8; return BitConverter.ToUInt64(data, Position - 8); }
    public byte[] Bytes(int count) { Position += count; return data.AsSpan(Position - count, count).ToArray(); }
    public string Unicode(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
    public string BVarChar() => Unicode(Byte());
    public string UsVarChar() => Unicode(UShort());

    /// <summary>Skips the ALL_HEADERS block that starts batches, RPCs and transaction requests.</summary>
    public void SkipAllHeaders()
    {
        int start = Position;
        Position = start + Int();
    }
}

/// <summary>Builds a response out of TDS tokens.</summary>
public sealed class TdsWriter
{
    public const byte DoneToken = 0xFD, DoneProcToken = 0xFE, DoneInProcToken = 0xFF;
    public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;

    private readonly MemoryStream buffer = new MemoryStream();

    public byte[] ToArray() => buffer.ToArray();
    public void Byte(byte b) => buffer.WriteByte(b);
    public void Bytes(byte[] bytes) => buffer.Write(bytes);
    public void UShort(int v) => Bytes(BitConverter.GetBytes((ushort)v));
    public void Int(int v) => Bytes(BitConverter.GetBytes(v));
    public void UInt(uint v) => Bytes(BitConverter.GetBytes(v));
    public void Long(long v) => Bytes(BitConverter.GetBytes(v));
    public void BVarChar(string s) { Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    /// <summary>Writes a token whose body starts with its own two-byte length.</summary>
    public void Sized(byte token, Action<TdsWriter> body)
    {
        var inner = new TdsWriter();
        body(inner);
        byte[] bytes = inner.ToArray();
        Byte(token);
        UShort(bytes.Length);
        Bytes(bytes);
    }

    /// <summary>DONE, DONEPROC or DONEINPROC; curCmd tells SELECT (0xC1) from INSERT (0xC3), DELETE (0xC4), UPDATE (0xC5).</summary>
    public void Done(byte token, ushort status, long count, int curCmd = 0xC1)
    {
        Byte(token);
        UShort(status);
        UShort(curCmd);
        Long(count);
    }

    public void Message(byte token, int number, byte severity, string text, string proc = "")
    {
        Sized(token, w =>
        {
            w.Int(number);
            w.Byte(1);
            w.Byte(severity);
            w.UsVarChar(text);
            // The server name is fixed, and the state and line number are always 1. SQL Server
            // reports its own instance name and the actual line of the batch or procedure.
            w.BVarChar("SQLSTANDIN");
            w.BVarChar(proc);
            w.Int(1);
        });
    }

    public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
    {
        Sized(0xE3, w =>
        {
            w.Byte(type);
            w.Byte((byte)newValue.Length);
            w.Bytes(newValue);
            w.Byte((byte)oldValue.Length);
            w.Bytes(oldValue);
        });
    }

    public void EnvChange(byte type, string newValue, string oldValue)
    {
        Sized(0xE3, w =>
        {
            w.Byte(type);
            w.BVarChar(newValue);
            w.BVarChar(oldValue);
        });
    }

    public void ColMetadata(IList<Column> columns)
    {
        Byte(0x81);
        UShort(columns.Count);
        foreach (var column in columns)
        {
            Int(0);
            UShort(0x0001);
            column.Type.WriteInfo(this);
            BVarChar(column.Name);
        }
    }

    public void Row(IList<Column> columns, object[] values)
    {
        Byte(0xD1);
        for (int i = 0; i < columns.Count; i++)
        {
            columns[i].Type.WriteValue(this, values[i]);
        }
    }
}

public sealed class Column
{
    public string Name;
    public TdsType Type;
}

/// <summary>A TDS TYPE_INFO: the type code and its length, precision, scale and collation.</summary>
public sealed class TdsType
{
    public const byte IntN = 0x26, BitN = 0x68, FloatN = 0x6D, DecimalN = 0x6A, NumericN = 0x6C, MoneyN = 0x6E,
        DateTimeN = 0x6F, Guid = 0x24, NVarChar = 0xE7, NChar = 0xEF, VarChar = 0xA7, Char = 0xAF,
        VarBinary = 0xA5, Binary = 0xAD, NText = 0x63, Text = 0x23, Image = 0x22;

    /// <summary>SQL_Latin1_General_CP1_CI_AS, the server's collation.</summary>
    public static readonly byte[] DefaultCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    public byte Code;
    public int MaxLength;
    public byte Precision;
    public byte Scale;
    public byte[] Collation;

    public static TdsType Int => new TdsType { Code = IntN, MaxLength = 4 };
    public static TdsType BigInt => new TdsType { Code = IntN, MaxLength = 8 };
    public static TdsType Bit => new TdsType { Code = BitN, MaxLength = 1 };
    public static TdsType Float => new TdsType { Code = FloatN, MaxLength = 8 };
    public static TdsType DateTime => new TdsType { Code = DateTimeN, MaxLength = 8 };
    public static TdsType NVarCharMax => new TdsType { Code = NVarChar, MaxLength = 0xFFFF, Collation = DefaultCollation };
    public static TdsType VarBinaryMax => new TdsType { Code = VarBinary, MaxLength = 0xFFFF };
    public static TdsType Decimal(byte precision, byte scale) => new TdsType { Code = DecimalN, MaxLength = 17, Precision = precision, Scale = scale };

    private bool IsPlp => MaxLength == 0xFFFF && (Code == NVarChar || Code == VarChar || Code == VarBinary);
    private bool IsLong => Code == NText || Code == Text || Code == Image;
    private bool IsUnicode => Code == NVarChar || Code == NChar || Code == NText;
    private bool IsChars => IsUnicode || Code == VarChar || Code == Char || Code == Text;

    public static TdsType ReadInfo(TdsReader r)
    {
        var type = new TdsType { Code = r.Byte() };
        switch (type.Code)
        {
            case IntN: case BitN: case FloatN: case MoneyN: case DateTimeN: case Guid:
                type.MaxLength = r.Byte();
                break;
            case DecimalN: case NumericN:
                type.MaxLength = r.Byte();
                type.Precision = r.Byte();
                type.Scale = r.Byte();
                break;
            case NVarChar: case NChar: case VarChar: case Char:
                type.MaxLength = r.UShort();
                type.Collation = r.Bytes(5);
                break;
            case VarBinary: case Binary:
                type.MaxLength = r.UShort();
                break;
            case NText: case Text:
                type.MaxLength = r.Int();
                type.Collation = r.Bytes(5);
                break;
            case Image:
                type.MaxLength = r.Int();
                break;
            default:
                // Codes outside this switch, such as date, time, datetime2, datetimeoffset, xml or
                // the fixed-length integer types, are refused here with error 50000. SQL Server
                // accepts them as parameters.
                throw new SqlError(50000, "The stand-in does not support parameter type 0x" + type.Code.ToString("X2") + ".");
        }
        return type;
    }

    public void WriteInfo(TdsWriter w)
    {
        w.Byte(Code);
        switch (Code)
        {
            case DecimalN: case NumericN:
                w.Byte((byte)MaxLength);
                w.Byte(Precision);
                w.Byte(Scale);
                break;
            case NVarChar: case NChar: case VarChar: case Char:
                w.UShort(MaxLength);
                w.Bytes(Collation ?? DefaultCollation);
                break;
            case VarBinary: case Binary:
                w.UShort(MaxLength);
                break;
            case NText: case Text:
                w.Int(MaxLength);
                w.Bytes(Collation ?? DefaultCollation);
                break;
            case Image:
                w.Int(MaxLength);
                break;
            default:
                w.Byte((byte)MaxLength);
                break;
        }
    }

    public object ReadValue(TdsReader r)
    {
        byte[] raw;
        if (IsPlp)
        {
            ulong total = r.ULong();
            if (total == ulong.MaxValue)
            {
                return null;
            }
            var all = new MemoryStream();
            for (int chunk = r.Int(); chunk != 0; chunk = r.Int())
            {
                all.Write(r.Bytes(chunk));
            }
            raw = all.ToArray();
        }
        else if (IsLong)
        {
            int length = r.Int();
            if (length == -1)
            {
                return null;
            }
            raw = r.Bytes(length);
        }
        else if (IsChars || Code == VarBinary || Code == Binary)
        {
            int length = r.UShort();
            if (length == 0xFFFF)
            {
                return null;
            }
            raw = r.Bytes(length);
        }
        else
        {
            int length = r.Byte();
            if (length == 0)
            {
                return null;
            }
            var v = new TdsReader(r.Bytes(length));
            switch (Code)
            {
                case IntN:
                    return length == 1 ? v.Byte() : length == 2 ? (long)(short)v.UShort() : length == 4 ? v.Int() : v.Long();
                case BitN:
                    return v.Byte() != 0;
                case FloatN:
                    return length == 4 ? BitConverter.ToSingle(v.Bytes(4)) : BitConverter.ToDouble(v.Bytes(8));
                case MoneyN:
                    return length == 4 ? v.Int() / 10000m : ((long)v.Int() << 32 | v.UInt()) / 10000m;
                case DateTimeN:
                    return length == 4
                        ? new System.DateTime(1900, 1, 1).AddDays(v.UShort()).AddMinutes(v.UShort())
                        : new System.DateTime(1900, 1, 1).AddDays(v.Int()).AddMilliseconds(v.UInt() * 10 / 3.0);
                case Guid:
                    return new System.Guid(v.Bytes(16));
                default:
                    bool positive = v.Byte() == 1;
                    var magnitude = new BigInteger(v.Bytes(length - 1), isUnsigned: true);
                    decimal value = (decimal)magnitude / (decimal)BigInteger.Pow(10, Scale);
                    return positive ? value : -value;
            }
        }
        if (!IsChars)
        {
            return raw;
        }
        // Non-Unicode text is read here, and written in WriteValue, as Latin-1 whatever the
        // collation says. SQL Server uses the collation's code page, which for the default
        // collation is 1252 and differs from Latin-1 in bytes 0x80 to 0x9F.
        return IsUnicode ? Encoding.Unicode.GetString(raw) : Encoding.Latin1.GetString(raw);
    }

    public void WriteValue(TdsWriter w, object value)
    {
        if (value is DBNull)
        {
            value = null;
        }
        if (IsPlp)
        {
            if (value == null)
            {
                w.Long(-1);
                return;
            }
            byte[] bytes = value as byte[] ?? (IsUnicode ? Encoding.Unicode : Encoding.Latin1).GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            w.Long(bytes.Length);
            if (bytes.Length > 0)
            {
                w.Int(bytes.Length);
                w.Bytes(bytes);
            }
            w.Int(0);
            return;
        }
        if (IsLong || IsChars || Code == VarBinary || Code == Binary)
        {
            byte[] bytes = value == null ? null : value as byte[] ?? (IsUnicode ? Encoding.Unicode : Encoding.Latin1).GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            if (IsLong)
            {
                if (bytes == null)
                {
                    w.Int(-1);
                    return;
                }
                // The text pointer and the timestamp are written as zeros. SQL Server sends real
                // values for a text, ntext or image column.
                w.Byte(16);
                w.Bytes(new byte[16]);
                w.Bytes(new byte[8]);
                w.Int(bytes.Length);
            }
            else
            {
                if (bytes == null)
                {
                    w.UShort(0xFFFF);
                    return;
                }
                if (Code == NChar || Code == Char || Code == Binary)
                {
                    Array.Resize(ref bytes, MaxLength);
                }
                w.UShort(bytes.Length);
            }
            w.Bytes(bytes);
            return;
        }
        if (value == null)
        {
            w.Byte(0);
            return;
        }
        var inv = System.Globalization.CultureInfo.InvariantCulture;
        switch (Code)
        {
            case IntN:
                long n = Convert.ToInt64(value, inv);
                w.Byte((byte)MaxLength);
                if (MaxLength == 1) w.Byte((byte)n);
                else if (MaxLength == 2) w.UShort((short)n);
                else if (MaxLength == 4) w.Int(checked((int)n));
                else w.Long(n);
                break;
            case BitN:
                w.Byte(1);
                w.Byte((byte)(Convert.ToBoolean(value, inv) ? 1 : 0));
                break;
            case FloatN:
                w.Byte((byte)MaxLength);
                if (MaxLength == 4) w.Bytes(BitConverter.GetBytes(Convert.ToSingle(value, inv)));
                else w.Bytes(BitConverter.GetBytes(Convert.ToDouble(value, inv)));
                break;
            case MoneyN:
                long money = (long)Math.Round(Convert.ToDecimal(value, inv) * 10000m);
                w.Byte((byte)MaxLength);
                if (MaxLength == 4) w.Int((int)money);
                else { w.Int((int)(money >> 32)); w.UInt((uint)money); }
                break;
            case DateTimeN:
                System.DateTime t = value is System.DateTime dt ? dt : System.DateTime.Parse(Convert.ToString(value, inv), inv);
                TimeSpan since = t - new System.DateTime(1900, 1, 1);
                w.Byte((byte)MaxLength);
                if (MaxLength == 4)
                {
                    w.UShort(since.Days);
                    w.UShort((int)since.TotalMinutes % 1440);
                }
                else
                {
                    w.Int((int)Math.Floor(since.TotalDays));
                    w.UInt((uint)Math.Round((since - TimeSpan.FromDays(Math.Floor(since.TotalDays))).TotalMilliseconds * 0.3));
                }
                break;
            case Guid:
                w.Byte(16);
                w.Bytes((value is System.Guid g ? g : System.Guid.Parse(value.ToString())).ToByteArray());
                break;
            default:
                decimal d = Math.Round(Convert.ToDecimal(value, inv) * (decimal)Math.Pow(10, Scale));
                byte[] magnitude = new BigInteger(Math.Abs(d)).ToByteArray(isUnsigned: true);
                Array.Resize(ref magnitude, MaxLength - 1);
                w.Byte((byte)MaxLength);
                w.Byte((byte)(d < 0 ? 0 : 1));
                w.Bytes(magnitude);
                break;
        }
    }
}

/// <summary>An error reported to the client under a SQL Server error number.</summary>
public sealed class SqlError : Exception
{
    public readonly int Number;
    public readonly byte Severity;

    public SqlError(int number, string message, byte severity = 16)
        : base(message)
    {
        Number = number;
        Severity = severity;
    }
}
