/*
 * A view contract for list rows over a date range; it searches and shows the results.
 */
using wellaRia.Models;
using System;
using System.Collections.Generic;

namespace wellaRia.Views
{
    public interface ILst
    {
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        void Search();
        void DisplayList(List<KHealthLstModel> kls);
    }
}
