/*
 * Returns the prescription lines of one visit, matched by jrAuto and ymd in that month's jy table
 * of the saup's jinryo database.
 */
using CommonLib.Databases;
using CommonLib.Extensions;
using CommonLib.Logs;
using wellaRia.Database;
using wellaRia.Models;
using System.Collections.Generic;
using System.Data.Common;

namespace wellaRia.Repositories {
  public class JyRepository : JinryoRepositoryBase {
    public JyRepository(string saup) : base(saup) {
    }



    public List<JyModel> GetPrescriptionList(string ymd, long jrAuto) {
      string tbl = "jy" + ymd.Left(6);
      List<JyModel> list = new List<JyModel>();
      // A missing month table gives an empty list instead of a query error.
      if (!TableManager.Exists(Database, tbl)) {
        return list;
      }
      // Rows with jy_dc '1' or an empty jy_yscode are excluded, only jy_hcode '03' or '04' are
      // kept, and the result is ordered by yuhyung, jinchal and dup.
      string query = "SELECT jy_yscode, jy_myung, jy_yongbup, jy_hcode, jy_wecode, jy_ilto, jy_haesu, jy_chongto\n" +
          "FROM " + tbl + "\n" +
          string.Format("WHERE jy_jrauto = {0}\n", jrAuto) +
          "AND jy_ymd = '" + ymd.SqlString() + "'\n" +
          "AND jy_dc <> '1'\n" +
          "AND jy_yscode <> ''\n" +
          "AND jy_hcode IN ('03', '04')\n" +
          "ORDER BY jy_yuhyung, jy_jinchal, jy_dup";
      using (var db = GetDB()) {
        using (DbDataReader reader = db.GetDataReader(query)) {
          while (reader.Read()) {
            list.Add(new JyModel(reader));
          }
          return list;
        }
      }
    }
  }
}
