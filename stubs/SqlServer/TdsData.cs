// Stand-in for SQL Server: reading TDS parameter values and writing TDS tokens (result sets,
// output parameters, errors, DONE).
using System.Text;

namespace SqlServerStandIn;

public sealed class TypeInfo
{
    public byte Type;
    public int MaxLength;
    public byte Scale;
    public byte[] Collation;
    public bool Plp => MaxLength == 0xFFFF;
}

public sealed class TdsReader
{
    static readonly DateTime Epoch = new DateTime(1900, 1, 1);
    readonly byte[] data;
    int pos;

    public TdsReader(byte[] data, int pos)
    {
        this.data = data;
        this.pos = pos;
    }

    public bool End => pos >= data.Length;
    public byte Peek() => data[pos];
    public byte Byte() => data[pos++];
    public ushort UShort() { pos += 2; return BitConverter.ToUInt16(data, pos - 2); }
    public int Int() { pos += 4; return BitConverter.ToInt32(data, pos - 4); }
    public byte[] Bytes(int n) { pos += n; return data.AsSpan(pos - n, n).ToArray(); }
    public string Ucs2(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));

    // The types SqlClient sends the project's parameters in (nullable numbers, dates, text, binary).
    public TypeInfo TypeInfo()
    {
        var t = new TypeInfo { Type = Byte() };
        switch (t.Type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F: t.MaxLength = Byte(); break;
            case 0x6A: case 0x6C: t.MaxLength = Byte(); Byte(); /* precision */ t.Scale = Byte(); break;
            case 0xA7: case 0xAF: case 0xE7: case 0xEF: t.MaxLength = UShort(); t.Collation = Bytes(5); break;
            case 0xA5: case 0xAD: t.MaxLength = UShort(); break;
            // Types outside this list, such as the fixed-length int and uniqueidentifier types,
            // are refused with an exception here, whereas SQL Server accepts them as parameters.
            default: throw new InvalidCastException("unsupported TDS parameter type 0x" + t.Type.ToString("X2"));
        }
        return t;
    }

    public object Value(TypeInfo t)
    {
        byte[] b;
        switch (t.Type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F:
                {
                    int n = Byte();
                    if (n == 0) return null;
                    b = Bytes(n);
                    return t.Type switch
                    {
                        0x26 => n == 1 ? b[0] : n == 2 ? BitConverter.ToInt16(b) : n == 4 ? BitConverter.ToInt32(b) : (object)BitConverter.ToInt64(b),
                        0x68 => b[0] != 0,
                        0x6D => n == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b),
                        _ => n == 4 ? Epoch.AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2))
                            : Epoch.AddDays(BitConverter.ToInt32(b)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) * 10 / 3.0))
                    };
                }
            case 0x6A: case 0x6C:
                {
                    int n = Byte();
                    if (n == 0) return null;
                    b = Bytes(n);
                    decimal v = 0;
                    for (int i = n - 1; i >= 1; i--) v = v * 256 + b[i];
                    v /= Pow10(t.Scale);
                    return b[0] == 1 ? v : -v;
                }
            default:
                if (t.Plp)
                {
                    b = Plp();
                }
                else
                {
                    int n = UShort();
                    if (n == 0xFFFF) return null;
                    b = Bytes(n);
                }
                break;
        }
        if (b == null) return null;
        return t.Type switch
        {
            0xE7 or 0xEF => Encoding.Unicode.GetString(b),
            0xA7 or 0xAF => Encoding.Latin1.GetString(b),
            _ => b
        };
    }

    byte[] Plp()
    {
        ulong total = BitConverter.ToUInt64(Bytes(8));
        if (total == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        while (true)
        {
            int n = Int();
            if (n == 0) return ms.ToArray();
            ms.Write(Bytes(n));
        }
    }

    public static decimal Pow10(int n)
    {
        decimal p = 1;
        for (int i = 0; i < n; i++) p *= 10;
        return p;
    }
}

public sealed class TokenWriter
{
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static readonly DateTime Epoch = new DateTime(1900, 1, 1);
    readonly MemoryStream ms = new MemoryStream();

    public byte[] ToArray() => ms.ToArray();
    public void Byte(byte b) => ms.WriteByte(b);
    public void Bytes(byte[] b) => ms.Write(b);
    public void UShort(ushort v) => ms.Write(BitConverter.GetBytes(v));
    public void Int(int v) => ms.Write(BitConverter.GetBytes(v));
    public void BVarchar(string s) { Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    public void EnvChange(byte type, byte[] newValue, byte[] oldValue, bool text)
    {
        int unit = text ? 2 : 1;
        Byte(0xE3);
        UShort((ushort)(3 + newValue.Length + oldValue.Length));
        Byte(type);
        Byte((byte)(newValue.Length / unit));
        Bytes(newValue);
        Byte((byte)(oldValue.Length / unit));
        Bytes(oldValue);
    }

    public void Done(byte token, ushort status, long rows)
    {
        Byte(token);
        UShort(status);
        UShort(0xC1);
        ms.Write(BitConverter.GetBytes(rows));
    }

    public void ReturnStatus(int value)
    {
        Byte(0x79);
        Int(value);
    }

    public void Error(int number, string message)
    {
        byte[] text = Encoding.Unicode.GetBytes(message);
        // Every error names the server "standin"; SQL Server puts its own server name here.
        byte[] server = Encoding.Unicode.GetBytes("standin");
        Byte(0xAA);
        UShort((ushort)(4 + 1 + 1 + 2 + text.Length + 1 + server.Length + 1 + 4));
        Int(number);
        // State is always 1 and severity always 16 here, while SQL Server sends the state and
        // class of the actual error.
        Byte(1);
        Byte(16);
        UShort((ushort)(text.Length / 2));
        Bytes(text);
        Byte((byte)(server.Length / 2));
        Bytes(server);
        // The procedure name is always empty and the line number always 1, unlike SQL Server,
        // which reports where the error arose.
        Byte(0);
        Int(1);
    }

    #region Result sets

    public void ResultSet(ResultSet set)
    {
        Byte(0x81);
        UShort((ushort)set.Columns.Count);
        foreach (var c in set.Columns)
        {
            // Every column goes out with user type 0 and only the nullable flag set, whereas SQL
            // Server reports each column's real nullability and other flags.
            Int(0);
            UShort(0x0001);
            ColumnType(c);
            BVarchar(c.Name.Length > 128 ? c.Name.Substring(0, 128) : c.Name);
        }
        foreach (object[] row in set.Rows)
        {
            Byte(0xD1);
            for (int i = 0; i < row.Length; i++)
            {
                ColumnValue(set.Columns[i], row[i]);
            }
        }
    }

    static int IntLength(Type t) => t == typeof(short) ? 2 : t == typeof(int) ? 4 : t == typeof(long) ? 8 : t == typeof(byte) ? 1 : 0;

    void ColumnType(ResultColumn c)
    {
        Type t = c.ClrType;
        // In this chain decimals always go out with precision 38, DateTimeOffset as datetime so
        // the offset is lost, and anything else as nvarchar(max) with one fixed collation, whereas
        // SQL Server sends each column's declared type, precision, length and collation.
        if (IntLength(t) > 0) { Byte(0x26); Byte((byte)IntLength(t)); }
        else if (t == typeof(bool)) { Byte(0x68); Byte(1); }
        else if (t == typeof(float)) { Byte(0x6D); Byte(4); }
        else if (t == typeof(double)) { Byte(0x6D); Byte(8); }
        else if (t == typeof(decimal)) { Byte(0x6A); Byte(17); Byte(38); Byte(c.Scale); }
        else if (t == typeof(DateTime) || t == typeof(DateTimeOffset)) { Byte(0x6F); Byte(8); }
        else if (t == typeof(byte[])) { Byte(0xA5); UShort(0xFFFF); }
        else { Byte(0xE7); UShort(0xFFFF); Bytes(Collation); }
    }

    void ColumnValue(ResultColumn c, object v)
    {
        Type t = c.ClrType;
        if (IntLength(t) > 0) IntValue(IntLength(t), v);
        else if (t == typeof(bool)) { if (v == null) Byte(0); else { Byte(1); Byte((byte)((bool)v ? 1 : 0)); } }
        else if (t == typeof(float) || t == typeof(double)) FloatValue(t == typeof(float) ? 4 : 8, v);
        else if (t == typeof(decimal)) DecimalValue(17, c.Scale, v);
        else if (t == typeof(DateTime) || t == typeof(DateTimeOffset)) DateValue(v);
        else if (t == typeof(byte[])) Plp((byte[])v);
        else Plp(v == null ? null : Encoding.Unicode.GetBytes(v.ToString()));
    }

    void IntValue(int length, object v)
    {
        if (v == null) { Byte(0); return; }
        Byte((byte)length);
        long n = Convert.ToInt64(v);
        Bytes(BitConverter.GetBytes(n).Take(length).ToArray());
    }

    void FloatValue(int length, object v)
    {
        if (v == null) { Byte(0); return; }
        Byte((byte)length);
        Bytes(length == 4 ? BitConverter.GetBytes(Convert.ToSingle(v)) : BitConverter.GetBytes(Convert.ToDouble(v)));
    }

    void DecimalValue(int length, byte scale, object v)
    {
        if (v == null) { Byte(0); return; }
        decimal d = Math.Round(Convert.ToDecimal(v), scale, MidpointRounding.AwayFromZero);
        decimal scaled = decimal.Truncate(Math.Abs(d) * TdsReader.Pow10(scale));
        int[] bits = decimal.GetBits(scaled);
        Byte((byte)length);
        Byte((byte)(d < 0 ? 0 : 1));
        byte[] magnitude = new byte[length - 1];
        for (int i = 0; i < 3 && i * 4 < magnitude.Length; i++)
        {
            BitConverter.GetBytes(bits[i]).CopyTo(magnitude, i * 4);
        }
        Bytes(magnitude);
    }

    void DateValue(object v)
    {
        if (v == null) { Byte(0); return; }
        DateTime d = v is DateTimeOffset o ? o.LocalDateTime : (DateTime)v;
        long ticks = (long)Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
        int days = (d.Date - Epoch).Days;
        if (ticks >= 25920000) { ticks = 0; days++; }
        Byte(8);
        Int(days);
        Bytes(BitConverter.GetBytes((uint)ticks));
    }

    void Plp(byte[] b)
    {
        if (b == null) { ms.Write(BitConverter.GetBytes(ulong.MaxValue)); return; }
        ms.Write(BitConverter.GetBytes((ulong)b.Length));
        if (b.Length > 0) { Int(b.Length); Bytes(b); }
        Int(0);
    }

    #endregion

    #region Output parameters

    // RETURNVALUE in the type the client declared for the parameter (the pages' output parameters are integers and text).
    public void ReturnValue(ushort ordinal, RpcParam p, object v)
    {
        TypeInfo t = p.Type;
        Byte(0xAC);
        UShort(ordinal);
        BVarchar(p.Name);
        Byte(0x01);
        Int(0);
        UShort(0x0001);
        Byte(t.Type);
        switch (t.Type)
        {
            case 0x26:
                Byte((byte)t.MaxLength);
                IntValue(t.MaxLength, v);
                break;
            case 0xE7: case 0xEF: case 0xA7: case 0xAF:
                {
                    UShort((ushort)t.MaxLength);
                    Bytes(t.Collation);
                    bool unicode = t.Type == 0xE7 || t.Type == 0xEF;
                    byte[] b = v == null ? null : (unicode ? Encoding.Unicode : Encoding.Latin1).GetBytes(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                    if (t.Plp) { Plp(b); break; }
                    if (b == null) { UShort(0xFFFF); break; }
                    if (b.Length > t.MaxLength) b = b.Take(t.MaxLength).ToArray();
                    UShort((ushort)b.Length);
                    Bytes(b);
                    break;
                }
            default:
                throw new InvalidCastException("unsupported output parameter type 0x" + t.Type.ToString("X2"));
        }
    }

    #endregion
}
