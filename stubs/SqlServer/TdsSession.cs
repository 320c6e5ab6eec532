/*
 * Stand-in for SQL Server: one client session of the TDS 7.4 protocol as the program's SqlClient
 * speaks it (PRELOGIN without encryption, LOGIN7, SQL batches, RPC sp_executesql, transaction
 * requests and attention). Every request is handed to the Engine on this session's own PostgreSQL
 * connection, and its results or PostgreSQL's error come back as TDS tokens.
 */
using System.Net.Sockets;
using System.Text;
using Npgsql;

namespace SqlServerStandIn;

sealed class TdsSession
{
    const byte PktBatch = 1, PktRpc = 3, PktReply = 4, PktAttention = 6, PktLogin = 16, PktTransaction = 14, PktPrelogin = 18;
    readonly Stream stream;
    readonly Settings settings;
    int packetSize = 4096;
    Engine engine;
    long transactionId;

    public TdsSession(Stream stream, Settings settings)
    {
        this.stream = stream;
        this.settings = settings;
    }

    public void Run()
    {
        try
        {
            while (true)
            {
                var (type, data) = ReadMessage();
                if (data == null) break;
                switch (type)
                {
                    case PktPrelogin: Prelogin(); break;
                    case PktLogin: if (!Login(data)) return; break;
                    case PktBatch: Batch(data); break;
                    case PktRpc: Rpc(data); break;
                    case PktTransaction: Transaction(data); break;
                    // The attention is only acknowledged, because the request before it has
                    // already run to its end on this thread, unlike SQL Server, which stops a
                    // running batch.
                    case PktAttention: Send(new TdsWriter().Done(0x20, 0)); break;
                }
            }
        }
        catch (IOException) { }
        catch (SocketException) { }
        finally
        {
            engine?.Dispose();
        }
    }

    (byte, byte[]) ReadMessage()
    {
        var body = new MemoryStream();
        byte type = 0;
        var header = new byte[8];
        while (true)
        {
            if (!ReadExactly(header)) return (0, null);
            type = header[0];
            int length = (header[2] << 8) | header[3];
            var part = new byte[length - 8];
            if (!ReadExactly(part)) return (0, null);
            body.Write(part);
            if ((header[1] & 1) != 0) return (type, body.ToArray());
        }
    }

    bool ReadExactly(byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = stream.Read(buffer, read, buffer.Length - read);
            if (n == 0) return false;
            read += n;
        }
        return true;
    }

    void Send(TdsWriter w)
    {
        byte[] data = w.ToArray();
        int max = packetSize - 8, offset = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(max, data.Length - offset);
            bool last = offset + n >= data.Length;
            var packet = new byte[n + 8];
            packet[0] = PktReply;
            packet[1] = (byte)(last ? 1 : 0);
            packet[2] = (byte)((n + 8) >> 8);
            packet[3] = (byte)(n + 8);
            packet[6] = id++;
            Array.Copy(data, offset, packet, 8, n);
            stream.Write(packet);
            offset += n;
        } while (offset < data.Length);
        stream.Flush();
    }

    void Prelogin()
    {
        // Options: VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, then the data.
        byte[][] values = { new byte[] { 16, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, Array.Empty<byte>(), new byte[] { 0 } };
        var w = new TdsWriter();
        int offset = values.Length * 5 + 1;
        for (int i = 0; i < values.Length; i++)
        {
            w.Byte((byte)i);
            w.UShortBE(offset);
            w.UShortBE(values[i].Length);
            offset += values[i].Length;
        }
        w.Byte(0xFF);
        foreach (var v in values) w.Bytes(v);
        Send(w);
    }

    bool Login(byte[] d)
    {
        int requested = BitConverter.ToInt32(d, 8);
        string Field(int at) => Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, at), BitConverter.ToUInt16(d, at + 2) * 2);
        string user = Field(40), database = Field(68);
        int pwOffset = BitConverter.ToUInt16(d, 44), pwLength = BitConverter.ToUInt16(d, 46) * 2;
        var pw = new byte[pwLength];
        for (int i = 0; i < pwLength; i++)
        {
            int b = d[pwOffset + i] ^ 0xA5;
            pw[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
        }
        string password = Encoding.Unicode.GetString(pw);
        var w = new TdsWriter();
        // Only the one user and password from the settings can log in, unlike SQL Server, which
        // checks against its own logins.
        if (user != settings.User || password != settings.Password)
        {
            Send(w.Error(18456, 14, "Login failed for user '" + user + "'.").Done(2, 0));
            return false;
        }
        if (database == "") database = "master";
        try
        {
            engine = new Engine(settings, database);
        }
        catch (Exception ex) when (ex is NpgsqlException)
        {
            Send(w.Error(4060, 11, "Cannot open database \"" + database + "\" requested by the login. " + ex.Message).Done(2, 0));
            return false;
        }
        if (requested >= 512 && requested <= 32767) packetSize = requested;
        w.EnvChange(1, Encoding.Unicode.GetBytes(database), Encoding.Unicode.GetBytes("master"), true);
        w.EnvChange(7, new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }, Array.Empty<byte>(), false);
        w.EnvChange(2, Encoding.Unicode.GetBytes("us_english"), Array.Empty<byte>(), true);
        w.EnvChange(4, Encoding.Unicode.GetBytes(packetSize.ToString()), Encoding.Unicode.GetBytes("4096"), true);
        byte[] name = Encoding.Unicode.GetBytes("SQL Server stand-in");
        w.Byte(0xAD);
        w.UShort(1 + 4 + 1 + name.Length + 4);
        w.Byte(1);
        w.Bytes(new byte[] { 0x74, 0, 0, 4 });
        w.Byte((byte)(name.Length / 2));
        w.Bytes(name);
        w.Bytes(new byte[] { 16, 0, 0x07, 0xD0 });
        Send(w.Done(0, 0));
        return true;
    }

    /// <summary>
    /// The offset after ALL_HEADERS; its transaction descriptor is not needed, as a session runs
    /// one transaction at a time on its own connection.
    /// </summary>
    static int SkipHeaders(byte[] d)
    {
        return BitConverter.ToInt32(d, 0);
    }

    void Batch(byte[] d)
    {
        int start = SkipHeaders(d);
        string sql = Encoding.Unicode.GetString(d, start, d.Length - start);
        Execute(sql, new List<Engine.Parameter>());
    }

    void Rpc(byte[] d)
    {
        var r = new TdsReader(d, SkipHeaders(d));
        int nameLength = r.UShort();
        string proc = nameLength == 0xFFFF ? "#" + r.UShort() : r.Text(nameLength);
        r.UShort();
        var parameters = new List<Engine.Parameter>();
        while (!r.End)
        {
            string name = r.Text(r.Byte());
            r.Byte();
            parameters.Add(r.Value(name));
        }
        // Only sp_executesql, whether by name or by procedure id 10, is run, and every other
        // procedure gets error 2812, unlike SQL Server, which runs any stored procedure that
        // exists.
        if (proc == "#10" || proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            Execute((string)parameters[0].Value, parameters.Skip(2).ToList());
        else
            Send(new TdsWriter().Error(2812, 16, "Could not find stored procedure '" + proc + "'.").Done(2, 0));
    }

    void Execute(string sql, List<Engine.Parameter> parameters)
    {
        var w = new TdsWriter();
        try
        {
            foreach (var result in engine.Execute(sql, parameters))
            {
                if (result.Columns != null)
                {
                    w.ColMetadata(result.Columns);
                    foreach (var row in result.Rows) w.Row(result.Columns, row);
                }
                w.Done(0x11, result.RecordsAffected);
            }
            Send(w.Done(0, 0));
        }
        catch (Exception ex) when (ex is not IOException)
        {
            Console.WriteLine("-- " + ex.Message + "\n" + sql);
            // Every failure, including PostgreSQL's, is reported as error 50000 with severity 16,
            // unlike SQL Server, which gives each error its own number.
            Send(new TdsWriter().Error(50000, 16, ex.Message).Done(2, 0));
        }
    }

    void Transaction(byte[] d)
    {
        int at = SkipHeaders(d);
        int request = BitConverter.ToUInt16(d, at);
        var w = new TdsWriter();
        byte[] descriptor = BitConverter.GetBytes(transactionId);
        try
        {
            // Only begin (5), commit (7) and rollback (8) do anything. A savepoint (9) or any
            // other request still gets a plain DONE, unlike SQL Server, which acts on it.
            if (request == 5)
            {
                engine.Begin();
                descriptor = BitConverter.GetBytes(++transactionId);
                w.EnvChange(8, descriptor, Array.Empty<byte>(), false);
            }
            else if (request == 7 || request == 8)
            {
                if (request == 7) engine.Commit(); else engine.Rollback();
                w.EnvChange((byte)(request == 7 ? 9 : 10), Array.Empty<byte>(), descriptor, false);
            }
            Send(w.Done(0, 0));
        }
        catch (NpgsqlException ex)
        {
            Send(new TdsWriter().Error(50000, 16, ex.Message).Done(2, 0));
        }
    }
}
