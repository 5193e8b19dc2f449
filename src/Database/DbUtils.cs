/*
 * Builds database connections. Create chooses MariaDB or MySQL ODBC from the setup's connection
 * info, using the configured server and port and credentials from application settings.
 * CreateCs2002 calls Create for cs2002, while CreateCPM connects to a separate server from
 * settings for the cpm database.
 */
using CommonLib.Databases;
using wellaRia.Properties;

namespace wellaRia.Database
{
    public class DbUtils
    {
        static Settings Setting => Settings.Default;

        public static IDatabase Create(string database)
        {
            var info = Program.Setup.ConnectionInfo;
            var server = info.Server;
            var port = info.Port;

            if (info.IsMariaDB)
            {
                return new MariaDB($"Server={server};Port={port};UID={Setting.DB_UID};PWD={Setting.DB_PWD};Database={database};");
            }

            // When the setup is not MariaDB, an ODBC connection string is used, with the driver
            // name and option flags as given.
            return new MySqlDB(
                "DRIVER={MySQL ODBC 3.51 Driver};" +
                $"Server={server};Port={port};UID={Setting.DB_UID};PWD={Setting.DB_PWD};Database={database};Option=16427");
        }

        public static IDatabase CreateCs2002()
        {
            return Create("cs2002");
        }

        public static IDatabase CreateCPM()
        {
            return new MariaDB($"Server={Setting.DB_SVRIP};Port={Setting.DB_SVRPORT};UID={Setting.DB_SVRUID};PWD={Setting.DB_SVRPWD};Database=cpm;");
        }
    }
}
