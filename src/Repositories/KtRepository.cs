/*
 * Looks up a name in the kt table from a short code, keeping found names in a per-instance cache.
 */
using CommonLib.Databases;
using wellaRia.Database;
using wellaRia.Libs;

using System.Data.Common;
using CommonLib.Extensions;

namespace wellaRia.Repositories
{
    public class KtRepository : RepositoryBase
    {
        readonly CacheManager<string> cacheManager = new CacheManager<string>();

        public KtRepository()
        {
            Database = "cs2002";
            Table = "kt";
        }

        public string GetKwamokName(string kwamok)
        {
            if (cacheManager.TryGetCache(kwamok, out var value))
            {
                return value;
            }

            // The code is prefixed with "16" before matching, so a kwamok of "01" is looked up as
            // kt_code '1601'.
            string query = $@"SELECT kt_myung FROM {Table}
WHERE kt_code = '16{kwamok.SqlString()}'";

            using (var db = DbUtils.CreateCs2002())
            using (var dr = db.GetDataReader(query))
            {
                if (dr.Read())                
                {
                    // A NULL kt_myung is stored and returned as "".
                    value = dr.Get<string>("kt_myung") ?? "";
                    cacheManager.AddCache(kwamok, value);

                    return value;
                }
                else
                {
                    // Misses are not cached, so an unknown code queries the database again on
                    // every call.
                    return string.Empty;
                }
            }
        }
    }
}
