using System.Collections.Generic;
using System.Linq;
using wellaRia.Models;
using wellaRia.Repositories;

namespace wellaRia.Services.DB
{
    public class JrService
    {
        private readonly KHealthDtlRepository _dtlRepository = new KHealthDtlRepository();

        /// <summary>
        /// The visits of ymd, saup by saup, counted within the saup so that IsLastSaup marks its
        /// last visit. skipRecorded leaves out visits already recorded in khealth_dtl.
        /// </summary>
        public IEnumerable<KHMainProgressArgs> GetNormalDatas(string ymd, bool skipRecorded)
        {
            foreach (var saup in Program.SaupSetup.Keys.ToList())
            {
                // Set before anything is read, because the token and other lookups read the
                // current saup from Program.
                Program.CurrentSaup = saup;

                var jrList = new JrRepository(saup).GetListByYmd(ymd);
                if (skipRecorded)
                {
                    jrList = jrList.FindAll(jr => !_dtlRepository.Exists(jr));
                }

                var currentCount = 0;
                foreach (var jr in jrList)
                {
                    yield return new KHMainProgressArgs(jr, ++currentCount, jrList.Count, ProgressType.기본데이터);
                }
            }
        }

        /// <summary>
        /// The waiting khealth_dtl rows with their visit, which is null when the visit is gone.
        /// </summary>
        public IEnumerable<KHMainProgressArgs> GetWaitDatas(string ymd)
        {
            var kds = _dtlRepository.GetWaitModels();

            var currentCount = 0;
            foreach (var kd in kds)
            {
                Program.CurrentSaup = kd.Saup;
                yield return new KHMainProgressArgs(GetJrByKd(kd), ++currentCount, kds.Count, ProgressType.검사미완료, kd);
            }
        }

        /// <summary>
        /// Rows from the detail list carry no jr auto, so yuhyung, jinchal and weibgu narrow the
        /// search too.
        /// </summary>
        public JrModel GetJrByKd(KHealthDtlModel kd)
        {
            return new JrRepository(kd.Saup).GetModel(kd.Jrauto, kd.Chart, kd.Ymd, kd.Yuhyung, kd.Jinchal, kd.Weibgu);
        }
    }
}
