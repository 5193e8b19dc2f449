/*
 * Reads ys rows through two per-instance caches. One is keyed by code and holds just the unit
 * column. The other is keyed by date and holds the list of codes that pass a drug filter on that
 * date.
 */
using CommonLib.Databases;
using CommonLib.Extensions;
using System.Collections.Generic;
using System.Data.Common;
using wellaRia.Database;
using wellaRia.Libs;
using wellaRia.Models;

namespace wellaRia.Repositories
{
    public class YsRepository : RepositoryBase
    {
        private readonly CacheManager<YsModel> cacheManager = new CacheManager<YsModel>();
        private readonly CacheManager<List<string>> drugYsCodesCacheManager = new CacheManager<List<string>>();

        public YsRepository()
        {
            Database = "cs2002";
            this.Table = "ys";
        }

        public YsModel GetModel(string code)
        {
            if (cacheManager.TryGetCache(code, out var value))
            {
                return value;
            }

            // Only ys_danwi is selected, so a YsModel returned here has no other column filled
            // from the database.
            string query = $@"SELECT ys_danwi FROM {Table}
WHERE ys_code = '{code.SqlString()}'";

            using (var db = this.GetDB())
            using (var dr = db.GetDataReader(query))
            {
                if (dr.Read())
                {
                    value = new YsModel(dr);
                    cacheManager.AddCache(code, value);
                    return value;
                }
                else
                {
                    // An unknown code returns a new empty YsModel that is not cached, so it is
                    // queried again next time.
                    return new YsModel();
                }
            }
        }

        public List<string> GetDrugYsCodes(string ymd)
        {
            if (drugYsCodesCacheManager.TryGetCache(ymd, out var value))
            {
                return value;
            }

            // Keeps codes whose ys_hmcode starts with "03" or "04" and whose ys_yakgu is '3' or
            // above in string order. ys_jungji must be empty or later than ymd. For example, with
            // ymd "20240101", a jungji of "20231231" is excluded and "20240102" is kept.
            string query = $@"
SELECT ys_code FROM ys
WHERE LEFT(ys_hmcode, 2) IN ('03', '04')
AND ys_yakgu >= '3'
AND (ys_jungji = '' OR ys_jungji > '{ymd.SqlString()}')";

            using (var db = this.GetDB())
            using (var dr = db.GetDataReader(query))
            {
                var result = new List<string>();

                while (dr.Read())
                {
                    // The query selects only ys_code, so only Code is taken from each model.
                    result.Add(new YsModel(dr).Code);
                }
                // The result is cached even when empty, so a date with no matching codes is not
                // queried again.
                drugYsCodesCacheManager.AddCache(ymd, result);

                return result;
            }
        }
    }
}
