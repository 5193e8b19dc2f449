/*
 * Moves settings between the view and BaselistRepository. The constructor registers with the view,
 * Load copies the stored send days, run time and account into the view, and Save writes them back.
 */
using wellaRia.Repositories;

namespace wellaRia.Controllers
{
    public class KHealthSettingController
    {
        readonly IKHealthSetting view;

        BaselistRepository BaselistRepository => Program.BaselistRepository;

        public KHealthSettingController(IKHealthSetting view)
        {
            view.SetController(this);
            this.view = view;
        }

        internal void Load()
        {
            view.SendDays = BaselistRepository.GetSendDays();
            view.RunningTime = BaselistRepository.GetRunningDate();

            var user = BaselistRepository.GetUser();

            view.Id = user.Id;
            view.Pw = user.Pw;
        }

        internal bool Save()
        {
            BaselistRepository.SaveSendDays(view.SendDays);
            // Only the hour and minute are stored, as four digits in 24-hour form, so the seconds
            // and the date part are dropped.
            BaselistRepository.SaveRunningHm(view.RunningTime.ToString("HHmm"));
            BaselistRepository.SaveUser(new Repositories.User { Id = view.Id, Pw = view.Pw });

            return true;
        }
    }
}
