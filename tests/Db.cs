using System;
using System.Reflection;
using Npgsql;
using WpfPostgresql.Model;
using Xunit;

// There is one database, so test classes must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WpfPostgresql.Tests
{
    /// <summary>
    /// Test data in the kursovik database, through the program's own connection string.
    /// </summary>
    static class Db
    {
        private static readonly string Connection = (string)typeof(Databases)
            .GetField("Connetction", BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();

        public static void Empty()
        {
            Scalar("truncate tovar, magzin, voditel, posilka, magzin_tovar, tovar_posilka, posilka_voditel, posilka_magzin restart identity");
        }

        /// <summary>
        /// Runs sql with the values as $1, $2, ... and returns the first column of the first row,
        /// such as the ID of "insert ... returning id".
        /// </summary>
        public static int Scalar(string sql, params object[] values)
        {
            using (var connection = new NpgsqlConnection(Connection))
            {
                connection.Open();
                var command = new NpgsqlCommand(sql, connection);
                foreach (var value in values)
                    command.Parameters.Add(new NpgsqlParameter { Value = value });
                return Convert.ToInt32(command.ExecuteScalar() ?? 0);
            }
        }
    }
}
