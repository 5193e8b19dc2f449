/*
 * Works out a start and end date for a chart and ymd. For weibgu '1' the range comes from the
 * latest it/ich row that covers the date, and any blank bound is filled with ymd itself. For every
 * other weibgu the range is the whole calendar month of ymd.
 */
using CommonLib.Databases;
using CommonLib.Extensions;
using CommonLib.Logs;
using wellaRia.Database;
using wellaRia.Models;
using System;
using System.Data.Common;

namespace wellaRia.Repositories {
  public class ItWithIchRepository : RepositoryBase {
    public ItWithIchRepository() {
      Database = "cs2002";
    }

    public ItWithIchModel GetStartAndEndYmd(string chart, string ymd, string weibgu) {
      ItWithIchModel model;
      if (weibgu == "1") {
        model = GetLatestModel(chart, ymd);
        if (model == null) {
          // Null means no covering row exists, and callers stop on it.
          return null;
        }
        // With UseSkBunri the ich start date is used, otherwise the it admission date; either one
        // falls back to ymd when empty.
        if (Program.Setup.UseSkBunri) {
          model.StartYmd = model.StartYmd == "" ? ymd : model.StartYmd;
        } else {
          model.StartYmd = model.IbYmd == "" ? ymd : model.IbYmd;
        }
        model.EndYmd = model.EndYmd == "" ? ymd : model.EndYmd;
      } else {
        model = new ItWithIchModel();
        DateTime d = ymd.ToDate();
        model.StartYmd = d.ToString("yyyyMM01");
        // The end day is the month's day count, for example 30 for a 30-day month or 29 for a
        // leap-year February.
        model.EndYmd = d.ToString("yyyyMM") + DateTime.DaysInMonth(d.Year, d.Month).ToString();
      }

      return model;
    }

    public ItWithIchModel GetLatestModel(string chart, string ymd) {
      // A row qualifies when ch_ibymd is on or before ymd and ch_startymd is on or before ymd, and
      // also either ch_gubun is '0' with ch_jabo at most '1', or ch_endymd is on or after ymd. The
      // newest ch_startymd is read first.
      string query = "SELECT it_ibymd, ch_startymd, ch_endymd\n" +
        "FROM it\n" +
        "INNER JOIN ich\n" +
        "ON it_chart = ch_chart\n" +
        "AND it_ibymd = ch_ibymd\n" +
        "WHERE ch_chart = '" + chart.SqlString() + "'\n" +
        "AND ch_ibymd <= '" + ymd.SqlString() + "'\n" +
        "AND ( (ch_gubun = '0' \n" +
        "       AND ch_jabo <= '1'\n" +
        "       AND ch_startymd <= '" + ymd.SqlString() + "' \n" +
        "    ) OR (\n" +
        "       ch_startymd <= '" + ymd.SqlString() + "' \n" +
        "       AND ch_endymd >= '" + ymd.SqlString() + "' \n" +
        "    )\n" +
        ")\n" +
        "ORDER BY ch_startymd DESC";


      using (var db = GetDB()) {
        using (DbDataReader reader = db.GetDataReader(query)) {
          if (reader.Read()) {
            return new ItWithIchModel(reader);
          }
          return null;
        }
      }
    }
  }
}
