/*
 * Collects a visit's lab results and then its radiology results as KHObservation items, and
 * returns null when there are none. Lab items come from ChRepository.GetLabList, which must report
 * every lab as complete or the call throws. Radiology items take their value from
 * BreportRepository and their accession number from AkRepository.
 */
using wellaRia.Models;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace wellaRia.Repositories {
  public class KHObservationRepository {
    private readonly JkRepository _jkRepository = new JkRepository();
    private readonly ChRepository _chRepository = new ChRepository();

    public List<KHObservation> GetObservations(JrModel jr) {
      List<KHObservation> observations = new List<KHObservation>();
      observations.AddRange(GetLabsObservations(jr));
      observations.AddRange(GetRadiationsObservations(jr));
      return observations.Count == 0 ? null : observations;
    }

    private List<HHComponent> GetComponentsByChModel(ChModel ch) {
      LaRepository laRepository = new LaRepository();
      List<LaModel> laList = laRepository.GetLabListByChModel(ch);
      // Components exist only when LaRepository returns at least one row; otherwise null is
      // returned.
      if (laList?.Count > 0) {
        List<HHComponent> components = new List<HHComponent>();
        laList.ForEach(la => {
          components.Add(new HHComponent {
            Code = string.IsNullOrEmpty(la.Subcode) ? ch.Yscode : la.Subcode,
            Name = string.IsNullOrEmpty(la.Submyung) ? ch.Myung : la.Submyung,
            Value = la.Values,
            RefValue = la.Jungsang
          });
        });
        return components;
      }
      return null;
    }

    private List<KHObservation> GetLabsObservations(JrModel jr) {
      List<ChModel> chList = _chRepository.GetLabList(jr, out bool isAllCompleteLab);
      List<KHObservation> observations = new List<KHObservation>();
      // The lab check runs before radiology is read, so one incomplete lab makes GetObservations
      // throw and return neither kind of item.
      if (!isAllCompleteLab) {
        throw new ValidationException("검사 미완료");
      }
      chList.ForEach(ch => {
        JkModel jkModel = _jkRepository.GetModel(ch.Yscode, ch.Ymd);
        KHObservation observation = new KHObservation {
          Ymd = ch.Ymd,
          Category = "Specimen",
          Code = jkModel?.Ycode ?? ch.Yscode,
          Name = Program.Setup.IsNewLab ? ch.Myung : ch.Submyung,
          Value = ch.Values,
          RefValue = ch.Jungsang
        };
        if (Program.Setup.IsNewLab) {
          observation.Components = GetComponentsByChModel(ch);
        }
        observations.Add(observation);
      });
      return observations;
    }

    private List<KHObservation> GetRadiationsObservations(JrModel jr) {
      List<ChModel> chList = _chRepository.GetRadiationsList(jr);
      List<KHObservation> observations = new List<KHObservation>();
      chList.ForEach(ch => {
        JkModel jkModel = _jkRepository.GetModel(ch.Yscode, ch.Ymd);
        // New Ak and Breport repositories are created for every radiology row.
        string accessionNumber = new AkRepository().GetAccessionNumberByChModel(ch);
        string reportResult = new BreportRepository().GetResultByChModel(ch);

        KHObservation observation = new KHObservation {
          Ymd = ch.Ymd,
          Category = "Radiology",
          Code = string.IsNullOrWhiteSpace(jkModel?.Ycode) ? ch.Yscode : jkModel.Ycode,
          Name = ch.Myung,
          Value = reportResult,
          AccessionNumber = accessionNumber
        };
        observations.Add(observation);
      });
      return observations;
    }
  }
}
