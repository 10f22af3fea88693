// Stand-in for SQL-DMO, the SQL Server COM library (SQLDMO namespace) that does not exist off
// Windows. It holds only the types and members Obnoza.FC calls, and does each job by sending
// T-SQL through System.Data.SqlClient to the server it connected to.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace SQLDMO
{
    public enum SQLDMO_EXEC_TYPE { SQLDMOExec_Default = 0 }

    public enum SQLDMO_GROWTH_TYPE { SQLDMOGrowth_MB = 0 }

    public enum SQLDMO_RESTORE_TYPE { SQLDMORestore_Database = 0 }

    public class SQLServer
    {
        internal SqlConnection Connection;

        public void Connect(string serverName, string login, string password)
        {
            Connection = new SqlConnection(new SqlConnectionStringBuilder
            {
                DataSource = serverName, UserID = login, Password = password, Pooling = false
            }.ConnectionString);
            Connection.Open();
        }

        public void DisConnect()
        {
            if (Connection != null)
            {
                Connection.Close();
            }
        }

        public Registry Registry
        {
            get { return new Registry(this); }
        }

        public Databases Databases
        {
            get { return new Databases(this); }
        }

        internal object Scalar(string database, string sql, params SqlParameter[] parameters)
        {
            Connection.ChangeDatabase(database);
            using (SqlCommand cmd = new SqlCommand(sql, Connection))
            {
                cmd.Parameters.AddRange(parameters);
                return cmd.ExecuteScalar();
            }
        }
    }

    public class SQLServerClass : SQLServer { }

    public class SQLServer2 : SQLServer { }

    public class SQLServer2Class : SQLServer2 { }

    public class Registry
    {
        private readonly SQLServer server;

        internal Registry(SQLServer server)
        {
            this.server = server;
        }

        /// <summary>The folder that holds master's data file.</summary>
        public string SQLDataRoot
        {
            get
            {
                string file = (string)server.Scalar("master", "SELECT filename FROM sysfiles");
                return file.Substring(0, file.LastIndexOf('\\'));
            }
        }
    }

    public class Databases
    {
        private readonly SQLServer server;

        internal Databases(SQLServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// Only the first data file and the first log file become file specs, and their Size,
        /// FileGrowth, growth type and PrimaryFile are not sent, so the server's defaults apply;
        /// SQL-DMO creates every listed file with those settings.
        /// </summary>
        public void Add(Database database)
        {
            string sql = "CREATE DATABASE " + Quote(database.Name);
            if (database.FileGroups.Primary.DBFiles.Files.Count > 0)
            {
                DBFile file = database.FileGroups.Primary.DBFiles.Files[0];
                sql += " ON " + FileSpec(file.Name, file.PhysicalName);
            }
            if (database.TransactionLog.LogFiles.Files.Count > 0)
            {
                LogFile log = database.TransactionLog.LogFiles.Files[0];
                sql += " LOG ON " + FileSpec(log.Name, log.PhysicalName);
            }
            server.Scalar("master", sql);
            database.Server = server;
        }

        public Database Item(object name, object owner)
        {
            string dbName = Convert.ToString(name);
            object found = server.Scalar("master", "SELECT name FROM sysdatabases WHERE name = @name",
                new SqlParameter("@name", dbName));
            if (found == null)
            {
                throw new ArgumentException("Database '" + dbName + "' does not exist.");
            }
            return new DatabaseClass { Name = dbName, Server = server };
        }

        private static string FileSpec(string name, string physicalName)
        {
            return "(NAME = N'" + name.Replace("'", "''") + "', FILENAME = N'" + physicalName.Replace("'", "''") + "')";
        }

        internal static string Quote(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }
    }

    public class Database
    {
        internal SQLServer Server;
        private readonly FileGroups fileGroups = new FileGroups();
        private readonly TransactionLog transactionLog = new TransactionLog();

        public string Name { get; set; }

        public FileGroups FileGroups
        {
            get { return fileGroups; }
        }

        public TransactionLog TransactionLog
        {
            get { return transactionLog; }
        }

        public void ExecuteImmediate(string command, SQLDMO_EXEC_TYPE executionType, int length)
        {
            Server.Scalar(Name, command.Substring(0, Math.Min(length, command.Length)));
        }
    }

    public class DatabaseClass : Database { }

    public class FileGroups
    {
        internal readonly FileGroup Primary = new FileGroup();

        /// <summary>
        /// The name is ignored and the primary group comes back, unlike SQL-DMO, where the name
        /// selects the file group.
        /// </summary>
        public FileGroup Item(object name)
        {
            return Primary;
        }
    }

    public class FileGroup
    {
        private readonly DBFiles dbFiles = new DBFiles();

        public DBFiles DBFiles
        {
            get { return dbFiles; }
        }
    }

    public class DBFiles
    {
        internal readonly List<DBFile> Files = new List<DBFile>();

        public void Add(DBFile file)
        {
            Files.Add(file);
        }
    }

    public class DBFile
    {
        public string Name { get; set; }
        public string PhysicalName { get; set; }
        public bool PrimaryFile { get; set; }
        public int Size { get; set; }
        public SQLDMO_GROWTH_TYPE FileGrowthType { get; set; }
        public int FileGrowth { get; set; }
    }

    public class DBFileClass : DBFile { }

    public class LogFile
    {
        public string Name { get; set; }
        public string PhysicalName { get; set; }
        public int Size { get; set; }
    }

    public class LogFileClass : LogFile { }

    public class TransactionLog
    {
        private readonly LogFiles logFiles = new LogFiles();

        public LogFiles LogFiles
        {
            get { return logFiles; }
        }
    }

    public class LogFiles
    {
        internal readonly List<LogFile> Files = new List<LogFile>();

        public void Add(LogFile file)
        {
            Files.Add(file);
        }
    }

    public class Restore
    {
        public SQLDMO_RESTORE_TYPE Action { get; set; }
        public string Database { get; set; }
        public bool ReplaceDatabase { get; set; }
        public string Files { get; set; }
        public bool UnloadTapeAfter { get; set; }

        /// <summary>
        /// Action and UnloadTapeAfter are not read, so only a full database restore is sent, while
        /// SQL-DMO also restores files or logs according to Action.
        /// </summary>
        public void SQLRestore(SQLServer server)
        {
            string sql = "RESTORE DATABASE " + Databases.Quote(Database) + " FROM DISK = N'" + Files.Replace("'", "''") + "'";
            if (ReplaceDatabase)
            {
                sql += " WITH REPLACE";
            }
            server.Scalar("master", sql);
        }
    }

    public class RestoreClass : Restore { }
}
