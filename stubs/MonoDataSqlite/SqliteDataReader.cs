// Stand-in for Mono.Data.Sqlite.SqliteDataReader: a thin adapter over Microsoft.Data.Sqlite.SqliteDataReader
// with the members the config readers call (Read, the typed getters by column index, Close, Dispose).
using System;

namespace Mono.Data.Sqlite
{
    public class SqliteDataReader : IDisposable
    {
        readonly Microsoft.Data.Sqlite.SqliteDataReader inner;

        internal SqliteDataReader(Microsoft.Data.Sqlite.SqliteDataReader reader)
        {
            inner = reader;
        }

        public bool Read()
        {
            return inner.Read();
        }

        public short GetInt16(int i)
        {
            return inner.GetInt16(i);
        }

        public int GetInt32(int i)
        {
            return inner.GetInt32(i);
        }

        public float GetFloat(int i)
        {
            return inner.GetFloat(i);
        }

        public string GetString(int i)
        {
            return inner.GetString(i);
        }

        public bool GetBoolean(int i)
        {
            return inner.GetBoolean(i);
        }

        public void Close()
        {
            inner.Close();
        }

        public void Dispose()
        {
            inner.Dispose();
        }
    }
}
