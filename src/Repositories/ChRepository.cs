/*
 * Reads order detail rows for a visit, leaving out rows with ch_dc '1' and sorting by ch_dup.
 * GetList runs one query with a condition and parameters from its caller. GetLabList asks
 * GdRepository for the visit's lab orders, collects each order's rows in turn and reports whether
 * all of them have results. GetRadiationsList selects the visit's radiology rows directly.
 */
using System.Collections.Generic;
using System.Linq;
using wellaRia.Models;

namespace wellaRia.Repositories
{
    /// <summary>
    /// Order details with their results: the lab rows of the visit's lab orders (gd03), and the
    /// visit's radiology rows (ch_gubun '04').
    /// </summary>
    public class ChRepository : RepositoryBase
    {
        private readonly GdRepository gdRepository = new GdRepository();

        public ChRepository()
        {
            Database = "cs2002";
            Table = "ch";
        }

        /// <summary>
        /// The where text goes into the SQL as given, and its values come from parameters.
        /// </summary>
        private List<ChModel> GetList(string where, Dictionary<string, object> parameters)
        {
            string query = $@"SELECT ch_auto, ch_gdauto, ch_jrauto, ch_jyauto, ch_chart, ch_ymd, ch_gubun, ch_yscode, ch_myung, ch_submyung, ch_values, ch_jungsang
FROM {Table}
WHERE {where}
AND ch_dc <> '1'
ORDER BY ch_dup";

            using (var db = GetDB())
            using (var dr = db.GetDataReader(query, parameters))
            {
                var result = new List<ChModel>();
                while (dr.Read())
                {
                    result.Add(new ChModel(dr));
                }
                return result;
            }
        }

        /// <summary>
        /// isAllCompleteLab is false while any lab order has no row or a row without a result.
        /// </summary>
        public List<ChModel> GetLabList(JrModel jr, out bool isAllCompleteLab)
        {
            var result = new List<ChModel>();
            // Starts true, so a visit with no lab orders counts as complete.
            isAllCompleteLab = true;

            // Rows are grouped by order, in the order GdRepository returns them, and each group is
            // sorted by ch_dup.
            foreach (var gd in gdRepository.GetLabList(jr))
            {
                var rows = GetList("ch_gdauto = @gdauto", new Dictionary<string, object> { ["@gdauto"] = gd.Auto });
                // Example: an order whose two rows have Values "5.1" and "  " marks the visit
                // incomplete, and both rows are still added.
                if (rows.Count == 0 || rows.Any(ch => string.IsNullOrWhiteSpace(ch.Values)))
                {
                    isAllCompleteLab = false;
                }
                result.AddRange(rows);
            }
            return result;
        }

        public List<ChModel> GetRadiationsList(JrModel jr)
        {
            return GetList("ch_jrauto = @jrauto AND ch_chart = @chart AND ch_gubun = '04'",
                new Dictionary<string, object> { ["@jrauto"] = jr.Auto, ["@chart"] = jr.Chart });
        }
    }
}
