// Stand-in for the System.Data.SQLite library (SQLiteConnection, SQLiteCommand, SQLiteParameter,
// SQLiteParameterCollection, SQLiteDataReader): only the members the parts call, each handed on to
// Mono's Mono.Data.Sqlite, which does the work over Debian's libsqlite3.
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
    /// <summary>
    /// Unlike System.Data.SQLite, whose SQLiteConnection derives from DbConnection and is
    /// disposable, this class is neither, so it cannot be used as an IDbConnection or in a using
    /// statement; Close is the only way to release it.
    /// </summary>
    public class SQLiteConnection
    {
        internal readonly SqliteConnection Inner;

        public SQLiteConnection(string connectionString) { Inner = new SqliteConnection(connectionString); }

        public void Open() { Inner.Open(); }

        public void Close() { Inner.Close(); }

        public ConnectionState State { get { return Inner.State; } }

        public SQLiteCommand CreateCommand() { return new SQLiteCommand { Connection = this }; }
    }

    public class SQLiteCommand
    {
        internal readonly SqliteCommand Inner = new SqliteCommand();
        private SQLiteConnection m_connection;

        public SQLiteCommand() { Parameters = new SQLiteParameterCollection(Inner.Parameters); }

        public string CommandText { get { return Inner.CommandText; } set { Inner.CommandText = value; } }

        public CommandType CommandType { get { return Inner.CommandType; } set { Inner.CommandType = value; } }

        public SQLiteConnection Connection
        {
            get { return m_connection; }
            set { m_connection = value; Inner.Connection = value == null ? null : value.Inner; }
        }

        public SQLiteParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery() { return Inner.ExecuteNonQuery(); }

        public object ExecuteScalar() { return Inner.ExecuteScalar(); }

        public SQLiteDataReader ExecuteReader() { return new SQLiteDataReader(Inner.ExecuteReader()); }
    }

    public class SQLiteParameter
    {
        internal readonly SqliteParameter Inner;

        internal SQLiteParameter(SqliteParameter inner) { Inner = inner; }

        public object Value { get { return Inner.Value; } set { Inner.Value = value; } }
    }

    public class SQLiteParameterCollection
    {
        private readonly SqliteParameterCollection m_inner;
        private readonly List<SQLiteParameter> m_items = new List<SQLiteParameter>();

        internal SQLiteParameterCollection(SqliteParameterCollection inner) { m_inner = inner; }

        public SQLiteParameter Add(string parameterName, DbType parameterType)
        {
            SQLiteParameter p = new SQLiteParameter(m_inner.Add(parameterName, parameterType));
            m_items.Add(p);
            return p;
        }

        public SQLiteParameter AddWithValue(string parameterName, object value)
        {
            SQLiteParameter p = new SQLiteParameter(m_inner.AddWithValue(parameterName, value));
            m_items.Add(p);
            return p;
        }

        public SQLiteParameter this[int index] { get { return m_items[index]; } }
    }

    public class SQLiteDataReader
    {
        private readonly SqliteDataReader m_inner;

        internal SQLiteDataReader(SqliteDataReader inner) { m_inner = inner; }

        public bool HasRows { get { return m_inner.HasRows; } }

        public bool Read() { return m_inner.Read(); }

        public bool IsDBNull(int i) { return m_inner.IsDBNull(i); }

        public byte GetByte(int i) { return m_inner.GetByte(i); }

        public int GetInt32(int i) { return m_inner.GetInt32(i); }

        public string GetString(int i) { return m_inner.GetString(i); }

        public DateTime GetDateTime(int i) { return m_inner.GetDateTime(i); }

        public void Close() { m_inner.Close(); }
    }
}
