/*
 * Builds a KHAuthor for a jinchal and date from the DoctorRepository record, adding the kwamok
 * name that KtRepository returns for the doctor's kwamok.
 */
using wellaRia.Models;

namespace wellaRia.Repositories {
  internal class KHAuthorRepository {
    private readonly DoctorRepository _doctorRepository = new DoctorRepository();
    private readonly KtRepository _ktRepository = new KtRepository();

    public KHAuthor GetAuthor(string jinchal, string ymd) {
      DoctorModel dModel = _doctorRepository.GetModel(jinchal, ymd);
      // dModel is used without a null check, so GetModel must return a model.
      string kwamokName = _ktRepository.GetKwamokName(dModel.Kwamok);

      return new KHAuthor {
        DoctorName = dModel.Name,
        Kwamok = dModel.Kwamok,
        KwamokName = kwamokName,
        Meonheo = dModel.Meonheo
      };
    }
  }
}
