using System.Collections.Generic;
using CommonLib.Extensions;
using wellaRia.Models;

namespace wellaRia.Repositories
{
    /// <summary>
    /// Radiology reports, by visit and prescription row.
    /// </summary>
    public class BreportRepository : RepositoryBase
    {
        public BreportRepository()
        {
            Database = "cs2002";
            Table = "breport";
        }

        /// <summary>
        /// The report text; "" while the order has no report.
        /// </summary>
        public string GetResultByChModel(ChModel ch)
        {
            string query = $@"SELECT bp_result FROM {Table}
WHERE bp_jrauto = @jrauto
AND bp_jyauto = @jyauto
AND bp_chart = @chart";

            using (var db = GetDB())
            using (var dr = db.GetDataReader(query, new Dictionary<string, object> { ["@jrauto"] = ch.Jrauto, ["@jyauto"] = ch.Jyauto, ["@chart"] = ch.Chart }))
            {
                return dr.Read() ? dr.Get<string>("bp_result") ?? "" : "";
            }
        }
    }
}
