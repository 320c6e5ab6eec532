/*
 * Stand-in for SQL Server: the TDS tokens it writes (ERROR, ENVCHANGE, COLMETADATA, ROW, DONE) and
 * the typed RPC parameter values it reads, in the byte layouts of the TDS 7.4 protocol.
 */
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

enum Kind { Int8, Int4, Int2, Bit, Decimal, Float8, Float4, Text, DateTime, Guid, Binary }

sealed class Column
{
    public string Name;
    public Kind Kind;
    public byte Scale;
}

sealed class TdsWriter
{
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static readonly DateTime Epoch = new DateTime(1900, 1, 1);
    readonly MemoryStream ms = new MemoryStream();

    public byte[] ToArray() => ms.ToArray();
    public TdsWriter Byte(byte b) { ms.WriteByte(b); return this; }
    public TdsWriter Bytes(byte[] b) { ms.Write(b); return this; }
    public TdsWriter UShort(int v) => Bytes(BitConverter.GetBytes((ushort)v));
    public TdsWriter UShortBE(int v) => Byte((byte)(v >> 8)).Byte((byte)v);
    public TdsWriter Int(int v) => Bytes(BitConverter.GetBytes(v));
    public TdsWriter Long(long v) => Bytes(BitConverter.GetBytes(v));

    TdsWriter BVarChar(string s) => Byte((byte)s.Length).Bytes(Encoding.Unicode.GetBytes(s));
    TdsWriter USVarChar(string s) => UShort(s.Length).Bytes(Encoding.Unicode.GetBytes(s));

    public TdsWriter Error(int number, byte severity, string message)
    {
        if (message.Length > 4000) message = message.Substring(0, 4000);
        int length = 4 + 1 + 1 + 2 + message.Length * 2 + 1 + 1 + 4;
        // The server and procedure names are left empty and the line number is always 1, unlike
        // SQL Server, which fills them in.
        return Byte(0xAA).UShort(length).Int(number).Byte(1).Byte(severity).USVarChar(message).BVarChar("").BVarChar("").Int(1);
    }

    public TdsWriter Done(int status, long count)
    {
        // Every DONE carries the same current-command value, 0xC1, whatever the statement, whereas
        // SQL Server sets it to the kind of statement that finished.
        return Byte(0xFD).UShort(status).UShort(0xC1).Long(count);
    }

    public TdsWriter EnvChange(byte type, byte[] newValue, byte[] oldValue, bool unicode)
    {
        int div = unicode ? 2 : 1;
        return Byte(0xE3).UShort(1 + 1 + newValue.Length + 1 + oldValue.Length).Byte(type)
            .Byte((byte)(newValue.Length / div)).Bytes(newValue).Byte((byte)(oldValue.Length / div)).Bytes(oldValue);
    }

    public void ColMetadata(List<Column> columns)
    {
        Byte(0x81).UShort(columns.Count);
        foreach (var c in columns)
        {
            Int(0).UShort(1);
            switch (c.Kind)
            {
                case Kind.Int8: Byte(0x26).Byte(8); break;
                case Kind.Int4: Byte(0x26).Byte(4); break;
                case Kind.Int2: Byte(0x26).Byte(2); break;
                case Kind.Bit: Byte(0x68).Byte(1); break;
                // Every decimal column is described with precision 38, unlike SQL Server, which
                // reports the column's declared precision.
                case Kind.Decimal: Byte(0x6A).Byte(17).Byte(38).Byte(c.Scale); break;
                case Kind.Float8: Byte(0x6D).Byte(8); break;
                case Kind.Float4: Byte(0x6D).Byte(4); break;
                // Every text column is described as nvarchar(max) with one fixed collation, unlike
                // SQL Server, which reports each column's declared type, length and collation.
                case Kind.Text: Byte(0xE7).UShort(0xFFFF).Bytes(Collation); break;
                case Kind.DateTime: Byte(0x6F).Byte(8); break;
                case Kind.Guid: Byte(0x24).Byte(16); break;
                case Kind.Binary: Byte(0xA5).UShort(0xFFFF); break;
            }
            BVarChar(c.Name);
        }
    }

    public void Row(List<Column> columns, object[] values)
    {
        Byte(0xD1);
        for (int i = 0; i < columns.Count; i++)
        {
            object v = values[i];
            var c = columns[i];
            if (v == null || v is DBNull)
            {
                if (c.Kind == Kind.Text || c.Kind == Kind.Binary) Long(-1); else Byte(0);
                continue;
            }
            switch (c.Kind)
            {
                case Kind.Int8: Byte(8).Long(Convert.ToInt64(v)); break;
                case Kind.Int4: Byte(4).Int(Convert.ToInt32(v)); break;
                case Kind.Int2: Byte(2).Bytes(BitConverter.GetBytes(Convert.ToInt16(v))); break;
                case Kind.Bit: Byte(1).Byte((byte)(Convert.ToBoolean(v) ? 1 : 0)); break;
                case Kind.Float8: Byte(8).Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); break;
                case Kind.Float4: Byte(4).Bytes(BitConverter.GetBytes(Convert.ToSingle(v))); break;
                case Kind.Guid: Byte(16).Bytes(((Guid)v).ToByteArray()); break;
                case Kind.Decimal:
                    decimal d = Math.Round(Convert.ToDecimal(v), c.Scale);
                    int[] bits = decimal.GetBits(d);
                    var mantissa = new BigInteger((uint)bits[0]) | (new BigInteger((uint)bits[1]) << 32) | (new BigInteger((uint)bits[2]) << 64);
                    var magnitude = mantissa * BigInteger.Pow(10, c.Scale - ((bits[3] >> 16) & 0xFF));
                    var bytes = new byte[16];
                    magnitude.ToByteArray(isUnsigned: true).CopyTo(bytes, 0);
                    Byte(17).Byte((byte)(d < 0 ? 0 : 1)).Bytes(bytes);
                    break;
                case Kind.DateTime:
                    var t = Convert.ToDateTime(v);
                    Byte(8).Int((t.Date - Epoch).Days).Int((int)Math.Round((t - t.Date).Ticks / (TimeSpan.TicksPerSecond / 300.0)));
                    break;
                case Kind.Text: Plp(Encoding.Unicode.GetBytes(v.ToString())); break;
                case Kind.Binary: Plp((byte[])v); break;
            }
        }
    }

    void Plp(byte[] data)
    {
        Long(data.Length);
        if (data.Length > 0) Int(data.Length).Bytes(data);
        Int(0);
    }
}

sealed class TdsReader
{
    readonly byte[] d;
    int p;

    public TdsReader(byte[] data, int offset)
    {
        d = data;
        p = offset;
    }

    public bool End => p >= d.Length;
    public byte Byte() => d[p++];
    public int UShort() { int v = BitConverter.ToUInt16(d, p); p += 2; return v; }
    int Int() { int v = BitConverter.ToInt32(d, p); p += 4; return v; }
    byte[] Take(int n) { var b = d.AsSpan(p, n).ToArray(); p += n; return b; }
    public string Text(int chars) => Encoding.Unicode.GetString(Take(chars * 2));

    /// <summary>
    /// One parameter: its TYPE_INFO, then its value.
    /// </summary>
    public Engine.Parameter Value(string name)
    {
        byte type = Byte();
        var prm = new Engine.Parameter { Name = name };
        switch (type)
        {
            case 0x26: // INTN
            {
                int max = Byte(), n = Byte();
                prm.Type = max == 8 ? "bigint" : max == 4 ? "int" : max == 2 ? "smallint" : "tinyint";
                prm.Value = n == 0 ? null : n == 8 ? BitConverter.ToInt64(Take(8)) : n == 4 ? BitConverter.ToInt32(Take(4)) : n == 2 ? (object)BitConverter.ToInt16(Take(2)) : (object)(short)Byte();
                break;
            }
            case 0x68: // BITN
                Byte();
                prm.Type = "bit";
                prm.Value = Byte() == 0 ? null : Byte() != 0;
                break;
            case 0x6A:
            case 0x6C: // DECIMALN, NUMERICN
            {
                Byte(); Byte();
                int scale = Byte(), n = Byte();
                prm.Type = "decimal";
                if (n > 0)
                {
                    bool positive = Byte() == 1;
                    var value = (decimal)new BigInteger(Take(n - 1), isUnsigned: true);
                    for (int i = 0; i < scale; i++) value /= 10;
                    prm.Value = positive ? value : -value;
                }
                break;
            }
            case 0x6D: // FLTN
            {
                Byte();
                int n = Byte();
                prm.Type = "float";
                prm.Value = n == 0 ? null : n == 8 ? BitConverter.ToDouble(Take(8)) : (double)BitConverter.ToSingle(Take(4));
                break;
            }
            case 0x6F: // DATETIMN
            {
                Byte();
                int n = Byte();
                prm.Type = "datetime";
                if (n == 8) prm.Value = new DateTime(1900, 1, 1).AddDays(Int()).AddTicks((long)Math.Round(Int() * (TimeSpan.TicksPerSecond / 300.0)));
                else if (n == 4) prm.Value = new DateTime(1900, 1, 1).AddDays(UShort()).AddMinutes(UShort());
                break;
            }
            case 0x28: // DATEN
            {
                int n = Byte();
                prm.Type = "date";
                if (n == 3) prm.Value = new DateTime(1, 1, 1).AddDays(Byte() | (Byte() << 8) | (Byte() << 16));
                break;
            }
            case 0x24: // GUID
            {
                Byte();
                int n = Byte();
                prm.Type = "uniqueidentifier";
                if (n == 16) prm.Value = new Guid(Take(16));
                break;
            }
            case 0xE7:
            case 0xEF:
            case 0xA7:
            case 0xAF: // NVARCHAR, NCHAR, VARCHAR, CHAR
            {
                int max = UShort();
                // The collation is skipped, and single-byte text is decoded as Latin-1, unlike SQL
                // Server, which uses the code page of the sent collation.
                Take(5);
                bool unicode = type == 0xE7 || type == 0xEF;
                prm.Type = "nvarchar";
                byte[] data = max == 0xFFFF ? ReadPlp() : ReadShort();
                if (data != null) prm.Value = unicode ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data);
                break;
            }
            case 0x63:
            case 0x23: // NTEXT, TEXT
            {
                Int();
                Take(5);
                prm.Type = "nvarchar";
                int n = Int();
                if (n >= 0) prm.Value = type == 0x63 ? Encoding.Unicode.GetString(Take(n)) : Encoding.Latin1.GetString(Take(n));
                break;
            }
            case 0xA5:
            case 0xAD: // BIGVARBINARY, BIGBINARY
            {
                int max = UShort();
                prm.Type = "varbinary";
                prm.Value = max == 0xFFFF ? ReadPlp() : ReadShort();
                break;
            }
            default:
                // Any other parameter type, such as datetime2, time or datetimeoffset, fails here,
                // although SQL Server accepts them.
                throw new Engine.SqlError("The stand-in does not read parameters of TDS type 0x" + type.ToString("X2") + ".");
        }
        return prm;
    }

    byte[] ReadShort()
    {
        int n = UShort();
        return n == 0xFFFF ? null : Take(n);
    }

    byte[] ReadPlp()
    {
        long total = BitConverter.ToInt64(d, p);
        p += 8;
        if (total == -1) return null;
        var ms = new MemoryStream();
        for (int n = Int(); n != 0; n = Int()) ms.Write(Take(n));
        return ms.ToArray();
    }
}
