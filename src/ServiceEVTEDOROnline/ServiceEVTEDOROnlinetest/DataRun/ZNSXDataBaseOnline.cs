/*
 * Keeps one SQLite connection to ZNSX.db, which the static constructor opens and uses to create
 * the Orders, Shop and Ecoupon tables before any instance method runs; every instance shares it.
 * The instance methods are separate batch steps over those tables: importing .sql scripts, dumping
 * tables to text files, filling blank shop keys and order QR codes, and moving order and coupon
 * states forward.
 */
namespace DataRun
{
    using Microsoft.Data.Sqlite;
    using System.IO;
    using System.Security.Cryptography;

    public class ZNSXDataBaseOnline
    {
        private static SqliteConnection connection = new SqliteConnection("Data Source=ZNSX.db");

        static ZNSXDataBaseOnline()
        {
            connection.Open();
            Execute("CREATE TABLE IF NOT EXISTS Orders(Id PRIMARY KEY, State, QRCode);CREATE TABLE IF NOT EXISTS Shop(Id PRIMARY KEY, PublicKey, PrivateKey);"
                + "CREATE TABLE IF NOT EXISTS Ecoupon(Id PRIMARY KEY, EndTime, State)");
        }

        /// <summary>
        /// The string may hold several statements; the returned count is the number of rows
        /// changed.
        /// </summary>
        private static int Execute(string sql)
        {
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                return command.ExecuteNonQuery();
            }
        }

        public void WriteFile()
        {
            foreach (string table in new string[] { "Orders", "Shop", "Ecoupon" })
            {
                using (StreamWriter writer = new StreamWriter(table + ".txt"))
                using (SqliteDataReader reader = new SqliteCommand("SELECT * FROM " + table, connection).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Only the first three columns are written, tab-separated, and each run
                        // overwrites the file.
                        writer.WriteLine(reader[0] + "\t" + reader[1] + "\t" + reader[2]);
                    }
                }
            }
        }

        public void ReadFileToDataBase()
        {
            foreach (string file in Directory.GetFiles(".", "*.sql"))
            {
                // If a script throws, the exception leaves before the delete, so that file stays
                // and later files are not run.
                Execute(File.ReadAllText(file));
                File.Delete(file);
            }
        }

        public void PublickPrivate_Key()
        {
            RSA rsa = RSA.Create();
            // Each pass gives one row with an empty PublicKey a fresh pair, and the loop stops
            // when no row is updated; NULL keys never equal '' and stay unfilled.
            while (Execute("UPDATE Shop SET PublicKey = '" + rsa.ToXmlString(false) + "', PrivateKey = '" + rsa.ToXmlString(true)
                + "' WHERE Id = (SELECT Id FROM Shop WHERE PublicKey = '' LIMIT 1)") > 0)
            {
                rsa = RSA.Create();
            }
        }

        public void OrderQRCode()
        {
            // Sixteen random bytes in hex give a 32-character code.
            Execute("UPDATE Orders SET QRCode = hex(randomblob(16)) WHERE QRCode = ''");
        }

        public void orderRefundConfirm()
        {
            Execute("UPDATE Orders SET State = 3 WHERE State = 2");
        }

        public void EcouponOver()
        {
            // The current local date comes back as YYYY-MM-DD text, and EndTime is compared
            // against it as text.
            Execute("UPDATE Ecoupon SET State = 1 WHERE State = 0 AND EndTime < date('now', 'localtime')");
        }
    }
}
