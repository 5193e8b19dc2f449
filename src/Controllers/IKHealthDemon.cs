/*
 * Contract for a view driven by KHealthDemonController: a working date, progress display, messages
 * and initialization.
 */
using System;

namespace wellaRia.Controllers
{
    public interface IKHealthDemon
    {
        DateTime Date { set; get; }
        void SetController(KHealthDemonController controller);
        void SetProgress(Models.KHMainProgressArgs e);
        void ClearProgress();
        void ShowMessage(string message);
        void Initialize(DateTime date);
    }
}
