/*
 * A window that lists the khealth_lst rows of the date range. Search hands the query to a
 * LstController created with this form, and DisplayList is the member that fills the grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using wellaRia.Models;

namespace wellaRia.Views
{
    /// <summary>
    /// The khealth_lst rows of a date range, newest first.
    /// </summary>
    public class LstForm : DateRangeForm, ILst
    {
        private readonly DataGridView grid = new DataGridView
        {
            Location = new Point(12, 46),
            Size = new Size(560, 300),
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            AllowUserToAddRows = false,
            ReadOnly = true,
            RowHeadersVisible = false,
        };
        private readonly LstController controller;

        public LstForm()
        {
            Text = "전송내역";
            ClientSize = new Size(584, 358);
            var btnSearch = new Button { Text = "조회", Location = new Point(250, 12) };
            btnSearch.Click += (s, e) => Search();
            grid.Columns.Add("Ymd", "진료일자");
            grid.Columns.Add("Computer", "컴퓨터");
            grid.Columns.Add("Ip", "IP");
            grid.Columns.Add("Complete", "완료");
            grid.Columns.Add("SendDate", "전송일시");
            grid.Columns["SendDate"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Controls.AddRange(new Control[] { dtpStart, dtpEnd, btnSearch, grid });
            // Unlike the other forms, this one stores the controller directly from its constructor
            // instead of through SetController.
            controller = new LstController(this);
        }

        public void Search()
        {
            controller.Search();
        }

        public void DisplayList(List<KHealthLstModel> kls)
        {
            // The grid is cleared first, so each result replaces the last.
            grid.Rows.Clear();
            foreach (var kl in kls)
            {
                // Complete is shown as its raw value. SendDate uses a 24-hour clock, for example
                // "13:05:00" rather than "01:05:00".
                grid.Rows.Add(kl.Ymd, kl.Computer, kl.Ip, kl.Complete, kl.SendDate.ToString("yyyy-MM-dd HH:mm:ss"));
            }
        }
    }
}
