// Stand-in for Mono.Data.Sqlite (the SQLite ADO.NET provider that ships with Unity/Mono):
// a thin adapter over the NuGet package Microsoft.Data.Sqlite.
using System;

namespace Mono.Data.Sqlite
{
    public class SqliteConnection : IDisposable
    {
        internal readonly Microsoft.Data.Sqlite.SqliteConnection inner;

        // Mono takes "URI=file:<path>" as well as "Data Source=<path>"; the former is turned into the latter.
        public SqliteConnection(string connectionString)
        {
            string cs = connectionString ?? string.Empty;
            if (cs.StartsWith("URI=file:", StringComparison.OrdinalIgnoreCase))
            {
                cs = "Data Source=" + cs.Substring("URI=file:".Length);
            }
            inner = new Microsoft.Data.Sqlite.SqliteConnection(cs);
        }

        public void Open()
        {
            inner.Open();
        }

        public void Close()
        {
            inner.Close();
        }

        public SqliteCommand CreateCommand()
        {
            return new SqliteCommand(inner.CreateCommand());
        }

        public void Dispose()
        {
            inner.Dispose();
        }
    }
}
