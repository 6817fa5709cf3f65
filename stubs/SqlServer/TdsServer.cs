// Stand-in for Microsoft SQL Server: a small TDS 7.4 server on 127.0.0.1 that serves
// System.Data.SqlClient without TLS and runs each statement on a SQLite file, after translating the
// few T-SQL forms that the project's SQL uses. Only what the project's calls need is served.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public sealed class TdsServer : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly string _database;

        /// <summary>Serves databaseFile on 127.0.0.1:port (0 takes a free port); a new file gets schemaFile first.</summary>
        public TdsServer(int port, string databaseFile, string schemaFile)
        {
            _database = new SqliteConnectionStringBuilder { DataSource = databaseFile }.ToString();
            if (!File.Exists(databaseFile))
                using (var db = new SqliteConnection(_database))
                {
                    db.Open();
                    foreach (string statement in Translate(File.ReadAllText(schemaFile)))
                        new SqliteCommand(statement, db).ExecuteNonQuery();
                }
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public void Dispose() => _listener.Stop();

        public static void Main(string[] args)
        {
            using var server = new TdsServer(int.Parse(args[0]), args[1], args[2]);
            Console.WriteLine("SQL Server stand-in on 127.0.0.1," + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    new Thread(() => new Session(client, _database).Run()) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // the listener was stopped
            }
        }

        /// <summary>Drops comments, dbo. and TOP 100 PERCENT, splits on ; and rewrites DELETE/UPDATE alias FROM.</summary>
        internal static IEnumerable<string> Translate(string batch)
        {
            batch = Regex.Replace(batch, @"('[^']*')|--[^\n]*", m => m.Groups[1].Value);
            batch = Regex.Replace(batch, @"\bdbo\.|\bTOP\s+100\s+PERCENT\b", "", RegexOptions.IgnoreCase);
            const RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
            // Splits on every ';', even one inside a quoted string, where SQL Server would keep it
            // as part of the literal.
            foreach (string part in batch.Split(';'))
            {
                string statement = part.Trim();
                if (statement.Length == 0) continue;
                // SQL Server runs DELETE alias FROM with joins directly, but SQLite has no such
                // form. The statement is therefore rewritten as a delete from the alias's table,
                // limited to the rowids that the FROM part selects.
                Match m = Regex.Match(statement, @"^DELETE\s+(\w+)\s+FROM\s+(.*)$", options);
                if (m.Success)
                    statement = $"DELETE FROM {TableOf(m.Groups[1].Value, m.Groups[2].Value)} WHERE rowid IN (SELECT {m.Groups[1].Value}.rowid FROM {m.Groups[2].Value})";
                // UPDATE alias SET ... FROM is rewritten the same way: the SET list is kept and
                // rows are matched by rowid.
                m = Regex.Match(statement, @"^UPDATE\s+(\w+)\s+SET\s+(.*?)\bFROM\b(.*)$", options);
                if (m.Success)
                    statement = $"UPDATE {TableOf(m.Groups[1].Value, m.Groups[3].Value)} AS {m.Groups[1].Value} SET {m.Groups[2].Value} WHERE rowid IN (SELECT {m.Groups[1].Value}.rowid FROM {m.Groups[3].Value})";
                yield return statement;
            }
        }

        private static string TableOf(string alias, string from) =>
            Regex.Match(from, @"(\w+)\s+(?:AS\s+)?" + alias + @"\b", RegexOptions.IgnoreCase).Groups[1].Value;
    }

    /// <summary>One client connection: reads TDS messages and answers them from its own SQLite connection.</summary>
    internal sealed class Session
    {
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly DateTime Epoch = new DateTime(1900, 1, 1);
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly SqliteConnection _db;
        private readonly MemoryStream _reply = new MemoryStream();
        private readonly BinaryWriter _out;
        private SqliteTransaction _transaction;
        private long _transactionId;
        private int _packetSize = 4096;

        public Session(TcpClient client, string database)
        {
            _client = client;
            _stream = client.GetStream();
            _db = new SqliteConnection(database);
            _out = new BinaryWriter(_reply);
        }

        public void Run()
        {
            using (_client)
            using (_db)
            {
                _db.Open();
                try
                {
                    for (byte[] body; (body = Read(out byte type)) != null; Send())
                    {
                        var r = new BinaryReader(new MemoryStream(body));
                        if (type == 18) _out.Write(new byte[] { 1, 0, 6, 0, 1, 0xFF, 2 });
                        else if (type == 16) Login(BitConverter.ToInt32(body, 8));
                        else if (type == 6) Done(0x20, 0, 0);
                        else
                        {
                            r.ReadBytes(r.ReadInt32() - 4);
                            if (type == 1) Execute(Encoding.Unicode.GetString(r.ReadBytes(body.Length)), new Dictionary<string, object>());
                            else if (type == 3) Rpc(r);
                            else if (type == 14) Transaction(r.ReadUInt16());
                        }
                    }
                }
                catch (IOException)
                {
                    // the client went away
                }
            }
        }

        private byte[] Read(out byte type)
        {
            var body = new MemoryStream();
            var header = new byte[8];
            type = 0;
            do
            {
                if (_stream.ReadAtLeast(header, 8, false) < 8) return null;
                type = header[0];
                var part = new byte[((header[2] << 8) | header[3]) - 8];
                _stream.ReadExactly(part);
                body.Write(part);
            } while ((header[1] & 1) == 0);
            return body.ToArray();
        }

        private void Send()
        {
            byte[] data = _reply.ToArray();
            _reply.SetLength(0);
            int chunk = _packetSize - 8;
            byte id = 1;
            for (int offset = 0; ; offset += chunk)
            {
                int n = Math.Min(chunk, data.Length - offset);
                bool last = offset + n >= data.Length;
                _stream.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id++, 0 });
                _stream.Write(data, offset, n);
                if (last) return;
            }
        }

        /// <summary>
        /// Accepts any login without checking the user name or password, unlike SQL Server. It only
        /// adopts the client's packet size, which Send then uses to split replies.
        /// </summary>
        private void Login(int packetSize)
        {
            _packetSize = packetSize;
            EnvChange(7, Collation, new byte[0]);
            const string name = "SqlServerStandIn";
            _out.Write((byte)0xAD);
            _out.Write((ushort)(10 + 2 * name.Length));
            _out.Write(new byte[] { 1, 0x74, 0, 0, 4 });
            BVarchar(name);
            _out.Write(new byte[] { 16, 0, 0, 0 });
            Done(0, 0, 0);
        }

        private void Transaction(ushort request)
        {
            byte[] id = BitConverter.GetBytes(request == 5 ? ++_transactionId : _transactionId);
            if (request == 5)
            {
                _transaction = _db.BeginTransaction();
                EnvChange(8, id, new byte[0]);
            }
            else
            {
                if (request == 7) _transaction?.Commit(); else _transaction?.Rollback();
                _transaction = null;
                EnvChange(request == 7 ? (byte)9 : (byte)10, new byte[0], id);
            }
            Done(0, 0, 0);
        }

        /// <summary>sp_executesql: the statement, the declarations (skipped), then the named values.</summary>
        private void Rpc(BinaryReader r)
        {
            r.ReadBytes(6);
            var values = new List<KeyValuePair<string, object>>();
            while (r.BaseStream.Position < r.BaseStream.Length)
            {
                string name = Encoding.Unicode.GetString(r.ReadBytes(2 * r.ReadByte()));
                r.ReadByte();
                values.Add(new KeyValuePair<string, object>(name, ReadValue(r)));
            }
            Execute((string)values[0].Value, values.Skip(2).ToDictionary(v => v.Key, v => v.Value));
        }

        private static object ReadValue(BinaryReader r)
        {
            byte type = r.ReadByte();
            int length;
            switch (type)
            {
                case 0x26:
                    r.ReadByte();
                    length = r.ReadByte();
                    return length == 0 ? null : length == 1 ? r.ReadByte() : length == 2 ? r.ReadInt16() : length == 4 ? r.ReadInt32() : (object)r.ReadInt64();
                case 0xE7:
                    int max = r.ReadUInt16();
                    r.ReadBytes(5);
                    if (max != 0xFFFF)
                    {
                        length = r.ReadUInt16();
                        return length == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(length));
                    }
                    if (r.ReadUInt64() == ulong.MaxValue) return null;
                    var text = new MemoryStream();
                    while ((length = r.ReadInt32()) != 0) text.Write(r.ReadBytes(length));
                    return Encoding.Unicode.GetString(text.ToArray());
                case 0x63:
                    r.ReadBytes(9);
                    return Encoding.Unicode.GetString(r.ReadBytes(r.ReadInt32()));
                case 0x6C:
                case 0x6A:
                    r.ReadBytes(2);
                    byte scale = r.ReadByte();
                    length = r.ReadByte();
                    if (length == 0) return null;
                    bool negative = r.ReadByte() == 0;
                    var magnitude = new byte[16];
                    r.Read(magnitude, 0, length - 1);
                    // A decimal parameter reaches SQLite as a double, so it keeps only double
                    // precision, whereas SQL Server binds it as an exact decimal.
                    return (double)new decimal(BitConverter.ToInt32(magnitude, 0), BitConverter.ToInt32(magnitude, 4),
                        BitConverter.ToInt32(magnitude, 8), negative, scale);
                case 0x6F:
                    r.ReadByte();
                    if (r.ReadByte() == 0) return null;
                    return Epoch.AddDays(r.ReadInt32()).AddMilliseconds(Math.Round(r.ReadUInt32() * 10 / 3.0));
                default:
                    throw new NotSupportedException("TDS type 0x" + type.ToString("X2"));
            }
        }

        /// <summary>Runs each statement of the batch, answering rows and a DONE for each; an error ends the batch.</summary>
        private void Execute(string batch, Dictionary<string, object> parameters)
        {
            List<string> statements = TdsServer.Translate(batch).ToList();
            if (statements.Count == 0) Done(0, 0, 0);
            for (int i = 0; i < statements.Count; i++)
            {
                int more = i < statements.Count - 1 ? 1 : 0;
                try
                {
                    using var command = new SqliteCommand(statements[i], _db, _transaction);
                    foreach (var p in parameters) command.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
                    using SqliteDataReader reader = command.ExecuteReader();
                    if (reader.FieldCount == 0)
                    {
                        Done(0x10 | more, 0, reader.RecordsAffected);
                        continue;
                    }
                    var rows = new List<object[]>();
                    char[] kinds = null;
                    while (reader.Read())
                    {
                        kinds ??= Kinds(reader);
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                    kinds ??= Kinds(reader);
                    _out.Write((byte)0x81);
                    _out.Write((ushort)kinds.Length);
                    for (int c = 0; c < kinds.Length; c++)
                    {
                        _out.Write(0);
                        _out.Write((ushort)1);
                        WriteType(kinds[c]);
                        BVarchar(reader.GetName(c));
                    }
                    foreach (object[] row in rows)
                    {
                        _out.Write((byte)0xD1);
                        for (int c = 0; c < kinds.Length; c++) WriteValue(kinds[c], row[c]);
                    }
                    Done(0x10 | more, 0xC1, rows.Count);
                }
                catch (SqliteException e)
                {
                    Error(e.Message);
                    Done(0x02, 0, 0);
                    return;
                }
            }
        }

        /// <summary>Each column's kind from its declared type, else from the current value: i int, d decimal, t datetime, s string.</summary>
        private static char[] Kinds(SqliteDataReader reader) =>
            Enumerable.Range(0, reader.FieldCount).Select(c => reader.GetDataTypeName(c).ToUpperInvariant()).Select(t =>
                t.Contains("INT") ? 'i' : t.Contains("DEC") || t.Contains("NUM") || t.Contains("REAL") ? 'd' :
                t.Contains("DATE") ? 't' : 's').ToArray();

        private void WriteType(char kind)
        {
            if (kind == 'i') _out.Write(new byte[] { 0x26, 4 });
            else if (kind == 'd') _out.Write(new byte[] { 0x6A, 17, 38, 4 });
            else if (kind == 't') _out.Write(new byte[] { 0x6F, 8 });
            else
            {
                _out.Write((byte)0xE7);
                _out.Write((ushort)8000);
                _out.Write(Collation);
            }
        }

        private void WriteValue(char kind, object value)
        {
            CultureInfo invariant = CultureInfo.InvariantCulture;
            if (value is DBNull) _out.Write(kind == 's' ? new byte[] { 0xFF, 0xFF } : new byte[] { 0 });
            else if (kind == 'i')
            {
                _out.Write((byte)4);
                _out.Write(Convert.ToInt32(value, invariant));
            }
            else if (kind == 'd')
            {
                decimal number = Convert.ToDecimal(value, invariant);
                // Sends every decimal with four fractional digits and truncates any further ones,
                // while SQL Server returns the column's own scale.
                int[] bits = decimal.GetBits(decimal.Truncate(Math.Abs(number) * 10000m));
                _out.Write(new byte[] { 17, (byte)(number < 0 ? 0 : 1) });
                foreach (int part in new[] { bits[0], bits[1], bits[2], 0 }) _out.Write(part);
            }
            else if (kind == 't')
            {
                DateTime time = Convert.ToDateTime(value, invariant);
                _out.Write((byte)8);
                _out.Write((int)(time.Date - Epoch).TotalDays);
                _out.Write((uint)Math.Round(time.TimeOfDay.TotalMilliseconds * 0.3));
            }
            else
            {
                byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, invariant));
                _out.Write((ushort)text.Length);
                _out.Write(text);
            }
        }

        private void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            _out.Write((byte)0xE3);
            _out.Write((ushort)(3 + newValue.Length + oldValue.Length));
            _out.Write(type);
            _out.Write((byte)newValue.Length);
            _out.Write(newValue);
            _out.Write((byte)oldValue.Length);
            _out.Write(oldValue);
        }

        private void Error(string message)
        {
            const string server = "SqlServerStandIn";
            _out.Write((byte)0xAA);
            _out.Write((ushort)(4 + 1 + 1 + 2 + 2 * message.Length + 1 + 2 * server.Length + 1 + 4));
            _out.Write(50000);
            _out.Write(new byte[] { 1, 16 });
            _out.Write((ushort)message.Length);
            _out.Write(Encoding.Unicode.GetBytes(message));
            BVarchar(server);
            BVarchar("");
            _out.Write(1);
        }

        private void Done(int status, int command, long rows)
        {
            _out.Write((byte)0xFD);
            _out.Write((ushort)status);
            _out.Write((ushort)command);
            _out.Write(rows);
        }

        private void BVarchar(string text)
        {
            _out.Write((byte)text.Length);
            _out.Write(Encoding.Unicode.GetBytes(text));
        }
    }
}
