using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using wellaRia.Controllers;
using wellaRia.Database;
using wellaRia.Repositories;
using wellaRia.Services.DB;
using wellaRia.Views;
using Xunit;

namespace wellaRia.Tests
{
    public class SendTests
    {
        readonly TestView view = new TestView();

        public SendTests()
        {
            StandIns.StartWithApi();
            // The controller is not kept here; the tests reach it through view.Controller.
            new KHealthDemonController(view);
        }

        /// <summary>
        /// Each call builds a new database, because StandIns.Scalar disposes the one it is given.
        /// </summary>
        static object Cs2002(string sql) => StandIns.Scalar(DbUtils.CreateCs2002(), sql);
        static object Cpm(string sql) => StandIns.Scalar(DbUtils.CreateCPM(), sql);
        /// <summary>
        /// Gives null when the visit has no khealth_dtl row, since Scalar returns null and ?.
        /// passes it on.
        /// </summary>
        static string Dtl(long jrAuto, string column) => Cs2002($"SELECT {column} FROM khealth_dtl WHERE kd_jrauto = {jrAuto}")?.ToString();

        [Fact]
        public async Task ManualSendPostsEachVisitOnceAndKeepsTheResults()
        {
            // Passing true starts a manual pass, as the test's name says.
            await view.Controller.Run(true);

            var month = StandIns.D2.Substring(0, 6);
            // Stored names start with the encounter id, so the first 12 characters are 01_,
            // yyyyMM, _, the visit's auto and _; with 202405, visit 1 gives 01_202405_1_. Only
            // visits 1 to 3 were posted.
            Assert.Equal(new[] { 1, 2, 3 }.Select(auto => $"01_{month}_{auto}_"), StandIns.Records.Select(f => f.Substring(0, 12)));
            Assert.Equal("성공", view.Statuses[1]);
            // Visit 4 fails validation for a missing patient name, and visit 5 is held because its
            // test is not finished.
            Assert.Equal("실패 patient-name 누락", view.Statuses[4]);
            Assert.Equal("실패 검사 미완료", view.Statuses[5]);
            Assert.Equal("작업이 완료되었습니다.", view.Messages.Last());

            // kd_wait is 0 for a sent visit and 1 for a held one, and kd_id keeps the API's
            // Message, OK.
            Assert.Equal("0", Dtl(1, "kd_wait"));
            Assert.Equal("OK", Dtl(1, "kd_id"));
            Assert.Equal($"ACC{StandIns.D2}001", Dtl(1, "kd_pacsaccnums"));
            Assert.Equal("1", Dtl(4, "kd_wait"));
            Assert.Equal("1", Dtl(5, "kd_wait"));
            Assert.Equal("1", Cs2002($"SELECT kl_complete FROM khealth_lst WHERE kl_ymd = '{StandIns.D2}'").ToString());
            // The CPM summary counts three successes and two failures for this clinic.
            Assert.Equal("3 2", Cpm("SELECT CONCAT(kl_successcount, ' ', kl_failcount) FROM khealth_lst WHERE kl_yoyangkiho = '12345678'"));
            // Both failed visits are logged, under an error type that ends in ValidationException.
            Assert.Equal("2", Cpm("SELECT COUNT(DISTINCT ke_chart) FROM khealth_err WHERE ke_errortype LIKE '%ValidationException' AND ke_chart IN ('00000004', '00000005')").ToString());

            var records = StandIns.Records;
            await view.Controller.Run(true);
            // A second manual pass posts nothing again, so the stored files stay the same.
            Assert.Equal(records, StandIns.Records);
        }

        [Fact]
        public async Task WaitingRecordIsSentOnceItsLabResultIsIn()
        {
            await view.Controller.Run(true);
            // Filling in this value supplies the lab result that holds visit 5.
            Cs2002("UPDATE ch SET ch_values = '95' WHERE ch_auto = 3");

            await view.Controller.Run(true);

            Assert.Equal("성공", view.Statuses[5]);
            Assert.Equal("0", Dtl(5, "kd_wait"));
            Assert.Equal($"ACC{StandIns.D2}002", Dtl(5, "kd_pacsaccnums"));
            Assert.Equal("1", Dtl(4, "kd_wait"));
            // Visit 5 is stored exactly once, and visit 4 keeps waiting.
            Assert.Single(StandIns.Records, f => f.StartsWith($"01_{StandIns.D2.Substring(0, 6)}_5_"));
        }

        [Fact]
        public async Task ADatabaseErrorEndsTheRunOrTheResendAndTheNextOneGoes()
        {
            await view.Controller.Run(true);
            // The waiting rows are read before the table is renamed, so the later Resend calls do
            // not have to read them.
            var kds = new KHealthDtlRepository().GetWaitModels();
            var jr = $"jinryo01.jr{StandIns.D2.Substring(0, 6)}";
            // Renaming the month's visit table makes every read of visits fail.
            Cs2002($"RENAME TABLE {jr} TO jinryo01.jr_away");

            await Assert.ThrowsAnyAsync<Exception>(() => view.Controller.Run(true));
            // After a failed pass the view must not be left pending, or the next pass could not
            // start.
            Assert.False(view.IsPending);
            await Assert.ThrowsAnyAsync<Exception>(() => view.Controller.Resend(kds));
            Assert.False(view.IsPending);

            Cs2002($"RENAME TABLE jinryo01.jr_away TO {jr}");
            Cs2002("UPDATE ch SET ch_values = '95' WHERE ch_auto = 3");
            await view.Controller.Resend(kds);
            Assert.Equal("성공", view.Statuses[5]);
            // The busy message is absent, so the failed passes did not leave a send marked as
            // running.
            Assert.DoesNotContain("데이터가 전송중입니다.!!", view.Messages);
        }

        [Fact]
        public async Task WrongAccountStopsThePassWithTheTokenError()
        {
            Program.BaselistRepository.SaveUser(new User { Id = "clinic01", Pw = "wrong" });

            await view.Controller.Run(true);

            Assert.Contains(view.Messages, m => m.StartsWith("인증에 실패했습니다. 계정 정보를 확인하세요.") && m.Contains("username or password is wrong"));
            Assert.Empty(StandIns.Records);
            Assert.Equal("1", Cs2002("SELECT COUNT(*) FROM khealth_dtl").ToString());
            // The token failure is logged in CPM with the server's description.
            Assert.Contains("username or password is wrong", Cpm("SELECT ke_error FROM khealth_err WHERE ke_errortype = 'TokenError'").ToString());
        }

        [Fact]
        public void ScheduledRunWaitsForACompleteOrBusyDayButManualRunGoes()
        {
            var service = new LstService();
            var ymd = StandIns.D2;
            void Lst(string set) => Cs2002($"UPDATE khealth_lst SET {set} WHERE kl_ymd = '{ymd}'");

            // The first scheduled check passes, the repeat right after it is refused, and a manual
            // check still passes.
            Assert.True(service.CanSendData(ymd, false));
            Assert.False(service.CanSendData(ymd, false));
            Assert.True(service.CanSendData(ymd, true));

            // With the last send an hour back, a scheduled run may go again.
            Lst("kl_senddate = NOW() - INTERVAL 1 HOUR");
            Assert.True(service.CanSendData(ymd, false));

            // A day marked complete refuses scheduled runs even an hour later, but not manual
            // ones.
            Lst("kl_complete = 1, kl_senddate = NOW() - INTERVAL 1 HOUR");
            Assert.False(service.CanSendData(ymd, false));
            Assert.True(service.CanSendData(ymd, true));
        }

        [Fact]
        public void ScheduledRunSendsTheWeekOldVisitMaskedAndDropsOldErrors()
        {
            var old = DateTime.Today.AddDays(-15).ToString("yyyyMMdd");
            // This error row is 15 days old, and the scheduled run must delete it (checked at the
            // end).
            Cpm($"INSERT INTO khealth_err (ke_yoyangkiho, ke_ymd, ke_version, ke_chart, ke_errortype, ke_error, ke_test) VALUES ('12345678', '{old}', '1.0.0.0', '', 'Old', '', 0)");

            StandIns.OnUiThread(() => new KHealthDemonForm(), async form =>
            {
                var runningTime = Program.BaselistRepository.GetRunningDate();
                form.Date = DateTime.Today;
                // One minute before the running time nothing runs, so Date stays today.
                await form.CheckSchedule(runningTime.AddMinutes(1));
                Assert.Equal(DateTime.Today, form.Date);

                await form.CheckSchedule(runningTime);
                // At the running time the run sends yesterday's visits, moves Date back a day and
                // fills seven grid rows.
                Assert.Equal(DateTime.Today.AddDays(-1), form.Date);
                Assert.Equal(7, form.Controls.OfType<DataGridView>().Single().Rows.Count);
            });

            // Exactly one masked record is stored, for the visit from seven days back, visit 7.
            var masked = JObject.Parse(File.ReadAllText(Directory.GetFiles(StandIns.Api.MaskedDir).Single()));
            Assert.Equal($"01_{DateTime.Today.AddDays(-7):yyyyMM}_7", (string)masked["encounter"]["id"]);
            Assert.Equal("00000006", (string)masked["patient"]["id"]);
            foreach (var removed in new[] { "name", "address", "telecom", "residentRegistrationNumber" })
            {
                // Ids are kept, but every personal field is sent as null.
                Assert.Equal(JTokenType.Null, masked["patient"][removed].Type);
            }
            Assert.Equal(JTokenType.Null, masked["organization"]["name"].Type);
            Assert.Equal(JTokenType.Null, masked["author"]["authorName"].Type);
            Assert.Null(Cpm($"SELECT ke_auto FROM khealth_err WHERE ke_ymd = '{old}'"));
        }

        [Fact]
        public void CancelEndsTheRunAndTheRunButtonComesBack()
        {
            StandIns.OnUiThread(() => new KHealthDemonForm(), async form =>
            {
                var grid = form.Controls.OfType<DataGridView>().Single();
                var run = form.Controls.OfType<Button>().Single(b => b.Text == "전송");
                var cancel = form.Controls.OfType<Button>().Single(b => b.Text == "취소");
                // Cancel is clicked as soon as the first row appears, so the pass ends before
                // anything is posted.
                grid.RowsAdded += (s, e) => cancel.PerformClick();

                // The scheduled run, since a manual one ends in a modal message box.
                var running = form.CheckSchedule(Program.BaselistRepository.GetRunningDate());
                // The run button stays disabled while the pass runs and comes back once it ends.
                Assert.False(run.Enabled);
                await running;
                Assert.True(run.Enabled);

                Assert.Empty(StandIns.Records);
                Assert.Equal("실패", grid.Rows[0].Cells["Status"].Value);
                // The row being worked on ends as failed, with the cancel reason.
                Assert.Equal("작업 취소", grid.Rows[0].Cells["Reason"].Value);
                Assert.False(cancel.Enabled);
            });
        }
    }
}
