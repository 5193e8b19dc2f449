/*
 * The main window runs the send for one day, either by hand or once a day from a 30-second timer,
 * and shows the progress and the status of each visit. The buttons and the timer call into
 * KHealthDemonController, which drives the form back through IsPending, SetProgress,
 * SetSendingStatus and the other public members. The constructor passes this form to a new
 * controller and keeps no reference to it; the controller field is assigned only through
 * SetController. A manual run passes true to Run and the scheduled run passes false.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using wellaRia.Controllers;
using wellaRia.Models;

namespace wellaRia.Views
{
    /// <summary>
    /// The main window: the send date, run and cancel, the progress, and the grid of the visits
    /// sent with their status.
    /// </summary>
    public class KHealthDemonForm : Form, IKHealthDemon
    {
        private readonly DateTimePicker dtpDate = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(12, 14), Width = 120 };
        private readonly Button btnRun = new Button { Text = "전송", Location = new Point(142, 12), Width = 80 };
        /// <summary>
        /// Starts disabled and is enabled only while IsPending is true.
        /// </summary>
        private readonly Button btnCancel = new Button { Text = "취소", Location = new Point(228, 12), Width = 80, Enabled = false };
        private readonly Button btnSetting = new Button { Text = "설정", Location = new Point(332, 12), Width = 76 };
        private readonly Button btnLst = new Button { Text = "전송내역", Location = new Point(414, 12), Width = 76 };
        private readonly Button btnDtl = new Button { Text = "전송상세", Location = new Point(496, 12), Width = 76 };
        private readonly ProgressBar progressBar = new ProgressBar { Location = new Point(12, 46), Width = 560 };
        private readonly Label lblProgress = new Label { Location = new Point(12, 74), Width = 560 };
        private readonly DataGridView grid = new DataGridView
        {
            Location = new Point(12, 100),
            Size = new Size(560, 300),
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            AllowUserToAddRows = false,
            ReadOnly = true,
            RowHeadersVisible = false,
        };

        /// <summary>
        /// A Windows Forms timer ticks on the UI thread. With a 30-second interval, the running
        /// minute is normally checked twice.
        /// </summary>
        private readonly Timer scheduleTimer = new Timer { Interval = 30 * 1000 };

        private KHealthDemonController controller;

        /// <summary>
        /// The day of the last scheduled run, so that it runs once a day.
        /// </summary>
        private DateTime scheduledDay;

        public KHealthDemonForm()
        {
            Text = "진료정보 전송";
            ClientSize = new Size(584, 412);
            grid.Columns.Add("JrAuto", "접수번호");
            grid.Columns.Add("Chart", "차트번호");
            grid.Columns.Add("Suname", "수진자명");
            grid.Columns.Add("Ymd", "진료일자");
            grid.Columns.Add("Status", "상태");
            grid.Columns.Add("Reason", "사유");
            grid.Columns["Reason"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Controls.AddRange(new Control[] { dtpDate, btnRun, btnCancel, btnSetting, btnLst, btnDtl, progressBar, lblProgress, grid });

            // True marks the run as manual; CheckSchedule passes false for the timed one.
            btnRun.Click += async (s, e) => await controller.Run(true);
            btnCancel.Click += (s, e) => controller.CancelSend();
            btnSetting.Click += (s, e) => new KHealthSettingForm().ShowDialog(this);
            btnLst.Click += (s, e) => new LstForm().Show(this);
            btnDtl.Click += (s, e) => new DtlForm(controller).Show(this);
            // The current time is passed in, so CheckSchedule can also be called with any chosen
            // time.
            scheduleTimer.Tick += async (s, e) => await CheckSchedule(DateTime.Now);

            // The created controller is not stored here. The click handlers depend on
            // SetController having been called with it.
            new KHealthDemonController(this);
            scheduleTimer.Start();
        }

        /// <summary>
        /// Once a day at the stored running time: sends the stored send date, as a scheduled run.
        /// </summary>
        public async Task CheckSchedule(DateTime now)
        {
            // The running time is read again on every tick, so a changed setting applies without a
            // restart.
            var runningTime = Program.BaselistRepository.GetRunningDate();
            // Only the hour and minute are compared. Example: with a running time of 09:30, ticks
            // at 09:30:10 and 09:30:40 both match. The first tick runs and sets scheduledDay, and
            // the second returns because scheduledDay is already today. A tick at 09:31 returns
            // because the minute differs.
            if (scheduledDay == now.Date || now.Hour != runningTime.Hour || now.Minute != runningTime.Minute)
            {
                return;
            }

            // This is set before awaiting Run, so a tick that fires while the run is still
            // awaiting returns instead of starting a second run.
            scheduledDay = now.Date;
            // Setting Date moves the picker, so the scheduled run uses the stored send date and
            // the window shows it.
            Date = Program.BaselistRepository.GetSendDate();
            await controller.Run(false);
        }

        public bool IsPending
        {
            // Pending is read from the run button: the form is pending exactly when Run is
            // disabled.
            get => !btnRun.Enabled;
            set
            {
                btnRun.Enabled = !value;
                btnCancel.Enabled = value;
            }
        }

        public DateTime Date
        {
            // .Date drops any time part the picker carries.
            get => dtpDate.Value.Date;
            set => dtpDate.Value = value;
        }

        public void SetController(KHealthDemonController controller)
        {
            this.controller = controller;
        }

        public void Initialize(DateTime date)
        {
            Date = date;
        }

        /// <summary>
        /// A waiting row may come with no visit, only its khealth_dtl row.
        /// </summary>
        public void SetProgress(KHMainProgressArgs e)
        {
            // ProgressBar.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, which
            // default to 0–100, so Per must stay in that range.
            progressBar.Value = e.Per;
            // The chart comes from the visit, or else from the khealth_dtl row. It is null when
            // neither is present.
            var chart = e.Jr?.Chart ?? e.Kd?.Chart;
            lblProgress.Text = $"[{e.ProgressType}] {e.CurrentCount}/{e.TotalCount} {chart} {e.Jr?.Suname}";

            if (e.Jr != null)
            {
                // One grid row is added per progress event that has a visit, marked 전송중 until
                // SetSendingStatus finds it by its JrAuto cell.
                grid.Rows.Add(e.Jr.Auto, e.Jr.Chart, e.Jr.Suname, e.Jr.Ymd, "전송중", "");
            }
        }

        public void ClearProgress()
        {
            progressBar.Value = 0;
            lblProgress.Text = "";
        }

        public void ClearGrid()
        {
            grid.Rows.Clear();
        }

        public void ShowMessage(string message)
        {
            MessageBox.Show(this, message, Text);
        }

        public void SetSendingStatus(long jrAuto, string status, string errorReason = "")
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                // Equals on two objects compares the boxed values, so a match needs the cell to
                // hold a long equal to jrAuto; an int with the same number would not match. Every
                // row with that number is updated, not just the first.
                if (Equals(row.Cells["JrAuto"].Value, jrAuto))
                {
                    row.Cells["Status"].Value = status;
                    row.Cells["Reason"].Value = errorReason;
                }
            }
        }
    }
}
