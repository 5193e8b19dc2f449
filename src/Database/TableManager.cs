/*
 * Creates the database account, its grants and the two tables used for sending, and reports
 * whether a table exists. CreateTables tries the account, then the grants, then khealth_lst, then
 * khealth_dtl. Failures in the account and grant steps are swallowed, so the table steps still
 * run. Exists queries the server through ExistTable with SHOW TABLES and keeps its results in the
 * dictionary below.
 */
using CommonLib.Databases;
using CommonLib.Logs;
using System;
using System.Collections.Concurrent;

namespace wellaRia.Database
{
    public class TableManager
    {
        /// <summary>
        /// Caches only positive lookups, so a table that is missing is checked again on each call
        /// until it appears. A manual send and the week-old send look tables up at the same time.
        /// </summary>
        static ConcurrentDictionary<string, bool> tableExistsDict = null;

        static ConcurrentDictionary<string, bool> TableExistsDict { 
            get
            {
                if (tableExistsDict == null)
                {
                    tableExistsDict = new ConcurrentDictionary<string, bool>();
                }

                return tableExistsDict;
            }
        }

        static bool ExistTable(string database, string table)
        {
            try
            {
                // Backticks are doubled so that the name stays inside the quoted identifier.
                var safeDatabase = database.Replace("`", "``");
                // Backslashes and single quotes are escaped for the string literal. Underscore and
                // percent are left as they are and still act as LIKE wildcards.
                var safeTable = table.Replace("\\", "\\\\").Replace("'", "''");

                using (var db = DbUtils.Create(database))
                using (var rs = db.GetDataReader($"SHOW TABLES FROM `{safeDatabase}` LIKE '{safeTable}'"))
                {
                    return rs.Read();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a failed connection, is logged and reported as a missing
                // table.
                LogUtils.Save(ex.ToString());
                return false;
            }
        }

        public static bool Exists(string database, string table)
        {
            // For database cs2002 and table khealth_dtl, the key is cs2002|khealth_dtl.
            var key = $"{database}|{table}";

            // The stored value is not read; finding the key is enough, because only true is ever
            // stored.
            if (TableExistsDict.TryGetValue(key, out bool exists))
            {
                return true;
            }

            exists = ExistTable(database, table);

            if (exists)
            {
                TableExistsDict[key] = true;
            }

            return exists;
        }

        static void CreateKHealthLst()
        {
            var sql = 
            @"
CREATE TABLE IF NOT EXISTS `khealth_lst` (
  `kl_auto` bigint(20) NOT NULL AUTO_INCREMENT,
  `kl_ymd` varchar(8) NOT NULL,
  `kl_computer` varchar(50) NOT NULL,
  `kl_ip` varchar(20) NOT NULL,
  `kl_complete` int(11) NOT NULL,
  `kl_senddate` datetime,
  `kl_test` INT NOT NULL,
  PRIMARY KEY (`kl_auto`),
  KEY `klindex01` (`kl_ymd`)
)";
            // On MariaDB the table uses the Aria engine with TRANSACTIONAL=0; on MySQL the
            // server's default engine applies.
            if (Program.Setup.ConnectionInfo.IsMariaDB)
            {
                sql += "\r\nENGINE=Aria TRANSACTIONAL=0";
            }

            using (var db = DbUtils.CreateCs2002())
            {
                db.Execute(sql);
            }
        }

        static void CreateKHealthDtl()
        {
            string sql;

            // An existing table gets the two accession columns added. If they are already there,
            // the ALTER fails and the empty catch ignores it, as it does any other error.
            if (Exists("cs2002", "khealth_dtl"))
            {
                try
                {
                    sql = 
    @"
ALTER TABLE khealth_dtl
ADD COLUMN kd_pacsaccnums VARCHAR(255) NOT NULL AFTER kd_timestamp,
ADD COLUMN kd_pacsflag VARCHAR(3) NOT NULL AFTER kd_pacsaccnums
";
                    using (var db = DbUtils.CreateCs2002())
                    {
                        db.Execute(sql);
                    }
                }
                catch
                {

                }
            }


            // When the table was missing, this creates it with those columns already present; when
            // it exists, the statement does nothing.
            sql =
@"
CREATE TABLE IF NOT EXISTS `khealth_dtl` (
  `kd_auto` bigint(20) NOT NULL AUTO_INCREMENT,
  `kd_senddate` datetime,
  `kd_wait` int NOT NULL,
  `kd_jrauto` bigint(20) NOT NULL,
  `kd_saup` varchar(2) NOT NULL,
  `kd_chart` varchar(8) NOT NULL,
  `kd_ymd` varchar(8) NOT NULL,
  `kd_weibgu` varchar(1) NOT NULL,
  `kd_yuhyung` varchar(2) NOT NULL,
  `kd_jinchal` varchar(2) NOT NULL,
  `kd_id` varchar(255) NOT NULL,
  `kd_timestamp` datetime NOT NULL,  
  `kd_pacsaccnums` VARCHAR(255) NOT NULL,
  `kd_pacsflag` VARCHAR(3) NOT NULL,
  `kd_test` INT NOT NULL,  
  PRIMARY KEY (`kd_auto`),
  KEY `kdindex01` (`kd_ymd`,`kd_chart`),
  KEY `kdindex02` (`kd_chart`,`kd_ymd`),
  KEY `fullkey` (`kd_jrauto`,`kd_chart`,`kd_ymd`,`kd_weibgu`,`kd_yuhyung`,`kd_jinchal`),
  KEY `waitkey` (`kd_wait`),
  KEY `idindex` (`kd_id`)
)";
            if (Program.Setup.ConnectionInfo.IsMariaDB)
            {
                sql += "\r\nENGINE=Aria TRANSACTIONAL=0";
            }

            using (var db = DbUtils.CreateCs2002())
            {
                db.Execute(sql);
            }
        }

        static void CreateUser()
        {
            try
            {
                // Any error, such as the account already existing, is swallowed.
                string sql = "CREATE USER 'khealth'@'%' IDENTIFIED BY 'DB_PASSWORD_PLACEHOLDER';";

                using (var db = DbUtils.CreateCs2002())
                {
                    db.Execute(sql);
                }
            }
            catch
            {
            }
        }

        static void CreateGrant()
        {
            try
            {
                // Only SELECT and UPDATE are granted, on the two tables. Both statements go in one
                // Execute call, and any failure is swallowed.
                string sql =
               @"
GRANT SELECT, UPDATE ON cs2002.khealth_lst TO 'khealth'@'%' IDENTIFIED BY 'DB_PASSWORD_PLACEHOLDER';
GRANT SELECT, UPDATE ON cs2002.khealth_dtl TO 'khealth'@'%' IDENTIFIED BY 'DB_PASSWORD_PLACEHOLDER';";

                using (var db = DbUtils.CreateCs2002())
                {
                    db.Execute(sql);
                }
            }
            catch
            {
            }
        }

        public static void CreateTables()
        {
            // The account and its grants are tried before either table is created.
            CreateUser();
            CreateGrant();

            CreateKHealthLst();
            CreateKHealthDtl();
        }
    }
}
