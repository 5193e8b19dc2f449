/*
 * Maps a JrModel to a KHEncounter that starts and ends on the visit's ymd.
 */
using wellaRia.Models;

namespace wellaRia.Repositories {
  public class KHEncounterRepository {
    public KHEncounter ConvertJrToEncounter(JrModel jr) {
      KHEncounter encounter = new KHEncounter();
      // The id joins saup, the yyyyMM part of ymd and the visit auto number, as saup_yyyyMM_auto.
      encounter.Id = $"{jr.Saup}_{jr.Ymd.Substring(0, 6)}_{jr.Auto}";
      encounter.StartDate = jr.Ymd;
      encounter.EndDate = jr.Ymd;
      encounter.CareType = GetCareType(jr);
      return encounter;
    }

    /// <summary>
    /// weibgu '2' gives EMER when stat is '1' and AMB otherwise; any other weibgu gives IMP.
    /// </summary>
    private string GetCareType(JrModel jr) {
      if (jr.Weibgu == "2") {
        return jr.Stat == "1" ? "EMER" : "AMB";
      }
      return "IMP";
    }
  }
}
