/*
 * Reads the linked rows of a record from a table chosen by the record's month.
 */
using CommonLib.Databases;

using System.Collections.Generic;
using System.Data.Common;
using wellaRia.Database;
using wellaRia.Models;
using CommonLib.Extensions;

namespace wellaRia.Repositories
{
    public class LaRepository : RepositoryBase
    {
        public LaRepository()
        {
            Database = "cs2002";
        }

        public List<LaModel> GetLabListByChModel(ChModel ch)
        {
            // Takes the first six characters of a yyyyMMdd Ymd, giving a name of the form "la" +
            // yyyyMM.
            string laTbl = "la" + ch.Ymd.Left(6);

            var result = new List<LaModel>();

            // A month with no table returns an empty list instead of failing the query.
            if (!TableManager.Exists(Database, laTbl))
            {
                return result;
            }

            // Rows with la_dc = '1' are skipped, and the rest come back in la_dup order.
            string query = $@"SELECT la_subcode, la_submyung, la_values, la_jungsang FROM {laTbl}
" + $"WHERE la_chauto = {ch.Auto}" +
$@"
AND la_dc <> '1' ORDER BY la_dup";

            using (var db = DbUtils.CreateCs2002())
            using (var dr = db.GetDataReader(query))
            {
                while (dr.Read())
                {
                    result.Add(new LaModel(dr));
                }
            }
            return result;
        }
    }
}
