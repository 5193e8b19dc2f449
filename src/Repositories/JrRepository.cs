/*
 * Reads visit rows from the monthly jr tables of the saup's jinryo database. The table is chosen
 * from the first six characters of ymd. Both methods return an empty list or null instead of
 * querying when that table does not exist.
 */
using CommonLib.Databases;
using CommonLib.Extensions;
using CommonLib.Logs;
using wellaRia.Database;
using wellaRia.Models;
using System.Collections.Generic;
using System.Data.Common;

namespace wellaRia.Repositories {
  public class JrRepository : JinryoRepositoryBase {
    public JrRepository(string saup) : base(saup) {
    }

    public string JrTbl(string ymd) {
      // A yyyyMMdd value maps to the table named jr plus its yyyyMM part.
      return $"jr{ymd.Left(6)}";
    }

    public List<JrModel> GetListByYmd(string ymd) {
      string jrTbl = JrTbl(ymd);
      List<JrModel> list = new List<JrModel>();
      if (!TableManager.Exists(Database, jrTbl)) {
        return list;
      }
      // Only rows of this saup on exactly ymd whose jr_dc is not '1' are returned.
      string query = "SELECT jr_auto, jr_saup, jr_chart, jr_suname, jr_weibgu, jr_ymd, jr_yuhyung, jr_jinchal, jr_stat\n" +
          "FROM " + jrTbl + "\n" +
          "WHERE jr_saup = '" + Saup.SqlString() + "'\n" +
          "AND jr_ymd = '" + ymd.SqlString() + "'\n" +
          "AND jr_dc <> '1' ";
      using (var db = GetDB()) {
        using (DbDataReader reader = db.GetDataReader(query)) {
          while (reader.Read()) {
            list.Add(new JrModel(reader));
          }

          return list;
        }
      }
    }

    /// <summary>
    /// Returns the first row for the chart and day that passes the optional filters, or null when
    /// none does.
    /// </summary>
    internal JrModel GetModel(long jrAuto, string chart, string ymd, string yuhyung = "", string jinchal = "", string weibgu = "") {
      string jrTbl = JrTbl(ymd);
      if (!TableManager.Exists(Database, jrTbl)) {
        return null;
      }
      string query = "SELECT jr_auto, jr_saup, jr_chart, jr_suname, jr_weibgu, jr_ymd, jr_yuhyung, jr_jinchal, jr_stat\n" +
          "FROM " + jrTbl + "\n" +
          "WHERE jr_chart = '" + chart.SqlString() + "'\n" +
          "AND jr_ymd = '" + ymd.SqlString() + "'\n" +
          "AND jr_dc <> '1' ";
      // A positive jrAuto picks the row by itself, and yuhyung, jinchal and weibgu are then
      // ignored. Otherwise each non-empty one narrows the match.
      if (jrAuto > 0) {
        query += string.Format("\nAND jr_auto = {0} ", jrAuto);
      } else {
        if (!string.IsNullOrEmpty(yuhyung)) {
          query += "\nAND jr_yuhyung = '" + yuhyung.SqlString() + "' ";
        }
        if (!string.IsNullOrEmpty(jinchal)) {
          query += "\nAND jr_jinchal = '" + jinchal.SqlString() + "' ";
        }
        if (!string.IsNullOrEmpty(weibgu)) {
          query += "\nAND jr_weibgu = '" + weibgu.SqlString() + "' ";
        }
      }
      using (var db = GetDB()) {
        using (DbDataReader reader = db.GetDataReader(query)) {
          // With several matches and no ORDER BY, the database decides which row is returned.
          return reader.Read() ? new JrModel(reader) : null;
        }
      }
    }
  }
}
