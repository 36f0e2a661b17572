// Stand-in for the OleDb provider (Access over Jet), which this host does not have: only the members
// that the site's database helper calls, handing the work on to SQLite through Mono.Data.Sqlite.
// "Data Source" of the connection string names the database file; "select top N ..." is rewritten to
// "select ... limit N", and all other SQL passes through unchanged.
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal class OleDbConnection
    {
        internal SqliteConnection sqlite;

        public OleDbConnection(string connectionString)
        {
            string file = Regex.Match(connectionString, @"Data Source=([^;]+)", RegexOptions.IgnoreCase).Groups[1].Value;
            sqlite = new SqliteConnection("Data Source=" + file + ";Version=3;Default Timeout=30");
        }

        public ConnectionState State { get { return sqlite.State; } }
        public void Open() { sqlite.Open(); }
        public void Close() { sqlite.Close(); }
    }

    internal class OleDbCommand
    {
        internal SqliteCommand sqlite;

        public OleDbCommand(string sql, OleDbConnection connection)
        {
            sqlite = new SqliteCommand(JetToSqlite(sql), connection.sqlite);
        }

        static string JetToSqlite(string sql)
        {
            Match top = Regex.Match(sql, @"^\s*select\s+top\s+(\d+)\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return top.Success ? "select " + top.Groups[2].Value + " limit " + top.Groups[1].Value : sql;
        }

        public SqliteParameterCollection Parameters { get { return sqlite.Parameters; } }
        public OleDbDataReader ExecuteReader() { return new OleDbDataReader(sqlite.ExecuteReader()); }
        public object ExecuteScalar() { return sqlite.ExecuteScalar(); }
        public int ExecuteNonQuery() { return sqlite.ExecuteNonQuery(); }
    }

    internal class OleDbDataReader : IDisposable
    {
        SqliteDataReader sqlite;

        internal OleDbDataReader(SqliteDataReader reader) { sqlite = reader; }

        public object this[string name] { get { return sqlite[name]; } }
        public bool Read() { return sqlite.Read(); }
        public void Close() { sqlite.Close(); }
        public void Dispose() { sqlite.Dispose(); }
    }

    internal class OleDbDataAdapter
    {
        SqliteDataAdapter sqlite;

        public OleDbDataAdapter(OleDbCommand command) { sqlite = new SqliteDataAdapter(command.sqlite); }

        public int Fill(DataSet dataSet) { return sqlite.Fill(dataSet); }
    }
}
