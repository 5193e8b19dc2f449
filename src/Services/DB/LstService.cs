using wellaRia.Repositories;

namespace wellaRia.Services.DB
{
    public class LstService
    {
        /// <summary>
        /// A scheduled run waits this long after another send stamped the day's row.
        /// </summary>
        private const int SendingSeconds = 300;

        private KHealthLstRepository LstRepository => Program.KHealthLstRepository;

        /// <summary>
        /// A day with no row gets one and may send. A scheduled run is refused for a complete day,
        /// or while another send is stamping it; a manual run always goes. A day that may send has
        /// its row reset.
        /// </summary>
        public bool CanSendData(string ymd, bool manually)
        {
            if (!LstRepository.TryGetModel(ymd, out var kl))
            {
                LstRepository.Save(0, ymd);
                return true;
            }

            if (!manually && (kl.Complete == 1 || kl.SecTimeSpan < SendingSeconds))
            {
                return false;
            }

            LstRepository.Save(kl.Auto, ymd);
            return true;
        }
    }
}
