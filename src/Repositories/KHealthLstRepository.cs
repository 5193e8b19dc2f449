/*
 * Keeps a daily summary of K-Health sends in khealth_lst. One kind of row is keyed by date, on the
 * cs2002 database. Another is keyed by institution code, on a separate CPM database. The CPM path
 * looks up an existing kl_auto and then REPLACEs that row with success and failure counts, turned
 * into a completion code. Both CPM methods log and swallow errors. The date-based methods mark a
 * day as started, completed or re-sent, and read it back. TryGetModel also reports the seconds
 * since the last send.
 */
using System;
using CommonLib.Databases;
using wellaRia.Database;
using wellaRia.Models;

using System.Collections.Generic;
using System.Linq;
using CommonLib.Extensions;
using System.Data.Common;

namespace wellaRia.Repositories
{
    public class KHealthLstRepository : RepositoryBase
    {
        public KHealthLstRepository()
        {
            Database = "cs2002";
            this.Table = "khealth_lst";
        }

        /// <summary>
        /// Returns 0 when the CPM database has no row for the code, and also when the query throws.
        /// The exception is logged.
        /// </summary>
        internal long GetCPMAuto(string yoyangkiho)
        {
            try
            {
                string query = $@"SELECT kl_auto FROM khealth_lst
WHERE kl_yoyangkiho = '{yoyangkiho.SqlString()}'
" + $"AND kl_test = {TestIndex} ";

                using (var db = DbUtils.CreateCPM())
                using (var dr = db.GetDataReader(query))
                {
                    return dr.Read() ? dr.Get<long>("kl_auto") : 0L;
                }
            }
            catch (Exception ex)
            {
                CommonLib.Logs.LogUtils.Save(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// For example, (5, 0) gives "1", (5, 2) gives "2" and (0, 0) gives "3" for no records at
        /// all. Any other mix, such as (0, 3), gives "0".
        /// </summary>
        private string GetCompleteByCount(int successCount, int failCount)
        {
            string complete;
            if (successCount > 0 && failCount == 0)
            {
                complete = "1";
            }
            else if (successCount > 0 && failCount > 0)
            {
                complete = "2";
            }
            else if (successCount == 0 && failCount == 0)
            {
                // 건수가 없는 경우
                complete = "3";
            }
            else
            {
                complete = "0";
            }

            return complete;
        }

        internal void SaveCPM(string yoyangkiho, string ymd, int successCount, int failCount)
        {
            string complete = GetCompleteByCount(successCount, failCount);
            try
            {
                long kl_auto = GetCPMAuto(yoyangkiho);

                // REPLACE reuses the looked-up kl_auto, so an existing row for this institution is
                // overwritten rather than duplicated. kl_ip takes the part after '@' in the
                // connected user, so 'user@host' becomes 'host'.
                string query = $@"REPLACE INTO khealth_lst(
kl_auto, kl_yoyangkiho, kl_ymd, kl_computer, kl_ip, kl_complete, 
kl_senddate, kl_test, kl_successcount, kl_failcount, kl_version
) VALUES (
" + $"{kl_auto}, '{yoyangkiho.SqlString()}', '{ymd.SqlString()}', '{Environment.MachineName.SqlString()}', SUBSTRING_INDEX(user(), '@', -1), '{complete}', " +
$@"
" + $"now(), {TestIndex}, {successCount}, {failCount}, '{Utils.VersionUtils.CurrentVersion}' " +
$@"
" + ")";

                using (var db = DbUtils.CreateCPM())
                {
                    db.Execute(query);
                }
            }
            catch (Exception ex)
            {
                CommonLib.Logs.LogUtils.Save(ex.ToString());
            }
        }

        /// <summary>
        /// Writes or overwrites the row for the given key with kl_complete '0', marking a day as
        /// started but not finished.
        /// </summary>
        public void Save(long auto, string ymd)
        {
            string query = $@"REPLACE INTO {Table}(
kl_auto, kl_ymd, kl_computer, kl_ip, kl_complete, kl_senddate, kl_test
) VALUES (
" + $"{auto}, '{ymd.SqlString()}', '{Environment.MachineName.SqlString()}', SUBSTRING_INDEX(user(), '@', -1), '0', now(), {TestIndex} " +
$@"
" + ")";

            using (var db = this.GetDB())
            {
                db.Execute(query);
            }
        }

        /// <summary>
        /// Marks every row for the date in the current test mode as complete, not just one key.
        /// </summary>
        internal void UpdateComplete(string ymd)
        {
            string query = $@"UPDATE {Table} SET
  kl_complete = 1
, kl_senddate = now()
WHERE kl_ymd = '{ymd.SqlString()}'
" + $"AND kl_test = {TestIndex}";

            using (var db = this.GetDB())
            {
                db.Execute(query);
            }
        }

        internal void UpdateSendDate(string ymd)
        {
            string query = $@"UPDATE {Table} SET
  kl_senddate = now()
WHERE kl_ymd = '{ymd.SqlString()}'
" + $"AND kl_test = {TestIndex}";

            using (var db = this.GetDB())
            {
                db.Execute(query);
            }
        }

        internal bool TryGetModel(string ymd, out KHealthLstModel klModel)
        {
            // kl_sectimespan is the number of seconds between now and kl_senddate, both measured
            // on the database server.
            string query = $@"SELECT *, (UNIX_TIMESTAMP(now()) - UNIX_TIMESTAMP(kl_senddate)) kl_sectimespan FROM {Table}
WHERE kl_ymd = '{ymd.SqlString()}'
" + $"AND kl_test = {TestIndex}";

            using (var db = this.GetDB())
            using (var dr = db.GetDataReader(query))
            {
                // Only the first matching row is used.
                if (dr.Read())
                {
                    klModel = new KHealthLstModel(dr);
                    return true;
                }
                else
                {
                    klModel = null;
                    return false;
                }
            }
        }

        internal List<KHealthLstModel> GetModels(string symd, string eymd)
        {
            string query = $@"SELECT * FROM {Table}
WHERE kl_ymd >= '{symd.SqlString()}'
AND kl_ymd <= '{eymd.SqlString()}'
" + $"AND kl_test = {TestIndex}";

            using (var db = this.GetDB())
            using (var dr = db.GetDataReader(query))
            {
                var result = new List<KHealthLstModel>();

                while (dr.Read())
                {
                    result.Add(new KHealthLstModel(dr));
                }

                // Results come back newest date first.
                return result.OrderByDescending(kl => kl.Ymd).ToList();
            }
        }
    }
}
