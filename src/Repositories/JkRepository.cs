/*
 * Finds the jk entry for a code as of a given date and remembers each hit in a per-instance cache
 * keyed by code and date.
 */
using CommonLib.Extensions;
using wellaRia.Libs;
using wellaRia.Models;
using System.Data.Common;

namespace wellaRia.Repositories {
  public class JkRepository : RepositoryBase {
    private CacheManager<JkModel> codeYmdCacheManager;
    public JkRepository() {
      codeYmdCacheManager = new CacheManager<JkModel>();
      Database = "cs2002";
      Table = "jk";
    }

    private string CodeYmdKey(string code, string ymd) {
      // The ^| separator keeps the code and date parts of the key apart.
      return code + "^|" + ymd;
    }

    public JkModel GetModel(string ysCode, string ymd) {
      string key = CodeYmdKey(ysCode, ymd);
      if (codeYmdCacheManager.TryGetCache(key, out JkModel model)) {
        return model;
      }

      // Taking the newest jk_ymd on or before ymd selects the entry in effect on that date.
      string query = "SELECT jk_code, jk_ycode, jk_kormyung FROM " + Table + "\n" +
       "WHERE jk_code = '" + ysCode.SqlString() + "'\n" +
       "AND jk_ymd <= '" + ymd.SqlString() + "'\n" +
       "ORDER BY jk_ymd DESC\n" +
       "LIMIT 1";
      using (var db = GetDB()) {
        using (DbDataReader reader = db.GetDataReader(query)) {
          if (reader.Read()) {
            model = new JkModel(reader);
            codeYmdCacheManager.AddCache(key, model);
            return model;
          }
          // A miss returns an empty JkModel rather than null and is not cached, so the same lookup
          // queries again later.
          return new JkModel();
        }
      }
    }
  }
}
