/*
 * Looks up the token password for Program.CurrentYKiho, first in the shared CacheManager and
 * otherwise in the cs row whose cs_gubun is '001' and whose cs_code is that value. Only non-empty
 * results are cached, so a blank or missing password is queried again on every call.
 */
using CommonLib.Caches;
using CommonLib.Extensions;
using wellaRia.Database;
using wellaRia.Encryptions;
using System;
using System.Data.Common;

namespace wellaRia.Repositories {
  public class CsRepostiory {
    /// <summary>
    /// The key appends the value to a fixed prefix, so each value gets its own cache entry.
    /// </summary>
    private string PwdCacheKey(string yKiho) {
      return "20230301123000-token-pwd" + yKiho;
    }

    public string GetTokenPassword() {
      string yKiho = Program.CurrentYKiho;
      string key = PwdCacheKey(yKiho);
      if (CacheManager.Instance.TryGetValue(key, out string password)) {
        return password;
      }

      string query = "SELECT " + EncUtils.DecryptMariaSql("") + " cs_oauthpwd FROM cs\n" +
        "WHERE cs_gubun = '001'\n" +
        "AND cs_code = '" + yKiho.SqlString() + "'\n" +
        "";

      using (var db = DbUtils.CreateCPM()) {
        using (DbDataReader reader = db.GetDataReader(query)) {
          if (reader.Read()) {
            password = reader["cs_oauthpwd"] == DBNull.Value ? "" : (string)reader["cs_oauthpwd"];
            if (!string.IsNullOrEmpty(password)) {
              CacheManager.Instance.Add(key, password);
            }
            return password;
          }
          // When no row matches, an empty string is returned and nothing is cached.
          return "";
        }
      }
    }
  }
}
