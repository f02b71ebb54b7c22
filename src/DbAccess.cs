using UnityEngine;
using Mono.Data.Sqlite;

/// <summary>
/// An open connection to a SQLite file and the queries the config readers run on it.
/// </summary>
public class DbAccess
{
	SqliteConnection dbConnection;

	public DbAccess(string connectionString)
	{
		dbConnection = new SqliteConnection(connectionString);
		dbConnection.Open();
	}

	public SqliteDataReader ExecuteQuery(string sqlQuery)
	{
		SqliteCommand dbCommand = dbConnection.CreateCommand();
		dbCommand.CommandText = sqlQuery;
		return dbCommand.ExecuteReader();
	}

	public SqliteDataReader ReadFullTable(string tableName)
	{
		return ExecuteQuery("SELECT * FROM " + tableName);
	}

	public void CloseSqlConnection()
	{
		if (dbConnection != null)
		{
			dbConnection.Close();
			dbConnection.Dispose();
		}
		dbConnection = null;
	}
}
