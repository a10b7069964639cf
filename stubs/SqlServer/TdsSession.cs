// Stand-in for SQL Server: one client connection speaking TDS (MS-TDS 7.x: PRELOGIN, LOGIN7, SQL
// batches, RPC) and running what it asks on a PostgreSQL connection of its own.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn;

public sealed class TdsSession
{
    const byte PacketBatch = 0x01, PacketRpc = 0x03, PacketReply = 0x04, PacketAttention = 0x06,
        PacketTransaction = 0x0E, PacketLogin = 0x10, PacketPrelogin = 0x12;

    readonly Stream stream;
    readonly string pgConnection;
    NpgsqlConnection pg;
    int packetSize = 4096;

    public TdsSession(Stream stream, string pgConnection)
    {
        this.stream = stream;
        this.pgConnection = pgConnection;
    }

    public void Run()
    {
        try
        {
            while (true)
            {
                byte[] data = ReadMessage(out byte type);
                var w = new TokenWriter();
                switch (type)
                {
                    case PacketPrelogin: SendPrelogin(); continue;
                    case PacketLogin: Login(data, w); break;
                    case PacketBatch: Batch(data, w); break;
                    case PacketRpc: Rpc(data, w); break;
                    case PacketAttention: w.Done(0xFD, 0x0020, 0); break;
                    // Transaction manager requests get only a bare DONE here: no transaction is
                    // begun, committed or rolled back and no transaction ENVCHANGE is sent, as SQL
                    // Server would.
                    case PacketTransaction: w.Done(0xFD, 0, 0); break;
                    default: throw new IOException("unsupported TDS packet type " + type);
                }
                Send(PacketReply, w.ToArray());
            }
        }
        finally
        {
            pg?.Dispose();
        }
    }

    #region Packets

    byte[] ReadMessage(out byte type)
    {
        var message = new MemoryStream();
        byte[] header = new byte[8];
        while (true)
        {
            stream.ReadExactly(header);
            type = header[0];
            int length = (header[2] << 8) | header[3];
            byte[] body = new byte[length - 8];
            stream.ReadExactly(body);
            message.Write(body);
            if ((header[1] & 0x01) != 0)
            {
                return message.ToArray();
            }
        }
    }

    void Send(byte type, byte[] payload)
    {
        int chunk = packetSize - 8, offset = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(chunk, payload.Length - offset);
            bool last = offset + n >= payload.Length;
            byte[] packet = new byte[n + 8];
            packet[0] = type;
            packet[1] = (byte)(last ? 1 : 0);
            packet[2] = (byte)((n + 8) >> 8);
            packet[3] = (byte)(n + 8);
            packet[6] = id++;
            Array.Copy(payload, offset, packet, 8, n);
            stream.Write(packet);
            offset += n;
        }
        while (offset < payload.Length);
        stream.Flush();
    }

    void SendPrelogin()
    {
        // VERSION, ENCRYPTION (not supported), INSTOPT, MARS (off)
        byte[] options = { 0x00, 0, 21, 0, 6, 0x01, 0, 27, 0, 1, 0x02, 0, 28, 0, 1, 0x04, 0, 29, 0, 1, 0xFF };
        byte[] values = { 15, 0, 0x07, 0xD0, 0, 0, 0x02, 0x00, 0x00 };
        Send(PacketReply, options.Concat(values).ToArray());
    }

    #endregion

    #region Login

    void Login(byte[] data, TokenWriter w)
    {
        byte[] version = { data[7], data[6], data[5], data[4] };
        packetSize = Math.Clamp(BitConverter.ToInt32(data, 8), 512, 32767);
        string database = Ucs2(data, BitConverter.ToUInt16(data, 68), BitConverter.ToUInt16(data, 70));
        try
        {
            // Login succeeds whenever the PostgreSQL connection opens; the user name and password
            // in LOGIN7 are never checked, unlike SQL Server.
            pg = new NpgsqlConnection(pgConnection);
            pg.Open();
        }
        catch (Exception ex)
        {
            w.Error(18456, "Login failed: " + ex.Message);
            w.Done(0xFD, 0x0002, 0);
            return;
        }
        // The requested database is only echoed back; every session uses the same PostgreSQL
        // connection string whatever database the client asked for.
        w.EnvChange(1, Encoding.Unicode.GetBytes(database == "" ? "master" : database), Encoding.Unicode.GetBytes("master"), true);
        w.EnvChange(7, TokenWriter.Collation, Array.Empty<byte>(), false);
        w.EnvChange(4, Encoding.Unicode.GetBytes(packetSize.ToString()), Encoding.Unicode.GetBytes("4096"), true);
        byte[] name = Encoding.Unicode.GetBytes("Microsoft SQL Server");
        w.Byte(0xAD);
        w.UShort((ushort)(1 + 4 + 1 + name.Length + 4));
        w.Byte(1);
        w.Bytes(version);
        w.Byte((byte)(name.Length / 2));
        w.Bytes(name);
        w.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
        w.Done(0xFD, 0, 0);
    }

    static string Ucs2(byte[] data, int offset, int chars)
    {
        return Encoding.Unicode.GetString(data, offset, chars * 2);
    }

    #endregion

    #region Requests

    void Batch(byte[] data, TokenWriter w)
    {
        int start = (int)BitConverter.ToUInt32(data, 0);
        string sql = Encoding.Unicode.GetString(data, start, data.Length - start);
        Execute(w, sql, new List<RpcParam>(), 0xFD);
    }

    void Rpc(byte[] data, TokenWriter w)
    {
        var r = new TdsReader(data, (int)BitConverter.ToUInt32(data, 0));
        string name;
        ushort nameLength = r.UShort();
        if (nameLength == 0xFFFF)
        {
            ushort procId = r.UShort();
            // Of the well-known procedure IDs only sp_executesql is recognised; others such as
            // sp_prepexec become a procedure named procN instead of the system procedure SQL
            // Server would run.
            name = procId == 10 ? "sp_executesql" : "proc" + procId;
        }
        else
        {
            name = r.Ucs2(nameLength);
        }
        // The RPC option flags are read and ignored, whereas SQL Server honours options such as
        // suppressing column metadata.
        r.UShort();
        var parameters = new List<RpcParam>();
        while (!r.End && r.Peek() != 0x80 && r.Peek() != 0xFF)
        {
            var p = new RpcParam();
            p.Name = r.Ucs2(r.Byte());
            p.Output = (r.Byte() & 0x01) != 0;
            p.Type = r.TypeInfo();
            p.Value = r.Value(p.Type);
            parameters.Add(p);
        }
        if (string.Equals(name, "sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            Execute(w, Convert.ToString(parameters[0].Value), parameters.Skip(2).ToList(), 0xFE);
            return;
        }
        CallProcedure(w, name, parameters);
    }

    void Execute(TokenWriter w, string tsql, List<RpcParam> parameters, byte doneToken)
    {
        var names = new List<string>();
        string sql = Rewriter.Rewrite(tsql, names);
        var values = names.Select(n => parameters.FirstOrDefault(p => string.Equals(p.Name.TrimStart('@'), n, StringComparison.OrdinalIgnoreCase))?.Value).ToList();
        try
        {
            var sets = Run(sql, values, out long affected);
            foreach (var set in sets)
            {
                set.RestoreNames(tsql);
                w.ResultSet(set);
                w.Done(doneToken == 0xFE ? (byte)0xFF : (byte)0xFD, 0x0011, set.Rows.Count);
            }
            if (doneToken == 0xFE)
            {
                w.ReturnStatus(0);
            }
            w.Done(doneToken, (ushort)(affected >= 0 ? 0x0010 : 0), Math.Max(affected, 0));
        }
        catch (Exception ex) when (ex is NpgsqlException || ex is InvalidCastException || ex is FormatException || ex is OverflowException)
        {
            Fail(w, ex, doneToken);
        }
    }

    void CallProcedure(TokenWriter w, string name, List<RpcParam> parameters)
    {
        string proc = name.Replace("[", "").Replace("]", "").Trim();
        if (proc.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase))
        {
            proc = proc.Substring(4);
        }
        var sql = new StringBuilder("select * from \"" + proc.ToLowerInvariant().Replace("\"", "") + "\"(");
        for (int i = 0; i < parameters.Count; i++)
        {
            sql.Append(i == 0 ? "" : ", ").Append('"').Append(parameters[i].Name.TrimStart('@').ToLowerInvariant().Replace("\"", ""))
                .Append("\" => $").Append(i + 1);
        }
        sql.Append(')');
        try
        {
            var sets = Run(sql.ToString(), parameters.Select(p => p.Value).ToList(), out long affected);
            var outputs = parameters.Where(p => p.Output).ToList();
            if (outputs.Count > 0)
            {
                var set = sets.FirstOrDefault();
                // The return status is always 0, and each output value is taken from the
                // same-named column in the first row of the first result set, not from the
                // procedure's own output parameters as in SQL Server.
                w.ReturnStatus(0);
                for (int i = 0; i < parameters.Count; i++)
                {
                    if (!parameters[i].Output)
                    {
                        continue;
                    }
                    object value = null;
                    int column = set == null ? -1 : set.Columns.FindIndex(c => string.Equals(c.Name, parameters[i].Name.TrimStart('@'), StringComparison.OrdinalIgnoreCase));
                    if (column >= 0 && set.Rows.Count > 0)
                    {
                        value = set.Rows[0][column];
                    }
                    w.ReturnValue((ushort)i, parameters[i], value);
                }
                // When there are output parameters no result sets are sent at all, whereas SQL
                // Server would send them ahead of the return values.
                w.Done(0xFE, 0, 0);
                return;
            }
            foreach (var set in sets)
            {
                w.ResultSet(set);
                w.Done(0xFF, 0x0011, set.Rows.Count);
            }
            w.ReturnStatus(0);
            w.Done(0xFE, 0, 0);
        }
        catch (Exception ex) when (ex is NpgsqlException || ex is InvalidCastException || ex is FormatException || ex is OverflowException)
        {
            Fail(w, ex, 0xFE);
        }
    }

    void Fail(TokenWriter w, Exception ex, byte doneToken)
    {
        Console.WriteLine("error: " + ex.Message);
        // Every failure is reported as error 50000, where SQL Server sends the number of the error
        // that actually occurred.
        w.Error(50000, ex is PostgresException pe ? pe.MessageText : ex.Message);
        w.Done(doneToken, 0x0002, 0);
    }

    List<ResultSet> Run(string sql, List<object> values, out long affected)
    {
        // Each request runs in a PostgreSQL transaction of its own that commits when the request
        // ends, so a transaction cannot span requests as it can in SQL Server.
        var sets = new List<ResultSet>();
        var cursors = new List<string>();
        // Disposing the transaction without a commit rolls it back.
        using var tx = pg.BeginTransaction();
        using (var cmd = new NpgsqlCommand(sql, pg, tx))
        {
            foreach (object v in values)
            {
                cmd.Parameters.Add(ToPg(v));
            }
            using var reader = cmd.ExecuteReader();
            do
            {
                if (reader.FieldCount == 1 && reader.GetDataTypeName(0) == "refcursor")
                {
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            cursors.Add(reader.GetString(0));
                        }
                    }
                }
                else if (reader.FieldCount == 1 && reader.GetDataTypeName(0) == "void")
                {
                    while (reader.Read())
                    {
                    }
                }
                else if (reader.FieldCount > 0)
                {
                    sets.Add(ResultSet.Read(reader));
                }
            }
            while (reader.NextResult());
            affected = reader.RecordsAffected;
        }
        foreach (string cursor in cursors)
        {
            using var fetch = new NpgsqlCommand("fetch all from \"" + cursor.Replace("\"", "\"\"") + "\"", pg, tx);
            using var reader = fetch.ExecuteReader();
            sets.Add(ResultSet.Read(reader));
        }
        tx.Commit();
        return sets;
    }

    static NpgsqlParameter ToPg(object value)
    {
        if (value is byte[] bytes)
        {
            return new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Bytea, Value = bytes };
        }
        string text = value switch
        {
            null => null,
            DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
            bool b => b ? "1" : "0",
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString()
        };
        return new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Unknown, Value = (object)text ?? DBNull.Value };
    }

    #endregion
}

public sealed class RpcParam
{
    public string Name;
    public bool Output;
    public TypeInfo Type;
    public object Value;
}

public sealed class ResultColumn
{
    public string Name;
    public Type ClrType;
    public byte Scale;
}

public sealed class ResultSet
{
    public List<ResultColumn> Columns = new List<ResultColumn>();
    public List<object[]> Rows = new List<object[]>();

    public static ResultSet Read(NpgsqlDataReader reader)
    {
        var set = new ResultSet();
        for (int i = 0; i < reader.FieldCount; i++)
        {
            var column = new ResultColumn { Name = reader.GetName(i), ClrType = reader.GetFieldType(i) };
            if (column.ClrType == typeof(DateOnly))
            {
                column.ClrType = typeof(DateTime);
            }
            Match m = Regex.Match(reader.GetDataTypeName(i), @"^numeric\((\d+),(\d+)\)");
            if (m.Success)
            {
                column.Scale = byte.Parse(m.Groups[2].Value);
            }
            else if (column.ClrType == typeof(decimal))
            {
                column.Scale = 255;
            }
            set.Columns.Add(column);
        }
        while (reader.Read())
        {
            object[] row = new object[reader.FieldCount];
            for (int i = 0; i < row.Length; i++)
            {
                row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i) is DateOnly d ? d.ToDateTime(TimeOnly.MinValue) : reader.GetValue(i);
            }
            set.Rows.Add(row);
        }
        foreach (var column in set.Columns.Where(c => c.Scale == 255))
        {
            int index = set.Columns.IndexOf(column);
            column.Scale = (byte)Math.Min(18, set.Rows.Select(r => r[index] is decimal d ? d.Scale : 0).DefaultIfEmpty(0).Max());
        }
        return set;
    }

    // PostgreSQL folds unquoted names to lower case: take back the spelling the statement used.
    public void RestoreNames(string tsql)
    {
        foreach (var column in Columns)
        {
            Match m = Regex.Match(tsql, @"(?<![\w@$#])" + Regex.Escape(column.Name) + @"(?![\w$#])", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                column.Name = m.Value;
            }
        }
    }
}
