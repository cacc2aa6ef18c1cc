using System;
using System.Linq;
using System.Reflection;
using Npgsql;
using WpfPostgresql.Model;
using WpfPostgresql.ViewModel;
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
            .GetField("Connection", BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();

        public static void Empty()
        {
            Scalar("truncate tovar, magzin, voditel, posilka, magzin_tovar, tovar_posilka, posilka_voditel, posilka_magzin restart identity");
        }

        public static int Shop(string name, string addres)
        {
            return Scalar("insert into magzin (name, addres) values ($1, $2) returning id", name, addres);
        }

        public static int Driver(string name)
        {
            return Scalar("insert into voditel (name) values ($1) returning id", name);
        }

        public static int Goods(string name, int n)
        {
            return Scalar("insert into tovar (colichestvo, name, skladid) values ($1, $2, 1) returning id", n, name);
        }

        public static void PutInShop(int shop, int tovar)
        {
            Scalar("insert into magzin_tovar values ($1, $2)", shop, tovar);
        }

        /// <summary>
        /// Sends one free goods item to the shop with the driver, as a user does on PosilkaPage.
        /// </summary>
        public static void SendParcel(string goods, int shop, int driver)
        {
            var vm = new PosilkaViewModel();
            vm.SelectedTovar = vm.Tovars.Single(t => t.Name == goods);
            vm.SelectedMagaz = vm.Magazins.Single(m => m.ID == shop);
            vm.SelectedVoditel = vm.Voditels.Single(v => v.ID == driver);
            vm.AddCommand.Execute(null);
            vm.SendCommand.Execute(null);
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
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }
    }
}
