/*
 * Builds a KHOrganization for a saup from its Program.SaupSetup entry. It takes the yoyangkiho,
 * the sangho, the hospital address and postal code, and a phone and fax entry.
 */
using wellaRia.Models;
using System.Collections.Generic;
using System.Linq;

namespace wellaRia.Repositories {
  public class KHOrganizationRepository {
    private HHAddress GetAddress(SaupSetup setup) {
      return new HHAddress {
        Text = setup.HospJuso,
        PostalCode = setup.HospPost
      };
    }

    private List<HHTelecom> GetTelecoms(SaupSetup setup) {
      // The phone entry is offered to HHTelecomCollection before the fax entry, and whatever the
      // collection holds is copied into a plain list.
      return new HHTelecomCollection {
        new HHTelecom {
          Value = setup.Tel,
          System = "phone"
        },
        new HHTelecom {
          Value = setup.FaxNo,
          System = "fax"
        }
      }.ToList();
    }

    public KHOrganization GetOrganization(string saup) {
      SaupSetup setup = Program.SaupSetup[saup];
      HHAddress address = GetAddress(setup);
      List<HHTelecom> telecoms = GetTelecoms(setup);

      KHOrganization organization = new KHOrganization {
        Yoyangkiho = setup.Yoyangkiho,
        Sangho = setup.Sangho,
        Address = address,
        Telecoms = telecoms
      };

      return organization;
    }
  }
}
