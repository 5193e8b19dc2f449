/*
 * Records each K-Health send attempt in khealth_dtl, one row per record. It tracks a wait flag for
 * attempts that had no API result. Save writes the first row, and Exists checks for an earlier
 * one. GetWaitModels lists pending rows from the last month, and UpdateWaitToComplete marks such a
 * row done. Every query is filtered or tagged by TestIndex so that test rows stay apart from live
 * ones.
 */
using CommonLib.Databases;
using wellaRia.Database;
using wellaRia.Models;

using System.Collections.Generic;
using System.Linq;

using CommonLib.Extensions;
using System.Data.Common;

namespace wellaRia.Repositories
{
    public class KHealthDtlRepository : RepositoryBase
    {
        public KHealthDtlRepository()
        {
            Database = "cs2002";
            this.Table = "khealth_dtl";
        }

        public long Save(JrModel jr, APIResult res, IEnumerable<string> accessionNumbers)
        {
            // A null result stores kd_wait = 1, marking the row for a later retry. A non-null
            // result stores 0.
            int success = res == null ? 1 : 0;

            // Accession numbers are stored as one comma-joined string. For example, ["A1","A2"]
            // gives "A1,A2", and an empty sequence gives "".
            var pacsAccNums = string.Join(",", accessionNumbers);
            string query = $@"INSERT INTO {this.Table}(
  kd_senddate, kd_jrauto, kd_saup, kd_chart, kd_ymd, kd_weibgu, kd_yuhyung, kd_jinchal,
  kd_id, kd_timestamp, kd_wait, kd_pacsaccnums, kd_test 
) VALUES (
" + $@"  now(), {jr.Auto}, '{jr.Saup.SqlString()}', '{jr.Chart.SqlString()}', '{jr.Ymd.SqlString()}', '{jr.Weibgu.SqlString()}', '{jr.Yuhyung.SqlString()}', '{jr.Jinchal.SqlString()}',
" + $@"  '{res?.Message.SqlString()}', '{res?.TimeStamp}', {success}, '{pacsAccNums.SqlString()}', {TestIndex}
" + ")";

            using (var db = this.GetDB())
            {
                return db.Execute(query);
            }
        }

        /// <summary>
        /// True when at least one row matches the same record key, chart, date, the three visit
        /// codes and test flag.
        /// </summary>
        public bool Exists(JrModel jr)
        {
            string query = $@"SELECT 1 FROM {Table}
" + $@"WHERE kd_jrauto = {jr.Auto}
" + $"AND kd_chart = '{jr.Chart.SqlString()}'" +
$@"
" + $"AND kd_ymd = '{jr.Ymd.SqlString()}'" +
$@"
" + $"AND kd_weibgu = '{jr.Weibgu.SqlString()}'" +
$@"
" + $"AND kd_yuhyung = '{jr.Yuhyung.SqlString()}'" +
$@"
" + $"AND kd_jinchal = '{jr.Jinchal.SqlString()}'" +
$@"
" + $"AND kd_test = {TestIndex}";
            using (var db = this.GetDB())
            using (var dr = db.GetDataReader(query))
            {
                return dr.Read();
            }
        }

        internal List<KHealthDtlModel2> GetModels(string symd, string eymd, bool isWait)
        {
            // On MariaDB the wj_csuname column is aliased as wj_suname, so KHealthDtlModel2 reads
            // the same column name on either database.
            var sql = Program.Setup.ConnectionInfo.IsMariaDB ? "wj_csuname wj_suname" : "wj_suname";

            // The date bounds are inclusive string comparisons, which keep calendar order for
            // fixed-width yyyyMMdd values.
            string query = $@"SELECT kd_auto, kd_saup, kd_chart, kd_ymd, kd_weibgu, kd_yuhyung, kd_jinchal, kd_wait, {sql}
FROM {Table}
INNER JOIN wj
ON kd_chart = wj_chart
WHERE kd_ymd >= '{symd.SqlString()}'
AND kd_ymd <= '{eymd.SqlString()}'
" + $"AND kd_test = {TestIndex}";

            if (isWait)
            {
                query += "\nAND kd_wait = 1 ";
            }

            using (var db = DbUtils.CreateCs2002())
            using (var dr = db.GetDataReader(query))
            {
                var result = new List<KHealthDtlModel2>();

                while (dr.Read())
                {
                    result.Add(new KHealthDtlModel2(dr));
                }

                // Sorting happens in memory, by date and then by chart.
                return result
                    .OrderBy(kd => kd.Ymd)
                    .ThenBy(kd => kd.Chart)
                    .ToList();
            }
        }

        public List<KHealthDtlModel> GetWaitModels()
        {
            string query = $@"SELECT kd_auto, kd_jrauto, kd_saup, kd_chart, kd_ymd, kd_weibgu, kd_yuhyung, kd_jinchal
FROM {Table}
WHERE kd_wait = 1 AND kd_ymd >= DATE_FORMAT(DATE_ADD(NOW(), INTERVAL -1 MONTH) , '%Y%m%d')" +
$"AND kd_test = {TestIndex}";

            using (var db = DbUtils.CreateCs2002())
            using (var dr = db.GetDataReader(query))
            {
                var result = new List<KHealthDtlModel>();

                while (dr.Read())
                {
                    result.Add(new KHealthDtlModel(dr));
                }

                return result;
            }
        }

        /// <summary>
        /// Clears the wait flag and refreshes the visit codes, result fields and accession numbers
        /// on one row. It matches only kd_auto and the test flag. A null jr or res writes '' into
        /// the matching columns.
        /// </summary>
        public void UpdateWaitToComplete(long kdAuto, JrModel jr, APIResult res, IEnumerable<string> accessionNumbers)
        {
            var pacsAccNums = string.Join(",", accessionNumbers);
            string query = $@"UPDATE {Table} SET
  kd_wait = 0
, kd_senddate = now()
, kd_weibgu = '{jr?.Weibgu.SqlString()}'
, kd_yuhyung = '{jr?.Yuhyung.SqlString()}'
, kd_jinchal = '{jr?.Jinchal.SqlString()}'
, kd_id = '{res?.Message.SqlString()}'
" + $", kd_timestamp = '{res?.TimeStamp}'" +
$"\n" + $", kd_pacsaccnums = '{pacsAccNums.SqlString()}'" +
$@"
" +
$"WHERE kd_auto = {kdAuto}" +
$@"
" +
$"AND kd_test = {TestIndex}";

            using (var db = DbUtils.CreateCs2002())
            {
                db.Execute(query);
            }
        }
    }
}
