/*
 * Search formats the view's start and end dates as yyyyMMdd strings, loads models for that range
 * from a new repository, and hands them to the view.
 */
using wellaRia.Models;
using wellaRia.Repositories;

namespace wellaRia.Views
{
    public class LstController
    {
        private readonly ILst view;

        private string Symd=> view.StartDate.ToString("yyyyMMdd");
        private string Eymd=> view.EndDate.ToString("yyyyMMdd");

        public LstController(ILst view)
        {
            this.view = view;
        }

        internal void Search()
        {
            view.DisplayList(new KHealthLstRepository().GetModels(Symd, Eymd));
        }
    }
}
