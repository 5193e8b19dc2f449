/*
 * Lets the sending controller drive its window: progress, per-record status, the grid, messages
 * and the send date.
 */
using wellaRia.Controllers;
using wellaRia.Models;
using System;

namespace wellaRia.Views
{
    public interface IKHealthDemon
    {
        /// <summary>
        /// Holds the controller's running state; KHealthDemonController.IsRunning reads and writes
        /// this flag instead of keeping its own.
        /// </summary>
        bool IsPending { get; set; }
        DateTime Date { get; set; }

        void SetController(KHealthDemonController controller);
        void SetProgress(KHMainProgressArgs e);
        void ClearProgress();
        void ClearGrid();
        void ShowMessage(string message);
        void Initialize(DateTime date);
        void SetSendingStatus(long jrAuto, string status, string errorReason = "");
    }
}
