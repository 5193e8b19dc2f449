using System.Collections.Generic;
using wellaRia.Models;

namespace wellaRia.Repositories
{
    /// <summary>
    /// Accession numbers given to radiology orders, by visit and prescription row.
    /// </summary>
    public class AkRepository : RepositoryBase
    {
        public AkRepository()
        {
            Database = "cs2002";
            Table = "ak";
        }

        /// <summary>
        /// "" when the order has no accession number.
        /// </summary>
        public string GetAccessionNumberByChModel(ChModel ch)
        {
            string query = $@"SELECT ak_auto, ak_accessnumber FROM {Table}
WHERE ak_jrauto = @jrauto
AND ak_jyauto = @jyauto
AND ak_chart = @chart";

            using (var db = GetDB())
            using (var dr = db.GetDataReader(query, new Dictionary<string, object> { ["@jrauto"] = ch.Jrauto, ["@jyauto"] = ch.Jyauto, ["@chart"] = ch.Chart }))
            {
                return dr.Read() ? new AkModel(dr).AccessNumber : "";
            }
        }
    }
}
