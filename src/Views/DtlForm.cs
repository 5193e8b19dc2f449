/*
 * Lists the khealth_dtl rows between the two dates, optionally only the waiting ones, and resends
 * the rows the user selects. Search queries the repository with yyyyMMdd strings, and DisplayList
 * fills the grid and keeps each row's model in the row's Tag. Resend reads those Tags back and
 * hands them to the main window's controller. It then searches again so the grid shows the rows'
 * new state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using wellaRia.Controllers;
using wellaRia.Models;
using wellaRia.Repositories;

namespace wellaRia.Views
{
    /// <summary>
    /// The khealth_dtl rows of a date range with the patient's name; selected rows are resent
    /// through the main window's controller.
    /// </summary>
    public class DtlForm : DateRangeForm, IDtl
    {
        /// <summary>
        /// When checked, the search asks the repository for waiting rows only.
        /// </summary>
        private readonly CheckBox chkWait = new CheckBox { Text = "대기만", Location = new Point(250, 14), Width = 70 };
        private readonly DataGridView grid = new DataGridView
        {
            Location = new Point(12, 46),
            Size = new Size(560, 300),
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            AllowUserToAddRows = false,
            ReadOnly = true,
            RowHeadersVisible = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
        };
        /// <summary>
        /// This is the controller of the main window, passed in from there, so a resend from this
        /// form runs through the same controller as a normal send.
        /// </summary>
        private readonly KHealthDemonController demonController;

        public DtlForm(KHealthDemonController demonController)
        {
            this.demonController = demonController;
            Text = "전송상세";
            ClientSize = new Size(584, 358);
            var btnSearch = new Button { Text = "조회", Location = new Point(326, 12) };
            var btnResend = new Button { Text = "재전송", Location = new Point(407, 12) };
            btnSearch.Click += (s, e) => Search();
            btnResend.Click += async (s, e) => await Resend();
            grid.Columns.Add("Ymd", "진료일자");
            grid.Columns.Add("Chart", "차트번호");
            grid.Columns.Add("SuName", "수진자명");
            grid.Columns.Add("Weibgu", "외래/입원");
            grid.Columns.Add("Wait", "대기");
            grid.Columns["Wait"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Controls.AddRange(new Control[] { dtpStart, dtpEnd, chkWait, btnSearch, btnResend, grid });
        }

        public bool IsWait => chkWait.Checked;

        public void Search()
        {
            // Both dates go to the repository as yyyyMMdd strings with their time dropped, because
            // StartDate and EndDate return only the date part.
            DisplayList(new KHealthDtlRepository().GetModels(StartDate.ToString("yyyyMMdd"), EndDate.ToString("yyyyMMdd"), IsWait));
        }

        public void DisplayList(List<KHealthDtlModel2> kds)
        {
            // The grid is cleared first, so each search replaces the previous list instead of
            // adding to it.
            grid.Rows.Clear();
            foreach (var kd in kds)
            {
                // A Weibgu of "1" shows as 입원 and any other value as 외래. A Wait of 1 shows 대기, and
                // anything else shows blank.
                var index = grid.Rows.Add(kd.Ymd, kd.Chart, kd.SuName, kd.Weibgu == "1" ? "입원" : "외래", kd.Wait == 1 ? "대기" : "");
                // The row's model is kept in Tag so that Resend can recover it without reading the
                // cell texts back.
                grid.Rows[index].Tag = kd;
            }
        }

        /// <summary>
        /// Resends the selected rows; each shows in the main window's grid with its status.
        /// </summary>
        public async Task Resend()
        {
            // Only the selected rows are taken. With no selection, an empty list is still passed
            // to the controller.
            var kds = grid.SelectedRows.Cast<DataGridViewRow>().Select(row => (KHealthDtlModel)row.Tag).ToList();
            await demonController.Resend(kds);
            // The list is searched again only after the resend has finished, so the 대기 column
            // reflects it.
            Search();
        }
    }
}
