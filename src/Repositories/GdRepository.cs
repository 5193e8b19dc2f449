/*
 * Lists the gd03 rows in the cs2002 database that belong to one JrModel visit. Rows match on the
 * visit's auto number, chart, ymd, yuhyung and jinchal, and rows whose gd_dc is '1' are left out.
 */
using CommonLib.Extensions;
using wellaRia.Database;
using wellaRia.Models;
using System.Collections.Generic;
using System.Data.Common;

namespace wellaRia.Repositories {
  public class GdRepository : RepositoryBase {
    public GdRepository() {
      Database = "cs2002";
    }

    public List<GdModel> GetLabList(JrModel jr) {
      List<GdModel> list = new List<GdModel>();
      // A missing gd03 table gives an empty list instead of a query error.
      if (!TableManager.Exists(Database, "gd03")) {
        return list;
      }
      string query = "SELECT gd_auto FROM gd03 " +
          string.Format("WHERE gd_jrauto = {0} ", jr.Auto) +
          "AND gd_chart = '" + jr.Chart.SqlString() + "' " +
          "AND gd_ymd = '" + jr.Ymd.SqlString() + "' " +
          "AND gd_yuhyung = '" + jr.Yuhyung.SqlString() + "' " +
          "AND gd_jinchal = '" + jr.Jinchal.SqlString() + "' " +
          "AND gd_dc <> '1' ";
      using (var db = GetDB()) {
        using (DbDataReader reader = db.GetDataReader(query)) {
          // The query has no ORDER BY, so the list keeps whatever order the database returns.
          while (reader.Read()) {
            GdModel model = new GdModel(reader);
            list.Add(model);
          }

          return list;
        }
      }
    }
  }
}
