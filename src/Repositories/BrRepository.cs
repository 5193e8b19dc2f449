using System.Collections.Generic;
using wellaRia.Libs;
using wellaRia.Models;

namespace wellaRia.Repositories
{
    /// <summary>
    /// Dosage instructions (용법); names are cached per code for the life of this instance.
    /// </summary>
    public class BrRepository : RepositoryBase
    {
        private readonly CacheManager<string> cacheManager = new CacheManager<string>();

        public BrRepository()
        {
            Database = "cs2002";
            Table = "br";
        }

        /// <summary>
        /// The instruction's name for the drug kind (hcode 03 oral, 04 injection); "" when the code
        /// is not registered. Whether the drug is given in or out of the hospital (wecode) does not
        /// change the name.
        /// </summary>
        public string GetYongbupName(string yongbup, string hcode, string wecode)
        {
            var key = hcode + "^|" + yongbup;
            if (cacheManager.TryGetCache(key, out var value))
            {
                return value;
            }

            string query = $@"SELECT br_code, br_myung FROM {Table}
WHERE br_code = @code
AND br_mcode = @mcode";

            using (var db = GetDB())
            using (var dr = db.GetDataReader(query, new Dictionary<string, object> { ["@code"] = yongbup ?? "", ["@mcode"] = hcode ?? "" }))
            {
                value = dr.Read() ? new BrModel(dr).Myung : "";
                cacheManager.AddCache(key, value);
                return value;
            }
        }
    }
}
