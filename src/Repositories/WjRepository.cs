/*
 * Loads one wj row by chart, with the jumin column decrypted, and caches each row it finds per
 * instance.
 */
using CommonLib.Databases;
using CommonLib.Extensions;
using wellaRia.Database;
using wellaRia.Encryptions;
using wellaRia.Libs;
using wellaRia.Models;
using System.Data.Common;

namespace wellaRia.Repositories
{
    public class WjRepository : RepositoryBase
    {
        private readonly CacheManager<WjModel> cacheManager = new CacheManager<WjModel>();

        public WjRepository()
        {
            Database = "cs2002";
            this.Table = "wj";
        }

        public WjModel GetModel(string chart)
        {
            if (cacheManager.TryGetCache(chart, out var value))
            {
                return value;
            }

            // On MariaDB the wj_csuname column is aliased as wj_suname, so WjModel reads one
            // column name on either database.
            var sql = Program.Setup.ConnectionInfo.IsMariaDB ? "wj_csuname wj_suname" : "wj_suname";

            // The jumin column goes through EncUtils.DecryptSql inside the query, and the value
            // read goes through EncUtils.DecryptValue before it is cached.
            string query = $@"SELECT wj_chart, {sql}, wj_sex, wj_birthday, wj_juso, wj_post, wj_tel, wj_hptel,
       {EncUtils.DecryptSql("wj_jumin")}
FROM {Table}
WHERE wj_chart = '{chart.SqlString()}'";

            using (var db = this.GetDB())
            using (var dr = db.GetDataReader(query))
            {
                if (dr.Read())
                {
                    value = new WjModel(dr);
                    value.Jumin = EncUtils.DecryptValue(value.Jumin);
                    cacheManager.AddCache(chart, value);
                    return value;
                }
                else
                {
                    // A missing chart returns a new empty WjModel that is not cached, so later
                    // calls for it query again.
                    return new WjModel();
                }
            }
        }
    }
}
