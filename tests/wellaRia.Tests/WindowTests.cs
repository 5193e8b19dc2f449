/*
 * Drives the settings, send list and send detail windows on a UI thread through
 * StandIns.OnUiThread, after StandIns.StartWithApi has prepared the database and API. Find picks
 * the single control of a type, and Rows flattens a form's only grid into one string per row, so
 * each test can press buttons and compare what the grid shows. The assertions then check what was
 * stored through the repositories or the database.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using wellaRia.Database;
using wellaRia.Repositories;
using wellaRia.Views;
using Xunit;

namespace wellaRia.Tests
{
    public class WindowTests
    {
        public WindowTests()
        {
            StandIns.StartWithApi();
        }

        /// <summary>
        /// Single fails when no control matches or when several do, so without a filter the form
        /// must hold exactly one control of that type.
        /// </summary>
        static T Find<T>(Form form, Func<T, bool> which = null) where T : Control =>
            form.Controls.OfType<T>().Single(which ?? (c => true));

        /// <summary>
        /// string.Join writes a null cell as an empty string, which is why a row with an empty name
        /// shows two spaces in a row, as in "00000004  대기".
        /// </summary>
        static string[] Rows(Form form, params string[] columns) =>
            Find<DataGridView>(form).Rows.Cast<DataGridViewRow>().Select(row => string.Join(" ", columns.Select(c => row.Cells[c].Value))).ToArray();

        [Fact]
        public void SettingsAreSavedAndComeBackForTheSender()
        {
            StandIns.OnUiThread(() => new KHealthSettingForm(), async form =>
            {
                Assert.Equal(new object[] { 1, "06:00", "clinic01", "clinic01-pw" }, new object[] { form.SendDays, form.RunningTime.ToString("HH:mm"), form.Id, form.Pw });

                form.SendDays = 3;
                form.RunningTime = DateTime.Today.AddHours(14).AddMinutes(5);
                form.Id = "clinic02";
                form.Pw = "secret";
                // Saving must persist the values, because the second form, a new instance, has to
                // read them back.
                Find<Button>(form, b => b.Text == "저장").PerformClick();
            });

            StandIns.OnUiThread(() => new KHealthSettingForm(), async form =>
            {
                Assert.Equal(new object[] { 3, "14:05", "clinic02", "secret" }, new object[] { form.SendDays, form.RunningTime.ToString("HH:mm"), form.Id, form.Pw });
            });
            // The send date is today minus SendDays, which is 3 days after the save.
            Assert.Equal(DateTime.Today.AddDays(-3), Program.BaselistRepository.GetSendDate());
            // Only the token body entries whose keys start with "user", or whose key is
            // "password", are checked, in the order the body yields them.
            Assert.Equal("clinic02 secret", string.Join(" ", Program.BaselistRepository.GetTokenBody().Where(kv => kv.Key.StartsWith("user") || kv.Key == "password").Select(kv => kv.Value)));
        }

        [Fact]
        public void SendListShowsTheRangeNewestFirst()
        {
            foreach (var ymd in new[] { "20261101", "20261103", "20261105", "20261110" })
            {
                Program.KHealthLstRepository.Save(0, ymd);
            }
            // Of the four days, only the 5th is marked complete.
            Program.KHealthLstRepository.UpdateComplete("20261105");

            StandIns.OnUiThread(() => new LstForm(), async form =>
            {
                form.StartDate = new DateTime(2026, 11, 2);
                form.EndDate = new DateTime(2026, 11, 5);
                Find<Button>(form, b => b.Text == "조회").PerformClick();

                // The range from the 2nd to the 5th leaves out the 1st and the 10th, and rows come
                // newest first with the 5th marked complete.
                Assert.Equal(new[] { "20261105 1", "20261103 0" }, Rows(form, "Ymd", "Complete"));
            });
        }

        [Fact]
        public void SendDetailListsTheRangeAndTheWaitingRowsAndResendsThem()
        {
            StandIns.OnUiThread(() => new KHealthDemonForm(), async main =>
            {
                // Running the schedule first sends the visits and creates the khealth_dtl rows
                // that the detail window lists.
                await main.CheckSchedule(Program.BaselistRepository.GetRunningDate());
                StandIns.Scalar(DbUtils.CreateCs2002(), "UPDATE ch SET ch_values = '95' WHERE ch_auto = 3");

                Find<Button>(main, b => b.Text == "전송상세").PerformClick();
                var detail = (DtlForm)main.OwnedForms.Single();
                detail.StartDate = DateTime.Today.AddDays(-1);
                detail.EndDate = DateTime.Today.AddDays(-1);
                var search = Find<Button>(detail, b => b.Text == "조회");

                search.PerformClick();
                Assert.Equal(new[] { "00000001 홍길동 ", "00000002 김영희 ", "00000003 이철수 ", "00000004  대기", "00000005 박민수 대기" }, Rows(detail, "Chart", "SuName", "Wait"));

                // With the checkbox ticked, the search lists only the rows still waiting.
                Find<CheckBox>(detail).Checked = true;
                search.PerformClick();
                Assert.Equal(new[] { "00000004", "00000005" }, Rows(detail, "Chart"));

                var grid = Find<DataGridView>(detail);
                grid.ClearSelection();
                // Only the second row, chart 00000005 with jr_auto 5, is selected, so only that
                // visit is resent.
                grid.Rows[1].Selected = true;
                await detail.Resend();

                // After a successful resend, visit 5 leaves the waiting list, the main window
                // shows it as 성공, and its kd_wait becomes 0.
                Assert.Equal(new[] { "00000004" }, Rows(detail, "Chart"));
                Assert.Equal(new[] { "5 성공" }, Rows(main, "JrAuto", "Status"));
                Assert.Equal("0", StandIns.Scalar(DbUtils.CreateCs2002(), "SELECT kd_wait FROM khealth_dtl WHERE kd_jrauto = 5").ToString());
                detail.Close();
            });
        }
    }
}
