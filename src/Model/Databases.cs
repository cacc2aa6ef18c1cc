/*
 * Static data access to a PostgreSQL database through Npgsql, covering goods (tovar), shops
 * (magzin), parcels (posilka), drivers (voditel) and the link tables that join them. Each method
 * that talks to the database builds a fresh connection from the shared connection string, runs its
 * command and closes the connection in a finally block, so no connection or other state is kept
 * between calls. Readers map columns by position into the nested row classes, and writers print
 * the affected row count to the console. Removing a parcel chains the three link-table deletions
 * before the parcel row itself is deleted. CreateNewPosilka supplies the id of a new parcel row,
 * and the link rows that point at a parcel carry such an id.
 */
using System.Collections.Generic;
using Npgsql;
using WpfPostgresql.ViewModel;

namespace WpfPostgresql.Model
{
    class Databases
    {

        /// <summary>
        /// Shared by every method; each call creates a new NpgsqlConnection from this string
        /// instead of reusing an open one.
        /// </summary>
        private const string Connection = "Server=127.0.0.1;Port=5432;User Id=postgres;Password=<PASSWORD>;Database=kursovik;";

        /// <summary>
        /// One row of tovar plus view-side data: ID, N, Name and SkladID are read from columns 0 to
        /// 3 in that order, and N is the colichestvo column that AddTovar and AddColTovarById
        /// write.
        /// </summary>
        public class Tovar
        {
            public int ID { get; set; }
            public int N { get; set; }
            public string Name { get; set; }
            public int SkladID { get; set; }

            /// <summary>
            /// Only GetTovarListByMagazId sets ParentMagazVm, while GetTovarList and
            /// GetTovarListWithoutAddedInMagaz set ParentVm; GetTovarListByPosilkaId leaves both
            /// null, so code reading these must allow for null.
            /// </summary>
            public MagazinsViewModel ParentMagazVm { get; set; }
            public SkladViewModel ParentVm { get; set; }
            /// <summary>
            /// Nothing in this file assigns or reads AddedN, so loaded goods keep its default of 0.
            /// </summary>
            public int AddedN { get; set; }
        }

        /// <summary>
        /// Row of magzin, with columns 0, 1 and 2 mapped to ID, Name and Address.
        /// </summary>
        public class Magaz
        {
            public int ID { get; set; }
            public string Name { get; set; }
            public string Address { get; set; }
        }

        /// <summary>
        /// Row of posilka, with id and name at positions 0 and 1.
        /// </summary>
        public class Posilka
        {
            public int ID { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Row of voditel, with id and name at positions 0 and 1.
        /// </summary>
        public class Voditel
        {
            public int ID { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// This type and the three link types after it carry only the pair of ids that the matching
        /// Add method writes; no method here reads them back.
        /// </summary>
        public class TovarPosilka
        {
            public int TovarID { get; set; }
            public int PosilkaID { get; set; }
        }

        public class PosilkaVoditel
        {
            public int PosilkaID { get; set; }
            public int VoditelID { get; set; }
        }

        public class PosilkaMagazin
        {
            public int PosilkaID { get; set; }
            public int MagazinID { get; set; }
        }

        public class MagzinTovar
        {
            public int MagazinID { get; set; }
            public int TovarID { get; set; }
        }

        /// <summary>
        /// Loads every good sorted by name and stamps each with parentVm. A database null in any
        /// mapped column makes its cast throw; the finally block still closes the connection, and
        /// no list is returned.
        /// </summary>
        public static List<Tovar> GetTovarList(SkladViewModel parentVm)
        {
            var list = new List<Tovar>();
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            // "select *" relies on the column order id, colichestvo, name, skladid; adding or
            // reordering tovar columns shifts the indexes used below.
            var command = new NpgsqlCommand("select * from tovar order by name", connection);
            try
            {
                var dr = command.ExecuteReader();
                while (dr.Read())
                {
                    list.Add(new Tovar
                    {
                        ParentVm = parentVm,
                        ID = (int)dr[0],
                        N = (int)dr[1],
                        Name = (string)dr[2],
                        SkladID = (int)dr[3]
                    });
                }
            }
            finally
            {
                connection.Close();
            }
            return list;
        }

        /// <summary>
        /// Works like GetTovarList but keeps only goods whose id appears in no magzin_tovar row for
        /// any shop. After AddMagzinTovar links a good, it drops out of this list until
        /// DeleteTovarInMagazinById removes that link again.
        /// </summary>
        public static List<Tovar> GetTovarListWithoutAddedInMagaz(SkladViewModel parentVm)
        {
            var list = new List<Tovar>();
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            var command = new NpgsqlCommand("select * from tovar where id not in (select tovarid from magzin_tovar) order by name", connection);
            try
            {
                var dr = command.ExecuteReader();
                while (dr.Read())
                {
                    list.Add(new Tovar
                    {
                        ParentVm = parentVm,
                        ID = (int)dr[0],
                        N = (int)dr[1],
                        Name = (string)dr[2],
                        SkladID = (int)dr[3]
                    });
                }
            }
            finally
            {
                connection.Close();
            }
            return list;
        }

        /// <summary>
        /// No id column is listed, so the new row's id comes from the table's default; post.ID is
        /// neither sent nor updated.
        /// </summary>
        public static void AddTovar(Tovar post)
        {
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            // N and SkladID are written into the SQL text as numbers, while the name is passed as
            // the @name parameter.
            NpgsqlCommand command = new NpgsqlCommand("insert into tovar (colichestvo, name, skladid) values(" + post.N + ",@name," + post.SkladID + ")", connection);
            // A null Name is stored as an empty string: Name = null with N = 4 and SkladID = 2
            // inserts the values 4, '' and 2.
            command.Parameters.AddWithValue("@name", post.Name ?? string.Empty);
            try
            {
                int n = command.ExecuteNonQuery();
                System.Console.WriteLine("It was added {0} lines in table table1", n);
            }
            finally
            {
                connection.Close();
            }
        }


        /// <summary>
        /// Deletes the good row with this id and prints 0 when none matches; rows in magzin_tovar
        /// and tovar_posilka that hold the id are left as they are.
        /// </summary>
        public static void DeleteTovarById(int id)
        {
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            NpgsqlCommand command = new NpgsqlCommand("delete from tovar where(id = " + id + ")", connection);
            try
            {
                int n = command.ExecuteNonQuery();
                System.Console.WriteLine("It was added {0} lines in table table1", n);
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Removes every shop link of the given good id, whichever shop holds it, so the good
        /// reappears in GetTovarListWithoutAddedInMagaz; the tovar row itself stays.
        /// </summary>
        public static void DeleteTovarInMagazinById(int id)
        {
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            NpgsqlCommand command = new NpgsqlCommand("delete from magzin_tovar where(tovarid = " + id + ")", connection);
            try
            {
                int n = command.ExecuteNonQuery();
                System.Console.WriteLine("It was added {0} lines in table table1", n);
            }
            finally
            {
                connection.Close();
            }
        }



        /// <summary>
        /// Changes stock in one UPDATE relative to the stored value: a count of 5 with col 3
        /// becomes 8, and with col -2 becomes 3. An unknown id matches no row, and the printed
        /// count is 0.
        /// </summary>
        public static void AddColTovarById(int id, int col)
        {
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            NpgsqlCommand command = new NpgsqlCommand("UPDATE tovar SET colichestvo = colichestvo+" + col + " WHERE id = " + id, connection);
            try
            {
                int n = command.ExecuteNonQuery();
                System.Console.WriteLine("It was added {0} lines in table table1", n);
            }
            finally
            {
                connection.Close();
            }
        }


        /// <summary>
        /// Loads all shops sorted by name and reads columns 0 to 2 into ID, Name and Address.
        /// </summary>
        public static List<Magaz> GetMagazList()
        {
            var list = new List<Magaz>();
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            var command = new NpgsqlCommand("select * from magzin order by name", connection);
            try
            {
                var dr = command.ExecuteReader();
                while (dr.Read())
                {
                    list.Add(new Magaz
                    {
                        ID = (int)dr[0],
                        Name = (string)dr[1],
                        Address = (string)dr[2],
                    });
                }
            }
            finally
            {
                connection.Close();
            }
            return list;
        }



        /// <summary>
        /// Loads all drivers sorted by name, reading id and name from columns 0 and 1.
        /// </summary>
        public static List<Voditel> GetVoditelList()
        {
            var list = new List<Voditel>();
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            var command = new NpgsqlCommand("select * from voditel order by name", connection);
            try
            {
                var dr = command.ExecuteReader();
                while (dr.Read())
                {
                    list.Add(new Voditel
                    {
                        ID = (int)dr[0],
                        Name = (string)dr[1]
                    });
                }
            }
            finally
            {
                connection.Close();
            }
            return list;
        }

        /// <summary>
        /// Adds one goods-to-parcel link row; nothing here checks whether the same pair already
        /// exists.
        /// </summary>
        public static void AddTovarPosilka(TovarPosilka post)
        {
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            NpgsqlCommand command = new NpgsqlCommand("insert into tovar_posilka (tovarid, posilkaid) values(" + post.TovarID + "," + post.PosilkaID + ")", connection);
            try
            {
                int n = command.ExecuteNonQuery();
                System.Console.WriteLine("It was added {0} lines in table table1", n);
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Goods in one parcel, found through tovar_posilka. Because of the IN subquery each good
        /// appears once even if it is linked twice. There is no ORDER BY, and neither parent view
        /// model is set.
        /// </summary>
        public static List<Tovar> GetTovarListByPosilkaId(int id)
        {
            var list = new List<Tovar>();
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            var command = new NpgsqlCommand("select * from tovar where id in (select tovarid from tovar_posilka where posilkaid = " + id + ")", connection);
            try
            {
                var dr = command.ExecuteReader();
                while (dr.Read())
                {
                    list.Add(new Tovar
                    {
                        ParentVm = null,
                        ID = (int)dr[0],
                        N = (int)dr[1],
                        Name = (string)dr[2],
                        SkladID = (int)dr[3]
                    });
                }
            }
            finally
            {
                connection.Close();
            }
            return list;
        }

        /// <summary>
        /// Deletes all goods links of one parcel; DeletePosilkaByPosilkaID runs it as its first
        /// step.
        /// </summary>
        public static void DeleteTovarPosilkaByPosilkaID(int id)
        {
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            NpgsqlCommand command = new NpgsqlCommand("delete from tovar_posilka where posilkaID = " + id , connection);
            try
            {
                int n = command.ExecuteNonQuery();
                System.Console.WriteLine("It was added {0} lines in table table1", n);
            }
            finally
            {
                connection.Close();
            }
        }


        /// <summary>
        /// Goods assigned to one shop through magzin_tovar, sorted by name, each tagged with
        /// parentMagazVm instead of ParentVm.
        /// </summary>
        public static List<Tovar> GetTovarListByMagazId(int id, MagazinsViewModel parentMagazVm)
        {
            var list = new List<Tovar>();
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            var command =
                new NpgsqlCommand("select * from tovar " +
                                  " where id in (select tovarid from magzin_tovar where magzinid = " + id +
                                  ") order by name", connection);
            try
            {
                var dr = command.ExecuteReader();
                while (dr.Read())
                {
                    list.Add(new Tovar
                    {
                        ParentMagazVm = parentMagazVm,
                        ID = (int)dr[0],
                        N = (int)dr[1],
                        Name = (string)dr[2],
                        SkladID = (int)dr[3]
                    });
                }
            }
            finally
            {
                connection.Close();
            }
            return list;
        }

        /// <summary>
        /// Inserts a parcel with a fixed name and reads the generated id back through RETURNING, so
        /// the caller gets the new key in the same round trip. If no row comes back, the method
        /// returns 0.
        /// </summary>
        public static int CreateNewPosilka()
        {
            int id = 0;
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            var command =
                new NpgsqlCommand("insert into posilka (name) values('aaas') returning id", connection);
            try
            {
                var dr = command.ExecuteReader();
                while (dr.Read())
                {
                    id = (int) dr[0];
                }
            }
            finally
            {
                connection.Close();
            }
            return id;
        }

        /// <summary>
        /// All parcels ordered by id, with id and name read from columns 0 and 1.
        /// </summary>
        public static List<Posilka> GetPosilkas()
        {
            var list = new List<Posilka>();
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            var command =
                new NpgsqlCommand("select * from posilka order by id", connection);
            try
            {
                var dr = command.ExecuteReader();
                while (dr.Read())
                {
                    list.Add(new Posilka
                    {
                        ID = (int)dr[0],
                        Name = (string)dr[1],
                    });
                }
            }
            finally
            {
                connection.Close();
            }
            return list;
        }

        /// <summary>
        /// Deletes the goods, driver and shop links first, each through its own method and
        /// connection, and only then the parcel row, so no link rows are left with this parcel id.
        /// No transaction spans the four steps: if a later one throws, the earlier deletions stay
        /// done.
        /// </summary>
        public static void DeletePosilkaByPosilkaID(Posilka posilka)
        {
            DeleteTovarPosilkaByPosilkaID(posilka.ID);
            DeletePosilkaVoditelByPosilkaID(posilka.ID);
            DeletePosilkaMagzinByPosilkaID(posilka.ID);
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            NpgsqlCommand command = new NpgsqlCommand("delete from posilka where id = " + posilka.ID, connection);
            try
            {
                int n = command.ExecuteNonQuery();
                System.Console.WriteLine("It was added {0} lines in table table1", n);
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Adds one parcel-to-driver link row.
        /// </summary>
        public static void AddPosilkaVoditel(PosilkaVoditel post)
        {
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            NpgsqlCommand command = new NpgsqlCommand("insert into posilka_voditel (posilkaid, voditelid) values(" + post.PosilkaID + "," + post.VoditelID + ")", connection);
            try
            {
                int n = command.ExecuteNonQuery();
                System.Console.WriteLine("It was added {0} lines in table table1", n);
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Returns the parcel's driver, or null when it has no link. If several drivers are linked,
        /// each read overwrites voditel, so the last row read is returned.
        /// </summary>
        public static Voditel GetVoditelByPosilkaId(int id)
        {
            Voditel voditel = null;
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            var command = new NpgsqlCommand("select * from voditel where id in(select voditelid from posilka_voditel where posilkaid = " + id + ")", connection);
            try
            {
                var dr = command.ExecuteReader();
                while (dr.Read())
                {
                    voditel = new Voditel
                    {
                        ID = (int)dr[0],
                        Name = (string)dr[1]
                    };
                }
            }
            finally
            {
                connection.Close();
            }
            return voditel;
        }

        /// <summary>
        /// Deletes all driver links of one parcel; this is the second step of
        /// DeletePosilkaByPosilkaID.
        /// </summary>
        public static void DeletePosilkaVoditelByPosilkaID(int id)
        {
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            NpgsqlCommand command = new NpgsqlCommand("delete from posilka_voditel where posilkaID = " + id, connection);
            try
            {
                int n = command.ExecuteNonQuery();
                System.Console.WriteLine("It was added {0} lines in table table1", n);
            }
            finally
            {
                connection.Close();
            }
        }


        /// <summary>
        /// Adds one parcel-to-shop link row.
        /// </summary>
        public static void AddPosilkaMagazin(PosilkaMagazin post)
        {
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            NpgsqlCommand command = new NpgsqlCommand("insert into posilka_magzin (posilkaid, magzinid) values(" + post.PosilkaID + "," + post.MagazinID + ")", connection);
            try
            {
                int n = command.ExecuteNonQuery();
                System.Console.WriteLine("It was added {0} lines in table table1", n);
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Returns the parcel's shop, or null without a link. With several links the last row read
        /// wins, as in GetVoditelByPosilkaId.
        /// </summary>
        public static Magaz GetMagazinByPosilkaId(int id)
        {
            Magaz m = null;
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            var command =
                new NpgsqlCommand("select * from magzin where id in(select magzinid from posilka_magzin where posilkaid = " + id +
                                  ")", connection);
            try
            {
                var dr = command.ExecuteReader();
                while (dr.Read())
                {
                    m = new Magaz
                    {
                        ID = (int)dr[0],
                        Name = (string)dr[1],
                        Address = (string)dr[2],
                    };
                }
            }
            finally
            {
                connection.Close();
            }
            return m;
        }

        /// <summary>
        /// Deletes all shop links of one parcel; this is the third step of
        /// DeletePosilkaByPosilkaID, just before the parcel row goes.
        /// </summary>
        public static void DeletePosilkaMagzinByPosilkaID(int id)
        {
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            NpgsqlCommand command = new NpgsqlCommand("delete from posilka_magzin where posilkaID = " + id, connection);
            try
            {
                int n = command.ExecuteNonQuery();
                System.Console.WriteLine("It was added {0} lines in table table1", n);
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Links a good to a shop, which removes it from GetTovarListWithoutAddedInMagaz and adds
        /// it to GetTovarListByMagazId for that shop.
        /// </summary>
        public static void AddMagzinTovar(MagzinTovar post)
        {
            var connection = new NpgsqlConnection(Connection);
            connection.Open();
            // No column list is given, so the values fill the table's columns in order: MagazinID
            // goes to the first column and TovarID to the second.
            NpgsqlCommand command = new NpgsqlCommand("insert  into magzin_tovar values (" + post.MagazinID + "," + post.TovarID + ")", connection);
            try
            {
                int n = command.ExecuteNonQuery();
                System.Console.WriteLine("It was added {0} lines in table table1", n);
            }
            finally
            {
                connection.Close();
            }
        }
    }
}
