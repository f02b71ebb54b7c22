// Stand-in for Mono.Data.Sqlite.SqliteCommand: a thin adapter over Microsoft.Data.Sqlite.SqliteCommand.
namespace Mono.Data.Sqlite
{
    public class SqliteCommand
    {
        readonly Microsoft.Data.Sqlite.SqliteCommand inner;

        /// <summary>
        /// Internal, unlike Mono's public constructors: only CreateCommand makes one.
        /// </summary>
        internal SqliteCommand(Microsoft.Data.Sqlite.SqliteCommand cmd)
        {
            inner = cmd;
        }

        public string CommandText
        {
            get { return inner.CommandText; }
            set { inner.CommandText = value; }
        }

        public SqliteDataReader ExecuteReader()
        {
            return new SqliteDataReader(inner.ExecuteReader());
        }
    }
}
