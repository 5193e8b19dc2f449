using System.Collections.Generic;
using wellaRia.Libs;
using wellaRia.Models;

namespace wellaRia.Repositories
{
    /// <summary>
    /// Doctors by code (the visit's jinchal), each row in effect from its dt_ymd.
    /// </summary>
    public class DoctorRepository : RepositoryBase
    {
        private readonly CacheManager<DoctorModel> cacheManager = new CacheManager<DoctorModel>();

        public DoctorRepository()
        {
            Database = "cs2002";
            Table = "dt";
        }

        /// <summary>
        /// The latest row on or before ymd; an empty model when there is none.
        /// </summary>
        public DoctorModel GetModel(string jinchal, string ymd)
        {
            var key = jinchal + "^|" + ymd;
            if (cacheManager.TryGetCache(key, out var model))
            {
                return model;
            }

            string query = $@"SELECT dt_code, dt_ymd, dt_name, dt_meonheo, dt_kwamok FROM {Table}
WHERE dt_code = @code
AND dt_ymd <= @ymd
ORDER BY dt_ymd DESC
LIMIT 1";

            using (var db = GetDB())
            using (var dr = db.GetDataReader(query, new Dictionary<string, object> { ["@code"] = jinchal ?? "", ["@ymd"] = ymd ?? "" }))
            {
                if (dr.Read())
                {
                    model = new DoctorModel(dr);
                    cacheManager.AddCache(key, model);
                    return model;
                }
                return new DoctorModel();
            }
        }
    }
}
