/*
 * Writes error records to the khealth_err table of the cpm database and purges old ones. A static
 * Instance is shared, and the one-argument Save uses Program.CurrentSaup. Each Save writes one row
 * with the saup's yoyangkiho and the running file version.
 */
using CommonLib.Databases;
using CommonLib.Extensions;
using CommonLib.Logs;
using wellaRia.Database;
using wellaRia.Encryptions;
using wellaRia.Models;
using wellaRia.Utils;
using System;

namespace wellaRia.Repositories {
  public class KHealthErrRepository : RepositoryBase {
    private static readonly KHealthErrRepository kHealthErrRepository = new KHealthErrRepository();
    public KHealthErrRepository() {
      Database = "cpm";
      Table = "khealth_err";
    }

    public static KHealthErrRepository Instance {
      get {
        return kHealthErrRepository;
      }
    }

    public void Save(KHealthErr ke) {
      string saup = Program.CurrentSaup;
      Save(saup, ke);
    }

    public void Save(string saup, KHealthErr ke) {
      // Any exception while building or running the query is logged and swallowed, so recording an
      // error never throws to the caller.
      try {
        string yoyangkiho = Program.SaupSetup[saup].Yoyangkiho;
        // REPLACE INTO overwrites an existing row that has the same primary or unique key instead
        // of failing on a duplicate.
        string query = "REPLACE INTO " + Table + "(\n" +
          "  ke_yoyangkiho, ke_ymd, ke_version, ke_chart, ke_errortype, ke_error, ke_test, ke_error_dtl\n" +
          ") VALUES (\n" +
          string.Format("  '{0}', '{1}', '{2}', '{3}', '{4}', '{5}', {6}, {7}\n",
          yoyangkiho.SqlString(),
          ke.Ymd.SqlString(),
          VersionUtils.FileVersion,
          ke.Chart.SqlString(),
          ke.ErrorType,
          ke.Error.SqlString(),
          TestIndex,
          EncUtils.EncryptMariaSql(ke.ErrorDtl.SqlString())) + ")";

        using (var db = DbUtils.CreateCPM()) {
          db.Execute(query);
        }
      } catch (Exception e) {
        LogUtils.Save(e.ToString());
      }
    }

    public void DeleteOlderThanTwoWeeksData() {
      // Compares ke_ymd as a string with the yyyyMMdd date two weeks before now, which only orders
      // correctly when ke_ymd is stored as yyyyMMdd.
      string query = "DELETE FROM " + Table + "\n" +
        "WHERE ke_ymd < DATE_FORMAT(DATE_SUB(NOW(), INTERVAL 2 WEEK), '%Y%m%d') ";

      // Unlike Save, a failure here is not caught and reaches the caller.
      using (var db = DbUtils.CreateCPM()) {
        db.Execute(query);
      }
    }
  }
}
