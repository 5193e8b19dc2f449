/*
 * A view contract for detail rows: a date range, a wait flag, a way to show a list, and a search
 * trigger.
 */
using wellaRia.Models;
using System;
using System.Collections.Generic;

namespace wellaRia.Views
{
    public interface IDtl
    {
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        bool IsWait { get; }

        void DisplayList(List<KHealthDtlModel2> kds);
        void Search();
    }

}
