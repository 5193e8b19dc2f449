/*
 * Turns a visit's js rows into KHCondition items. ItWithIchRepository supplies the date range, and
 * each skcode is reduced to English letters and digits.
 */
using CommonLib.Extensions;
using wellaRia.Models;
using System.Collections.Generic;
using System.Linq;

namespace wellaRia.Repositories {
  internal class KHConditionRepository {
    public List<KHCondition> GetConditions(JrModel jr) {
      JsRepository jsRepository = new JsRepository(jr.Saup);
      ItWithIchModel itWithIchModel = Program.ItWithIchRepository.GetStartAndEndYmd(jr.Chart, jr.Ymd, jr.Weibgu);
      if (itWithIchModel == null) {
        // Null means no date range could be found. This differs from an empty list, which means no
        // rows fell in the range.
        return null;
      }
      return jsRepository.GetModels(jr.Chart, jr.Weibgu, jr.Yuhyung, jr.Jinchal, itWithIchModel.StartYmd, itWithIchModel.EndYmd)
        .Select(js => new KHCondition {
          SkCode = js.Skcode.ToEnglishAndNumbersOnly(),
          SkMyung = js.Etc4,
          Ymd = js.Ymd
        })
        .ToList();
    }
  }
}
