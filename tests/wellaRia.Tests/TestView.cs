/*
 * Implements IKHealthDemon without a window. It keeps the last status text for each jr_auto in
 * Statuses and each message in Messages, and it ignores progress updates.
 */
using System;
using System.Collections.Generic;
using wellaRia.Controllers;
using wellaRia.Models;
using wellaRia.Views;

namespace wellaRia.Tests
{
    /// <summary>
    /// Takes the main window's place where its modal message box would block a test (manual runs).
    /// </summary>
    public class TestView : Views.IKHealthDemon
    {
        public bool IsPending { get; set; }
        public DateTime Date { get; set; }
        public KHealthDemonController Controller { get; private set; }
        public readonly Dictionary<long, string> Statuses = new Dictionary<long, string>();
        public readonly List<string> Messages = new List<string>();

        public void SetController(KHealthDemonController controller) => Controller = controller;
        public void Initialize(DateTime date) => Date = date;
        public void SetProgress(KHMainProgressArgs e) { }
        public void ClearProgress() { }
        public void ClearGrid() => Statuses.Clear();
        public void ShowMessage(string message) => Messages.Add(message);
        /// <summary>
        /// The status and the reason are joined by a space and trimmed, so an empty reason leaves
        /// only the status. A later call for the same jrAuto overwrites the earlier one.
        /// </summary>
        public void SetSendingStatus(long jrAuto, string status, string errorReason = "") => Statuses[jrAuto] = (status + " " + errorReason).Trim();
    }
}
