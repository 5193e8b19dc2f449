/*
 * Builds a KHPatient for a chart from the WjRepository record. It carries name, gender, birthday,
 * address and phone data, and Jumin holds a SHA-256 hash rather than the raw value.
 */
using CommonLib.Encryptions;
using CommonLib.Extensions;
using wellaRia.Models;
using System.Collections.Generic;
using System.Linq;

namespace wellaRia.Repositories {
  public class KHPatientRepository {
    private readonly WjRepository _wjRepository = new WjRepository();

    private List<HHTelecom> GetTelecoms(WjModel wj) {
      HHTelecomCollection telecoms = new HHTelecomCollection();

      telecoms.Add(new HHTelecom {
        Value = wj.Hptel,
        System = "phone"
      });

      // The tel number is offered only when the collection still holds nothing after the hptel
      // entry was added.
      if (telecoms.Count == 0) {
        telecoms.Add(new HHTelecom {
          Value = wj.Tel,
          System = "phone"
        });
      }
      return telecoms.ToList();
    }

    public KHPatient GetPatient(string chart) {
      WjModel wj = _wjRepository.GetModel(chart);
      List<HHTelecom> telecoms = GetTelecoms(wj);

      KHPatient patient = new KHPatient {
        Chart = wj.Chart,
        Suname = wj.Suname,
        Gender = wj.Gender,
        Birthday = wj.Birthday,
      };

      patient.Address = new HHAddress {
        Text = wj.Juso,
        PostalCode = wj.Post
      };

      patient.Jumin = EncryptUtils.GetSha256Hash(wj.Jumin);
      patient.Telecom = telecoms;

#pragma warning disable CS0162 // Unreachable code detected
      // In test mode, only the first seven characters are kept and a fixed masked tail replaces
      // the rest before hashing.
      string jumin = wellaRia.Program.IsTest ? $"{wj.Jumin.Left(7)}*****0" : wj.Jumin;
#pragma warning restore CS0162 // Unreachable code detected

      // This hash overwrites the one assigned above, so the final Jumin always follows the IsTest
      // choice.
      patient.Jumin = EncryptUtils.GetSha256Hash(jumin);

      return patient;
    }
  }
}
