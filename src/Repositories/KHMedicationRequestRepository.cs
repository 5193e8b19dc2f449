/*
 * Builds medication requests for a visit. Prescription lines from JyRepository are kept only when
 * their yscode is among the drug codes YsRepository returns for the date. Each kept line is
 * combined with its jk entry for the code and name, and with a dosage built from br and ys data.
 * An empty result is returned as null, not as an empty list.
 */
using wellaRia.Libs;
using wellaRia.Models;
using System.Collections.Generic;

namespace wellaRia.Repositories {
  public class KHMedicationRequestRepository {
    private readonly JkRepository _jkRepository = new JkRepository();
    private readonly YsRepository _ysRepository = new YsRepository();
    private readonly BrRepository _brRepository = new BrRepository();

    private HHMedication CreateMedication(JyModel jy, JkModel jk) {
      // Prefers the jk ycode and the jy name, falling back to the other source when the preferred
      // one is empty.
      string medicationCode = string.IsNullOrEmpty(jk.Ycode) ? jy.Yscode : jk.Ycode;
      string medicationName = string.IsNullOrEmpty(jy.Myung)
        ? jk.Kormyung
        : jy.Myung;

      return new HHMedication {
        Code = medicationCode,
        Name = medicationName
      };
    }

    private HHDosage CreateDosage(JyModel jy) {
      string yongbupName = _brRepository.GetYongbupName(jy.Yongbup, jy.Hcode, jy.Wecode);
      YsModel ysModel = _ysRepository.GetModel(jy.Yscode);

      // The per-dose amount is ilto divided by haesu, rounded to four decimal places.
      return new HHDosage {
        Toyak = System.Math.Round(jy.Ilto / jy.Haesu, 4).ToString(),
        Haesu = jy.Haesu.ToString(),
        Chongto = jy.Chongto.ToString(),
        Danwi = string.IsNullOrEmpty(ysModel?.Danwi) ? "미등록" : ysModel.Danwi,
        YongbupName = yongbupName
      };
    }

    public List<KHMedicationRequest> GetMediRequests(string saup, long jrAuto, string ymd) {
      JyRepository jyRepository = new JyRepository(saup);
      List<string> ysCodes = _ysRepository.GetDrugYsCodes(ymd);
      List<JyModel> jyList = jyRepository.GetPrescriptionList(ymd, jrAuto)
        .FindAll(jy => ysCodes.Exists(ysCode => ysCode?.ToLower() == jy.Yscode?.ToLower()));
      List<KHMedicationRequest> mediReqList = new List<KHMedicationRequest>();
      jyList.ForEach(jy => {
        // The JkRepository field lives as long as this repository, so repeated codes on the same
        // date reuse its cached entry.
        JkModel jkModel = _jkRepository.GetModel(jy.Yscode, ymd);
        HHMedication medication = CreateMedication(jy, jkModel);
        HHDosage dosage = CreateDosage(jy);

        KHMedicationRequest khMediReq = new KHMedicationRequest {
          Ymd = ymd,
          Medication = medication,
          Dosage = dosage
        };

        mediReqList.Add(khMediReq);
      });
      return mediReqList.Count == 0 ? null : mediReqList;
    }
  }
}
