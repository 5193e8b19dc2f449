/*
 * Reads diagnosis rows from the monthly js tables of the saup's jinryo database. GetModels covers
 * a date range by querying each month's table in turn and merging the rows. GetJsList reads one
 * day from a single month's table.
 */
using CommonLib.Databases;
using CommonLib.Extensions;
using CommonLib.Utils;
using wellaRia.Database;
using wellaRia.Models;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace wellaRia.Repositories {
  public class JsRepository : JinryoRepositoryBase {
    public JsRepository(string saup) : base(saup) {
    }


    public IEnumerable<JsModel> GetModels(string chart, string weibgu, string yuhyung, string jinchal, string sYmd, string eYmd) {
      List<JsModel> list = new List<JsModel>();
      DateTime sDate = sYmd.ToDate(), eDate = eYmd.ToDate();
      // If either date converts to default(DateTime), an empty result is returned without
      // querying.
      if (sDate == default(DateTime) || eDate == default(DateTime)) {
        return list;
      }
      // Each month yielded between sDate and eDate is visited; months with no table are skipped
      // rather than failing.
      foreach (DateTime dt in DateUtils.LoopMonthRange(sDate, eDate)) {
        string jsTbl = string.Format("js{0:yyyyMM}", dt);
        if (!TableManager.Exists(Database, jsTbl)) {
          continue;
        }
        string query = string.Format(@"
SELECT js_skcode, js_ymd, js_jinchal, js_dup, js_etc4, js_specialcode
FROM {0}
WHERE js_jrauto >= 0
AND js_saup = '{1}'
AND js_chart = '{2}'
AND js_weibgu = '{3}'
AND js_yuhyung = '{4}'
AND js_ymd >= '{5:yyyyMMdd}'
AND js_ymd <= '{6:yyyyMMdd}' ",
jsTbl, Saup.SqlString(), chart.SqlString(), weibgu.SqlString(), yuhyung.SqlString(), sDate, eDate);

        // The jinchal filter is added only when this saup's setup has UseJinchal; otherwise rows
        // of every jinchal are included.
        if (Program.SaupSetup[Saup].UseJinchal) {
          query += @"
AND js_jinchal = '" + jinchal.SqlString() + "'";
        }

        // A separate connection is opened and closed for each month that has a table.
        using (var db = GetDB()) {
          using (DbDataReader reader = db.GetDataReader(query)) {
            while (reader.Read()) {
              list.Add(new JsModel(reader));
            }
          }
        }
      }

      // Orders months newest first, then days ascending within a month, then by jinchal and dup.
      return list.OrderByDescending(s => s.Ymd.Left(6))
        .ThenBy(s => s.Ymd)
        .ThenBy(s => s.Jinchal)
        .ThenBy(s => s.Dup);
    }

    public List<JsModel> GetJsList(string chart, string ymd, string jinchal) {
      // The month table is js plus the first six characters of ymd.
      string tbl = "js" + ymd.Left(6);
      List<JsModel> list = new List<JsModel>();
      // A missing month table yields an empty list.
      if (!TableManager.Exists(Database, tbl)) {
        return list;
      }
      string query = "SELECT js_ymd, js_skcode, js_etc4\n" +
          "FROM " + tbl + "\n" +
          "WHERE js_saup = '" + Saup.SqlString() + "'\n" +
          "AND js_chart = '" + chart.SqlString() + "'\n" +
          "AND js_ymd = '" + ymd.SqlString() + "'\n" +
          "AND js_jinchal = '" + jinchal.SqlString() + "'" +
          "ORDER BY js_yuhyung, js_jinchal, js_dup";
      using (var db = GetDB()) {
        using (DbDataReader reader = db.GetDataReader(query)) {
          while (reader.Read()) {
            list.Add(new JsModel(reader));
          }
          return list;
        }
      }
    }
  }
}
