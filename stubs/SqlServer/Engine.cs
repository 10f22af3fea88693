// The work behind the SQL Server stand-in: the catalog of databases (one SQLite file each, listed
// in master's __catalog table), server options, and the running of statements on SQLite.
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

public sealed class Server
{
    public readonly string DataFolder;
    public readonly string Login;
    public readonly string Password;
    private readonly object gate = new object();
    private readonly Dictionary<string, string> catalog = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, int> pending = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Only these two options exist here; any other sp_configure name fails with 15123, whereas SQL
    /// Server has many more options.
    /// </summary>
    private readonly Dictionary<string, int> running = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
    {
        ["show advanced options"] = 0, ["xp_cmdshell"] = 0,
    };
    private long transactions;

    public Server(string dataFolder, string login, string password)
    {
        DataFolder = dataFolder;
        Login = login;
        Password = password;
        Directory.CreateDirectory(dataFolder);
        string master = Path.Combine(dataFolder, "master.mdf");
        using var c = Open(master);
        Execute(c, "CREATE TABLE IF NOT EXISTS __catalog(name TEXT PRIMARY KEY COLLATE NOCASE, filename TEXT NOT NULL)");
        Execute(c, "INSERT OR IGNORE INTO __catalog VALUES('master', @a)", master);
        using var read = new SqliteCommand("SELECT name, filename FROM __catalog", c).ExecuteReader();
        while (read.Read())
        {
            catalog[read.GetString(0)] = read.GetString(1);
        }
    }

    public static SqliteConnection Open(string file)
    {
        var c = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false, DefaultTimeout = 30 }.ToString());
        c.Open();
        // getdate here returns local time as text with milliseconds, where SQL Server returns a
        // datetime value.
        c.CreateFunction("getdate", () => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), false);
        c.CreateFunction("reverse", (string s) => s == null ? null : new string(s.Reverse().ToArray()));
        // Matching ignores case whatever the collation, and there is no optional start position as
        // in SQL Server's CHARINDEX.
        c.CreateFunction("charindex", (string find, string s) => s == null || find == null ? 0 : s.IndexOf(find, StringComparison.OrdinalIgnoreCase) + 1);
        c.CreateFunction("convert_t", (string type, object value) => ConvertTo(type, value, 0));
        c.CreateFunction("convert_t", (string type, object value, long style) => ConvertTo(type, value, style));
        return c;
    }

    /// <summary>CONVERT(type, value[, style]); style 120 writes a date as yyyy-mm-dd hh:mi:ss.</summary>
    private static object ConvertTo(string type, object value, long style)
    {
        if (value == null || value is DBNull)
        {
            return null;
        }
        var length = Regex.Match(type, @"\((\d+)\)");
        string t = type.ToLowerInvariant();
        if (t.Contains("char"))
        {
            string s = Convert.ToString(value, CultureInfo.InvariantCulture);
            if (style == 120 && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d))
            {
                s = d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            return length.Success && s.Length > int.Parse(length.Groups[1].Value) ? s.Substring(0, int.Parse(length.Groups[1].Value)) : s;
        }
        if (t.Contains("int"))
        {
            return Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }
        if (t.Contains("date"))
        {
            return DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }
        // Every other target, including decimal, money and bit, becomes a double here, where SQL
        // Server keeps the exact type.
        return Convert.ToDouble(value, CultureInfo.InvariantCulture);
    }

    public static void Execute(SqliteConnection c, string sql, params object[] values)
    {
        using var cmd = new SqliteCommand(sql, c);
        for (int i = 0; i < values.Length; i++)
        {
            cmd.Parameters.AddWithValue("@" + (char)('a' + i), values[i]);
        }
        cmd.ExecuteNonQuery();
    }

    public string DatabaseFile(string name)
    {
        lock (gate)
        {
            return catalog.TryGetValue(name, out string file) ? file : null;
        }
    }

    public string CanonicalName(string name)
    {
        lock (gate)
        {
            return catalog.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public List<KeyValuePair<string, string>> Databases()
    {
        lock (gate)
        {
            return catalog.ToList();
        }
    }

    public void SetDatabase(string name, string file)
    {
        lock (gate)
        {
            using var c = Open(catalog["master"]);
            if (file == null)
            {
                Execute(c, "DELETE FROM __catalog WHERE name = @a", name);
                catalog.Remove(name);
            }
            else
            {
                Execute(c, "INSERT OR REPLACE INTO __catalog VALUES(@a, @b)", name, file);
                catalog[name] = file;
            }
        }
    }

    public long NextTransactionId() => Interlocked.Increment(ref transactions);

    /// <summary>sp_configure: the value waits for RECONFIGURE; advanced options need 'show advanced options'.</summary>
    public int Configure(string name, int value)
    {
        lock (gate)
        {
            if (!running.ContainsKey(name) || (name != "show advanced options" && running["show advanced options"] == 0))
            {
                throw new SqlError(15123, "The configuration option '" + name + "' does not exist, or it may be an advanced option.");
            }
            int old = pending.TryGetValue(name, out int p) ? p : running[name];
            pending[name] = value;
            return old;
        }
    }

    public void Reconfigure()
    {
        lock (gate)
        {
            foreach (var option in pending)
            {
                running[option.Key] = option.Value;
            }
            pending.Clear();
        }
    }

    public bool IsOn(string option)
    {
        lock (gate)
        {
            return running[option] != 0;
        }
    }

    /// <summary>
    /// A path the client gave: this machine's path with '\' for '/', or \\host\SHARE\rest, where
    /// SHARE is looked up in the folder named by OBNOZA_SHARES (one file per share, holding its path).
    /// </summary>
    public static string LocalPath(string path)
    {
        if (path.StartsWith(@"\\", StringComparison.Ordinal))
        {
            string[] parts = path.Substring(2).Split('\\', 3);
            string shares = Environment.GetEnvironmentVariable("OBNOZA_SHARES") ?? "";
            string share = parts.Length > 1 ? Path.Combine(shares, parts[1]) : "";
            if (shares.Length == 0 || !File.Exists(share))
            {
                throw new SqlError(3201, "Cannot open backup device '" + path + "'. Operating system error 53(The network path was not found.).");
            }
            string folder = File.ReadAllText(share).Trim();
            return parts.Length > 2 ? Path.Combine(folder, parts[2].Replace('\\', '/')) : folder;
        }
        return path.Replace('\\', '/');
    }

    public static string WindowsPath(string path) => path.Replace('/', '\\');
}

public sealed partial class Session
{
    private string database;
    private SqliteConnection connection;
    private SqliteTransaction transaction;
    private long transactionId;

    private void UseDatabase(string name, TdsWriter w, string old)
    {
        string file = server.DatabaseFile(name) ?? throw new SqlError(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
        // USE inside an open transaction is refused here; SQL Server allows it.
        if (transaction != null)
        {
            throw new SqlError(50000, "The stand-in cannot change the database inside a transaction.");
        }
        CloseDatabase();
        connection = Server.Open(file);
        database = server.CanonicalName(name);
        // Session-local copies that RefreshSystemTables fills only when a statement names them;
        // they hold just name and filename, far fewer columns than SQL Server's views.
        Server.Execute(connection, "CREATE TEMP TABLE sysdatabases(name TEXT COLLATE NOCASE, filename TEXT)");
        Server.Execute(connection, "CREATE TEMP TABLE sysfiles(fileid INTEGER, name TEXT COLLATE NOCASE, filename TEXT)");
        // Every table is reported under schema dbo, and tables whose names start with "sqlite" or
        // "__" are left out.
        Server.Execute(connection, "CREATE TEMP VIEW information_schema_tables AS SELECT 'dbo' AS TABLE_SCHEMA, name AS TABLE_NAME, "
            + "CASE type WHEN 'view' THEN 'VIEW' ELSE 'BASE TABLE' END AS TABLE_TYPE FROM main.sqlite_master "
            + "WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite%' AND substr(name, 1, 2) <> '__'");
        w.EnvChange(1, database, old);
    }

    private void CloseDatabase()
    {
        RollbackOpenTransaction();
        connection?.Dispose();
        connection = null;
    }

    private void RollbackOpenTransaction()
    {
        if (transaction != null)
        {
            transaction.Rollback();
            transaction.Dispose();
            transaction = null;
        }
    }

    private static SqlError Translate(Exception e)
    {
        if (e is SqlError error)
        {
            return error;
        }
        if (e is SqliteException s && (s.SqliteExtendedErrorCode == 1555 || s.SqliteExtendedErrorCode == 2067))
        {
            return new SqlError(2627, "Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key. (" + s.Message + ")", 14);
        }
        return new SqlError(50000, e is SqliteException ? ((SqliteException)e).Message : e.Message);
    }

    private void RunBatch(string sql, Variables variables, TdsWriter w, byte done)
    {
        foreach (Statement statement in Sql.Split(Sql.Lex(sql)))
        {
            Execute(statement, variables, w, done, true);
        }
    }

    private void Execute(Statement s, Variables variables, TdsWriter w, byte done, bool firstInBatch)
    {
        switch (s.Keyword)
        {
            case "USE":
                UseDatabase(s[1].Value, w, database);
                w.Done(done, TdsWriter.DoneMore, 0);
                return;
            case "IF":
                if (s.Body == null)
                {
                    throw new SqlError(102, "Incorrect syntax near 'IF'.", 15);
                }
                object test = Scalar(new[] { new Token { Kind = Kind.Word, Text = "SELECT CASE WHEN " } }
                    .Concat(s.Tokens.Skip(1)).Append(new Token { Kind = Kind.Word, Text = "THEN 1 ELSE 0 END", Lead = " " }).ToList(), variables);
                if (Convert.ToInt64(test) == 1)
                {
                    Execute(s.Body, variables, w, done, false);
                }
                return;
            case "CREATE" when s[1].Is("DATABASE"):
                CreateDatabase(s);
                break;
            case "CREATE" when s[1].Is("PROCEDURE") || s[1].Is("PROC"):
                CreateProcedure(s);
                break;
            case "DROP" when s[1].Is("DATABASE"):
                foreach (var part in Sql.SplitCommas(s.Tokens.Skip(2)))
                {
                    DropDatabase(part[0].Value);
                }
                break;
            case "DROP" when s[1].Is("PROCEDURE") || s[1].Is("PROC"):
                int at = 2;
                string procedure = Sql.Name(s.Tokens, ref at);
                if (Run("DELETE FROM __procs WHERE name = @a", procedure) == 0)
                {
                    throw new SqlError(3701, "Cannot drop the procedure '" + procedure + "', because it does not exist or you do not have permission.", 11);
                }
                break;
            case "BACKUP":
                Backup(s);
                break;
            case "RESTORE":
                Restore(s);
                break;
            case "RECONFIGURE":
                server.Reconfigure();
                break;
            case "EXEC":
            case "EXECUTE":
                ExecuteText(s.Tokens.Skip(1).ToList(), variables, w, done);
                return;
            case "SET":
                if (s[1].Kind == Kind.Variable && s[2].IsPunct("="))
                {
                    variables.Set(s[1].Value, Scalar(new[] { new Token { Kind = Kind.Word, Text = "SELECT " } }.Concat(s.Tokens.Skip(3)).ToList(), variables));
                }
                return;
            case "SELECT" when s[1].Kind == Kind.Variable && s[2].IsPunct("="):
                AssignSelect(s, variables, w, done);
                return;
            case "SELECT": case "INSERT": case "UPDATE": case "DELETE": case "CREATE": case "DROP": case "ALTER": case "WITH":
                Generic(s.Tokens, variables, w, done);
                return;
            default:
                if (firstInBatch && s.Tokens[0].IsName)
                {
                    ExecuteText(s.Tokens, variables, w, done);
                    return;
                }
                Generic(s.Tokens, variables, w, done);
                return;
        }
        w.Done(done, TdsWriter.DoneMore, 0);
    }

    private SqliteCommand Command(IList<Token> tokens, Variables variables)
    {
        var used = new HashSet<string>();
        string sql = Sql.Rewrite(tokens, variables, used);
        if (tokens.Any(t => t.Is("sysdatabases") || t.Is("sysfiles")))
        {
            RefreshSystemTables();
        }
        var cmd = new SqliteCommand(sql, connection, transaction);
        foreach (string name in used)
        {
            cmd.Parameters.AddWithValue("@" + name, ToSqlite(variables.Get(name)));
        }
        return cmd;
    }

    private static object ToSqlite(object value)
    {
        switch (value)
        {
            case null: return DBNull.Value;
            case bool b: return b ? 1L : 0L;
            case DateTime d: return d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            case decimal m: return (double)m;
            case float f: return (double)f;
            case Guid g: return g.ToString();
            default: return value;
        }
    }

    private void RefreshSystemTables()
    {
        Run("DELETE FROM temp.sysdatabases");
        foreach (var db in server.Databases())
        {
            Run("INSERT INTO temp.sysdatabases VALUES(@a, @b)", db.Key, Server.WindowsPath(db.Value));
        }
        Run("DELETE FROM temp.sysfiles");
        // sysfiles gets one row, fileid 1, whose name is the database name; SQL Server lists every
        // data and log file under its logical file name.
        Run("INSERT INTO temp.sysfiles VALUES(1, @a, @b)", database, Server.WindowsPath(server.DatabaseFile(database)));
    }

    private int Run(string sql, params object[] values)
    {
        using var cmd = new SqliteCommand(sql, connection, transaction);
        for (int i = 0; i < values.Length; i++)
        {
            cmd.Parameters.AddWithValue("@" + (char)('a' + i), values[i] ?? DBNull.Value);
        }
        try
        {
            return cmd.ExecuteNonQuery();
        }
        catch (SqliteException e) when (e.Message.Contains("no such table: __procs"))
        {
            return 0;
        }
    }

    private object Scalar(IList<Token> tokens, Variables variables)
    {
        using var cmd = Command(tokens, variables);
        object value = cmd.ExecuteScalar();
        return value is DBNull ? null : value;
    }

    private void Generic(IList<Token> tokens, Variables variables, TdsWriter w, byte done)
    {
        using var cmd = Command(tokens, variables);
        using var reader = cmd.ExecuteReader();
        if (reader.FieldCount == 0)
        {
            int curCmd = tokens[0].Is("INSERT") ? 0xC3 : tokens[0].Is("DELETE") ? 0xC4 : tokens[0].Is("UPDATE") ? 0xC5 : 0;
            w.Done(done, (ushort)(TdsWriter.DoneMore | (curCmd != 0 ? TdsWriter.DoneCount : 0)), curCmd != 0 ? reader.RecordsAffected : 0, curCmd);
            return;
        }
        var declared = new string[reader.FieldCount];
        for (int i = 0; i < declared.Length; i++)
        {
            try
            {
                declared[i] = reader.GetDataTypeName(i);
            }
            catch (InvalidOperationException)
            {
            }
        }
        var rows = new List<object[]>();
        while (reader.Read())
        {
            var row = new object[reader.FieldCount];
            reader.GetValues(row);
            rows.Add(row);
        }
        var columns = new List<Column>();
        for (int i = 0; i < declared.Length; i++)
        {
            string name = reader.GetName(i);
            columns.Add(new Column
            {
                Name = Regex.IsMatch(name, @"^[A-Za-z_@#][\w@#$]*$") ? name : "",
                Type = ColumnType(declared[i], rows.Select(r => r[i]).Where(v => !(v is DBNull)).ToList()),
            });
        }
        WriteRows(w, columns, rows);
        w.Done(done, TdsWriter.DoneMore | TdsWriter.DoneCount, rows.Count);
    }

    private static void WriteRows(TdsWriter w, List<Column> columns, List<object[]> rows)
    {
        foreach (object[] row in rows)
        {
            for (int i = 0; i < row.Length; i++)
            {
                row[i] = FromSqlite(columns[i].Type, row[i]);
            }
        }
        w.ColMetadata(columns);
        foreach (object[] row in rows)
        {
            w.Row(columns, row);
        }
    }

    /// <summary>The TDS type of a column: from its declared SQLite type, else from its values.</summary>
    private static TdsType ColumnType(string declared, List<object> values)
    {
        string d = (declared ?? "").ToLowerInvariant();
        if (d.Contains("bigint")) return TdsType.BigInt;
        if (d.Contains("int")) return TdsType.Int;
        if (d == "bit") return TdsType.Bit;
        if (d.Contains("float") || d.Contains("real") || d.Contains("double")) return TdsType.Float;
        if (d.Contains("decimal") || d.Contains("numeric") || d.Contains("money"))
        {
            byte scale = (byte)values.Select(v => (decimal.GetBits(Convert.ToDecimal(v, CultureInfo.InvariantCulture))[3] >> 16) & 0xFF).DefaultIfEmpty(0).Max();
            // Precision is always reported as 38 and scale as the largest scale among the returned
            // values, not the column's declared precision and scale.
            return TdsType.Decimal(38, scale);
        }
        if (d.Contains("date") || d.Contains("time")) return TdsType.DateTime;
        if (d.Contains("binary") || d.Contains("image") || d.Contains("blob")) return TdsType.VarBinaryMax;
        if (d.Length > 0 && d != "integer" && d != "real" && d != "text") return TdsType.NVarCharMax;
        object first = values.FirstOrDefault();
        if (first is long) return values.All(v => v is long l && l >= int.MinValue && l <= int.MaxValue) ? TdsType.Int : TdsType.BigInt;
        if (first is double) return TdsType.Float;
        if (first is byte[]) return TdsType.VarBinaryMax;
        return TdsType.NVarCharMax;
    }

    private static object FromSqlite(TdsType type, object value)
    {
        if (value is DBNull || value == null)
        {
            return null;
        }
        try
        {
            switch (type.Code)
            {
                case TdsType.IntN: return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case TdsType.BitN: return value is string s ? s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) : Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
                case TdsType.FloatN: return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                case TdsType.DecimalN: return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                case TdsType.DateTimeN: return DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                case TdsType.VarBinary: return value is byte[] ? value : System.Text.Encoding.UTF8.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                default: return value is byte[] bytes ? System.Text.Encoding.UTF8.GetString(bytes) : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
        catch (FormatException)
        {
            throw new SqlError(245, "Conversion failed when converting the value '" + value + "' to the column's type.");
        }
    }

    /// <summary>SELECT @a = expr, @b = expr [FROM ...]: the values of the last row go to the variables.</summary>
    private void AssignSelect(Statement s, Variables variables, TdsWriter w, byte done)
    {
        int end = 1;
        int depth = 0;
        while (end < s.Tokens.Count && !(depth == 0 && (s[end].Is("FROM") || s[end].Is("WHERE") || s[end].Is("ORDER") || s[end].Is("GROUP"))))
        {
            depth += s[end].IsPunct("(") ? 1 : s[end].IsPunct(")") ? -1 : 0;
            end++;
        }
        var targets = new List<string>();
        var query = new List<Token> { s.Tokens[0] };
        foreach (var item in Sql.SplitCommas(s.Tokens.Skip(1).Take(end - 1)))
        {
            if (item.Count < 3 || item[0].Kind != Kind.Variable || !item[1].IsPunct("="))
            {
                throw new SqlError(141, "A SELECT statement that assigns a value to a variable must not be combined with data-retrieval operations.", 15);
            }
            targets.Add(item[0].Value);
            if (query.Count > 1)
            {
                query.Add(new Token { Kind = Kind.Punct, Text = "," });
            }
            query.AddRange(item.Skip(2));
        }
        query.AddRange(s.Tokens.Skip(end));
        using var cmd = Command(query, variables);
        using var reader = cmd.ExecuteReader();
        int rows = 0;
        while (reader.Read())
        {
            rows++;
            for (int i = 0; i < targets.Count; i++)
            {
                variables.Set(targets[i], reader.GetValue(i));
            }
        }
        w.Done(done, TdsWriter.DoneMore | TdsWriter.DoneCount, rows);
    }

    private void CreateDatabase(Statement s)
    {
        string name = s[2].Value;
        int log = s.Tokens.FindIndex(t => t.Is("LOG"));
        int filename = s.Tokens.FindIndex(t => t.Is("FILENAME"));
        // Only a FILENAME before LOG is used; LOG ON, SIZE and growth clauses are not acted on,
        // and the database is a single SQLite file at that path.
        string file = filename > 0 && (log < 0 || filename < log) && s[filename + 2].Kind == Kind.String
            ? Server.LocalPath(s[filename + 2].Value)
            : Path.Combine(server.DataFolder, name + ".mdf");
        if (server.DatabaseFile(name) != null)
        {
            throw new SqlError(1801, "Database '" + name + "' already exists. Choose a different database name.");
        }
        if (!Directory.Exists(Path.GetDirectoryName(file)) || File.Exists(file))
        {
            throw new SqlError(5170, "Cannot create file '" + Server.WindowsPath(file) + "' because it already exists or its folder does not.");
        }
        using (var c = Server.Open(file))
        {
            Server.Execute(c, "PRAGMA user_version = 1");
        }
        server.SetDatabase(name, file);
    }

    private void DropDatabase(string name)
    {
        string file = server.DatabaseFile(name);
        if (file == null)
        {
            throw new SqlError(3701, "Cannot drop the database '" + name + "', because it does not exist or you do not have permission.", 11);
        }
        // Only this session's current database counts as in use; other sessions using it do not
        // block the drop as they would in SQL Server.
        if (string.Equals(name, "master", StringComparison.OrdinalIgnoreCase) || string.Equals(name, database, StringComparison.OrdinalIgnoreCase))
        {
            throw new SqlError(3702, "Cannot drop database \"" + name + "\" because it is currently in use.");
        }
        server.SetDatabase(name, null);
        File.Delete(file);
        File.Delete(file + "-journal");
    }

    private static string Disk(Statement s)
    {
        int disk = s.Tokens.FindIndex(t => t.Is("DISK"));
        if (disk < 0 || !s[disk + 1].IsPunct("=") || s[disk + 2].Kind != Kind.String)
        {
            throw new SqlError(102, "Incorrect syntax: the stand-in expects DISK = N'path'.", 15);
        }
        return s[disk + 2].Value;
    }

    /// <summary>BACKUP DATABASE name TO DISK = N'path': the backup is a copy of the database file.</summary>
    private void Backup(Statement s)
    {
        string file = server.DatabaseFile(s[2].Value) ?? throw new SqlError(911, "Database '" + s[2].Value + "' does not exist.");
        string target = Server.LocalPath(Disk(s));
        // An existing target file is replaced and WITH options are not read, whereas SQL Server
        // appends a new backup set to the device unless INIT or FORMAT is given.
        File.Delete(target);
        using var source = Server.Open(file);
        using var copy = Server.Open(target);
        source.BackupDatabase(copy);
    }

    /// <summary>RESTORE DATABASE name FROM DISK = N'path' [WITH MOVE 'x' TO 'file', REPLACE, ...].</summary>
    private void Restore(Statement s)
    {
        string name = s[2].Value;
        string backup = Disk(s);
        string source = Server.LocalPath(backup);
        if (!File.Exists(source))
        {
            throw new SqlError(3201, "Cannot open backup device '" + backup + "'. Operating system error 2(The system cannot find the file specified.).");
        }
        string existing = server.DatabaseFile(name);
        int with = s.Tokens.FindIndex(t => t.Is("WITH"));
        var options = with < 0 ? new List<List<Token>>() : Sql.SplitCommas(s.Tokens.Skip(with + 1));
        if (existing != null && !options.Any(o => o[0].Is("REPLACE")))
        {
            throw new SqlError(3154, "The backup set holds a backup of a database other than the existing '" + name + "' database.");
        }
        // Only the first MOVE is used and its logical name is not checked, and the backup is not
        // checked to hold this database, checks SQL Server makes.
        var move = options.FirstOrDefault(o => o[0].Is("MOVE") && o.Count >= 4);
        string target = move != null ? Server.LocalPath(move[3].Value) : existing ?? Path.Combine(server.DataFolder, name + ".mdf");
        if (existing != null && existing != target)
        {
            File.Delete(existing);
        }
        using (var from = Server.Open(source))
        using (var to = Server.Open(target))
        {
            from.BackupDatabase(to);
        }
        server.SetDatabase(existing == null ? name : server.CanonicalName(name), target);
    }

    private void CreateProcedure(Statement s)
    {
        int at = 2;
        string name = Sql.Name(s.Tokens, ref at);
        int body = s.Tokens.FindIndex(at, t => t.Is("AS"));
        if (body < 0)
        {
            throw new SqlError(156, "Incorrect syntax near the keyword 'PROCEDURE'.", 15);
        }
        // Procedures are rows of name, parameter text and body text in each database's __procs
        // table; the body is stored unchecked, so syntax errors appear only when it runs, whereas
        // SQL Server parses it at CREATE.
        Run("CREATE TABLE IF NOT EXISTS __procs(name TEXT PRIMARY KEY COLLATE NOCASE, params TEXT, body TEXT)");
        try
        {
            Run("INSERT INTO __procs VALUES(@a, @b, @c)", name, Sql.Text(s.Tokens.Skip(at).Take(body - at)), Sql.Text(s.Tokens.Skip(body + 1)));
        }
        catch (SqliteException)
        {
            throw new SqlError(2714, "There is already an object named '" + name + "' in the database.");
        }
    }

    /// <summary>EXEC name args: sp_configure, xp_cmdshell or a procedure of this database.</summary>
    private void ExecuteText(List<Token> tokens, Variables variables, TdsWriter w, byte done)
    {
        int at = 0;
        string name = Sql.Name(tokens, ref at) ?? throw new SqlError(102, "Incorrect syntax near 'EXEC'.", 15);
        var args = new List<Parameter>();
        foreach (var arg in Sql.SplitCommas(tokens.Skip(at)))
        {
            bool named = arg.Count > 2 && arg[0].Kind == Kind.Variable && arg[1].IsPunct("=");
            var expression = arg.Skip(named ? 2 : 0).Where(t => !t.Is("OUTPUT") && !t.Is("OUT")).ToList();
            object value = Scalar(new[] { new Token { Kind = Kind.Word, Text = "SELECT " } }.Concat(expression).ToList(), variables);
            args.Add(new Parameter { Name = named ? arg[0].Text : "", Value = value });
        }
        switch (name.ToLowerInvariant())
        {
            case "sp_configure":
                string option = Convert.ToString(args[0].Value);
                int value = Convert.ToInt32(args[1].Value);
                int old = server.Configure(option, value);
                w.Message(0xAB, 15457, 0, "Configuration option '" + option + "' changed from " + old + " to " + value + ". Run the RECONFIGURE statement to install.");
                w.Done(done, TdsWriter.DoneMore, 0);
                break;
            case "xp_cmdshell":
                CommandShell(Convert.ToString(args[0].Value), w, done);
                break;
            default:
                RunProcedure(name, args, new Variables(), w);
                w.Done(done, TdsWriter.DoneMore, 0);
                break;
        }
    }

    /// <summary>xp_cmdshell: the command line goes to cmd.exe (the stand-in on PATH); its output comes back as rows.</summary>
    private void CommandShell(string command, TdsWriter w, byte done)
    {
        if (!server.IsOn("xp_cmdshell"))
        {
            throw new SqlError(15281, "SQL Server blocked access to procedure 'sys.xp_cmdshell' of component 'xp_cmdshell' because this component is turned off as part of the security configuration for this server.");
        }
        // The command goes to cmd.exe's standard input followed by exit, not as a cmd /c argument,
        // and only standard output is read, so error output does not come back as rows as it does
        // in SQL Server.
        var info = new ProcessStartInfo("cmd.exe") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        using var process = Process.Start(info);
        process.StandardInput.WriteLine(command);
        process.StandardInput.WriteLine("exit");
        process.StandardInput.Close();
        var rows = new List<object[]>();
        for (string line = process.StandardOutput.ReadLine(); line != null; line = process.StandardOutput.ReadLine())
        {
            rows.Add(new object[] { line });
        }
        process.WaitForExit();
        rows.Add(new object[] { null });
        WriteRows(w, new List<Column> { new Column { Name = "output", Type = TdsType.NVarCharMax } }, rows);
        w.Done(done, TdsWriter.DoneMore | TdsWriter.DoneCount, rows.Count);
    }

    /// <summary>Runs a stored procedure; its parameters are bound by name, else by position.</summary>
    private void RunProcedure(string name, List<Parameter> args, Variables variables, TdsWriter w)
    {
        string declaration = null, body = null;
        try
        {
            using var cmd = new SqliteCommand("SELECT params, body FROM __procs WHERE name = @a", connection, transaction);
            cmd.Parameters.AddWithValue("@a", name);
            using var reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                declaration = reader.GetString(0);
                body = reader.GetString(1);
            }
        }
        catch (SqliteException)
        {
        }
        if (body == null)
        {
            throw new SqlError(2812, "Could not find stored procedure '" + name + "'.");
        }
        var lexed = Sql.Lex(declaration);
        if (lexed.Count > 1 && lexed[0].IsPunct("(") && lexed[lexed.Count - 1].IsPunct(")"))
        {
            lexed = lexed.Skip(1).Take(lexed.Count - 2).ToList();
        }
        var declared = Sql.SplitCommas(lexed);
        int position = 0;
        foreach (var parameter in declared)
        {
            var tokens = parameter;
            if (tokens[0].Kind != Kind.Variable)
            {
                continue;
            }
            string parameterName = tokens[0].Value;
            // A named argument that matches no declared parameter is ignored here, where SQL
            // Server raises an error; position advances over every declared parameter, so a
            // positional argument after named ones binds by its own index.
            Parameter given = args.FirstOrDefault(a => a.Name.Length > 0 && string.Equals(a.Name.TrimStart('@'), parameterName, StringComparison.OrdinalIgnoreCase))
                ?? (position < args.Count && args[position].Name.Length == 0 ? args[position] : null);
            position++;
            int eq = tokens.FindIndex(t => t.IsPunct("="));
            object value = given != null ? given.Value : eq > 0 ? Scalar(new[] { new Token { Kind = Kind.Word, Text = "SELECT " } }.Concat(tokens.Skip(eq + 1).Where(t => !t.Is("OUTPUT") && !t.Is("OUT"))).ToList(), new Variables()) : null;
            variables.Set(parameterName, value);
        }
        RunBatch(body, variables, w, TdsWriter.DoneInProcToken);
        foreach (Parameter arg in args)
        {
            // Values are copied back into args for every named argument, OUTPUT or not, and
            // ExecuteText discards args afterwards, so EXEC p @x = @y OUTPUT leaves the caller's
            // @y unchanged, unlike SQL Server.
            if (arg.Name.Length > 0 && variables.Has(arg.Name))
            {
                arg.Value = variables.Get(arg.Name);
            }
        }
    }
}
