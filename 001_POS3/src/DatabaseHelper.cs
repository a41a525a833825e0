using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace POS3
{
    /// <summary>
    /// All data of the program lives in data.db in the application folder; each call opens its
    /// own connection.
    /// </summary>
    public static class DatabaseHelper
    {
        private static string ConnectionString => $"Data Source={Path.Combine(Application.StartupPath, "data.db")};Version=3;";

        private static SQLiteConnection Open()
        {
            var conn = new SQLiteConnection(ConnectionString);
            conn.Open();
            return conn;
        }

        private static SQLiteCommand Command(SQLiteConnection conn, string sql, params (string Name, object Value)[] parameters)
        {
            var cmd = new SQLiteCommand(sql, conn);
            foreach (var p in parameters)
                cmd.Parameters.AddWithValue(p.Name, p.Value);
            return cmd;
        }

        private static void Execute(string sql, params (string Name, object Value)[] parameters)
        {
            using (var conn = Open())
                Command(conn, sql, parameters).ExecuteNonQuery();
        }

        private static List<T> Query<T>(string sql, Func<SQLiteDataReader, T> read, params (string Name, object Value)[] parameters)
        {
            var list = new List<T>();
            using (var conn = Open())
            using (var reader = Command(conn, sql, parameters).ExecuteReader())
            {
                while (reader.Read())
                    list.Add(read(reader));
            }
            return list;
        }

        public static void InitializeDatabase()
        {
            Execute(@"
                CREATE TABLE IF NOT EXISTS Users (Id INTEGER PRIMARY KEY AUTOINCREMENT, Username TEXT UNIQUE, Password TEXT, Role TEXT);
                CREATE TABLE IF NOT EXISTS Categories (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT UNIQUE);
                CREATE TABLE IF NOT EXISTS Items (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Price REAL, Category TEXT, Kitchen TEXT);
                CREATE TABLE IF NOT EXISTS Bills (Id INTEGER PRIMARY KEY AUTOINCREMENT, Date TEXT, Total REAL, PaymentMethod TEXT, DeliveryPlatform TEXT);
                CREATE TABLE IF NOT EXISTS BillItems (Id INTEGER PRIMARY KEY AUTOINCREMENT, BillId INTEGER, Name TEXT, Quantity INTEGER, Price REAL);
                CREATE TABLE IF NOT EXISTS Ledger (Id INTEGER PRIMARY KEY AUTOINCREMENT, Date TEXT, Particular TEXT, Amount REAL, Type TEXT, Notes TEXT);
                CREATE TABLE IF NOT EXISTS Settings (Key TEXT PRIMARY KEY, Value TEXT);
                INSERT INTO Users (Username, Password, Role) SELECT 'admin', 'admin', 'Admin' WHERE NOT EXISTS (SELECT 1 FROM Users);");
            // Passwords still in plain text (the first admin, or an older data.db) are hashed here.
            foreach (var (user, password) in Query("SELECT Username, Password FROM Users WHERE Password NOT LIKE 'pbkdf2$%'", r => (r.GetString(0), r.GetString(1))))
                Execute("UPDATE Users SET Password = @pass WHERE Username = @user", ("@pass", HashPassword(password)), ("@user", user));
        }

        // ✅ Settings: currency, activation, business info
        private static string GetSetting(string key)
        {
            var values = Query("SELECT Value FROM Settings WHERE Key = @key", r => r.GetString(0), ("@key", key));
            return values.Count > 0 ? values[0] : "";
        }

        private static void SaveSetting(string key, string value)
        {
            Execute("INSERT OR REPLACE INTO Settings (Key, Value) VALUES (@key, @value)", ("@key", key), ("@value", value));
        }

        public static string GetCurrency() => GetSetting("Currency");

        public static void SaveCurrency(string symbol) => SaveSetting("Currency", symbol);

        public static bool IsActivated() => GetSetting("Activated") == "Yes";

        public static void SaveActivationStatus(string status) => SaveSetting("Activated", status);

        public static (string, string, string, string) GetBusinessInfo()
        {
            return (GetSetting("BusinessName"), GetSetting("Address"), GetSetting("Phone"), GetSetting("GSTIN"));
        }

        public static void SaveBusinessInfo(string name, string address, string phone, string gstin)
        {
            SaveSetting("BusinessName", name);
            SaveSetting("Address", address);
            SaveSetting("Phone", phone);
            SaveSetting("GSTIN", gstin);
        }

        // ✅ Users: passwords are kept as "pbkdf2$salt$hash", never as typed
        public static string HashPassword(string password)
        {
            var salt = new byte[16];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(salt);
            return HashPassword(password, salt);
        }

        private static string HashPassword(string password, byte[] salt)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, 10000, HashAlgorithmName.SHA256))
                return "pbkdf2$" + Convert.ToBase64String(salt) + "$" + Convert.ToBase64String(pbkdf2.GetBytes(32));
        }

        public static bool VerifyPassword(string password, string stored)
        {
            var parts = (stored ?? "").Split('$');
            return parts.Length == 3 && parts[0] == "pbkdf2" && HashPassword(password, Convert.FromBase64String(parts[1])) == stored;
        }

        public static bool ValidateLogin(string username, string password, out string role)
        {
            var users = Query("SELECT Password, Role FROM Users WHERE Username = @user", r => (Password: r.GetString(0), Role: r.GetString(1)),
                ("@user", username));
            bool valid = users.Count > 0 && VerifyPassword(password, users[0].Password);
            role = valid ? users[0].Role : "";
            return valid;
        }

        public static DataTable GetUsers()
        {
            var table = new DataTable();
            using (var conn = Open())
                new SQLiteDataAdapter(Command(conn, "SELECT Username, Role FROM Users ORDER BY Id")).Fill(table);
            return table;
        }

        public static void AddUser(string username, string password, string role)
        {
            Execute("INSERT OR IGNORE INTO Users (Username, Password, Role) VALUES (@user, @pass, @role)",
                ("@user", username), ("@pass", HashPassword(password)), ("@role", role));
        }

        public static void DeleteUser(string username) => Execute("DELETE FROM Users WHERE Username = @user", ("@user", username));

        // ✅ Categories and items
        public static List<string> GetCategories() => Query("SELECT Name FROM Categories ORDER BY Id", r => r.GetString(0));

        public static void AddCategory(string name) => Execute("INSERT OR IGNORE INTO Categories (Name) VALUES (@name)", ("@name", name));

        public static void DeleteCategory(string name) => Execute("DELETE FROM Categories WHERE Name = @name", ("@name", name));

        public static List<Item> GetItems(string category)
        {
            return Query("SELECT Name, Price FROM Items WHERE Category = @cat ORDER BY Id",
                r => new Item { Name = r.GetString(0), Price = Convert.ToDecimal(r.GetValue(1)) }, ("@cat", category));
        }

        public static void AddItem(string name, decimal price, string category, string kitchen)
        {
            Execute("INSERT INTO Items (Name, Price, Category, Kitchen) VALUES (@name, @price, @cat, @kitchen)",
                ("@name", name), ("@price", price), ("@cat", category), ("@kitchen", kitchen));
        }

        public static void DeleteItem(string name) => Execute("DELETE FROM Items WHERE Name = @name", ("@name", name));

        // ✅ Bills: one Bills row, one BillItems row per line
        public static void SaveBill(List<BillItem> items, decimal amount, string method, string deliveryPlatform)
        {
            using (var conn = Open())
            using (var tx = conn.BeginTransaction())
            {
                Command(conn, "INSERT INTO Bills (Date, Total, PaymentMethod, DeliveryPlatform) VALUES (@date, @total, @method, @platform)",
                    ("@date", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), ("@total", amount), ("@method", method), ("@platform", deliveryPlatform)).ExecuteNonQuery();
                long billId = conn.LastInsertRowId;
                foreach (var item in items)
                {
                    Command(conn, "INSERT INTO BillItems (BillId, Name, Quantity, Price) VALUES (@bill, @name, @qty, @price)",
                        ("@bill", billId), ("@name", item.Name), ("@qty", item.Quantity), ("@price", item.Price)).ExecuteNonQuery();
                }
                tx.Commit();
            }
        }

        // ✅ Ledger
        public static void AddLedgerEntry(DateTime date, string particular, decimal amount, string type, string notes)
        {
            Execute("INSERT INTO Ledger (Date, Particular, Amount, Type, Notes) VALUES (@date, @particular, @amount, @type, @notes)",
                ("@date", date.ToString("yyyy-MM-dd")), ("@particular", particular), ("@amount", amount), ("@type", type), ("@notes", notes));
        }

        public static void DeleteLedgerEntry(int id) => Execute("DELETE FROM Ledger WHERE Id = @id", ("@id", id));

        public static DataTable GetLedgerEntries()
        {
            var table = new DataTable();
            using (var conn = Open())
                new SQLiteDataAdapter(Command(conn, "SELECT Id, Date, Particular, Amount, Type, Notes FROM Ledger ORDER BY Date DESC, Id DESC")).Fill(table);
            return table;
        }
    }
}
