using System;
using System.Data;
using System.IO;
using Microsoft.Data.Sqlite;

namespace Telegreeting.Utils
{
    /// <summary>
    /// Runs SQL on telegreeting.db, which lives beside the program as telegreeting.ini does
    /// </summary>
    public static class DbHelperSQLite
    {
        private static readonly string connectionString = "Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "telegreeting.db");

        static DbHelperSQLite()
        {
            ExecuteSql("CREATE TABLE IF NOT EXISTS devices (id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, address TEXT, type TEXT, password TEXT);");
        }

        private static SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection(connectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// True when the query returns a row
        /// </summary>
        public static bool Exists(string strSql)
        {
            using (SqliteDataReader reader = ExecuteReader(strSql))
            {
                return reader.Read();
            }
        }

        /// <summary>
        /// Runs a statement and returns the number of rows affected
        /// </summary>
        public static int ExecuteSql(string SQLString)
        {
            using (SqliteConnection connection = Open())
            using (SqliteCommand cmd = new SqliteCommand(SQLString, connection))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs a query; closing the reader closes its connection
        /// </summary>
        public static SqliteDataReader ExecuteReader(string strSQL)
        {
            // The command stays undisposed: disposing it would close the reader.
            SqliteCommand cmd = new SqliteCommand(strSQL, Open());
            return cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }
    }
}
