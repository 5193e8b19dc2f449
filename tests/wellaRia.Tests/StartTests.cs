/*
 * Checks that StandIns.Start leaves the program set up for one clinic with its send tables, and
 * that DtoCreator turns stored visits into a KHealthMain record with every section filled in or a
 * ValidationException. Visit reads a visit's chart number from the monthly jr table and loads it
 * through JrRepository, and Build feeds that visit to DtoCreator. Tests pick the kind of visit by
 * its jr_auto: 1 is an outpatient, 2 an emergency, 3 an inpatient, and 4 and 5 fail validation.
 * One test reloads the setup from a changed ini to reach a MySQL server through ODBC.
 */
using System.ComponentModel.DataAnnotations;
using System.IO;
using CommonLib.Databases;
using System.Linq;
using System.Threading.Tasks;
using wellaRia.Database;
using wellaRia.Models;
using wellaRia.Repositories;
using wellaRia.Services;
using Xunit;

namespace wellaRia.Tests
{
    public class StartTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so Start runs again before every test.
        /// </summary>
        public StartTests()
        {
            StandIns.Start();
        }

        /// <summary>
        /// The table name is "jr" plus the first six characters of D2, so the lookup only finds
        /// visits in D2's month; the chart read here and D2 itself are both passed to GetModel for
        /// saup "01".
        /// </summary>
        JrModel Visit(long auto) => new JrRepository("01").GetModel(auto, StandIns.Scalar(DbUtils.Create("jinryo01"), $"SELECT jr_chart FROM jr{StandIns.D2.Substring(0, 6)} WHERE jr_auto = {auto}").ToString(), StandIns.D2);

        async Task<KHealthMain> Build(long auto)
        {
            var creator = new DtoCreator(Visit(auto));
            // The model is only filled once this call has completed, so KHealthMain must be read
            // after the await; any ValidationException thrown here reaches the caller of Build.
            await creator.SetKHealthMainModel(true);
            return creator.KHealthMain;
        }

        [Fact]
        public void StartReadsTheIniAndTheClinicAndCreatesTheSendTables()
        {
            Assert.True(Program.Setup.ConnectionInfo.IsMariaDB);
            Assert.Equal("127.0.0.1", Program.Setup.ConnectionInfo.Server);
            Assert.Equal(3306, Program.Setup.ConnectionInfo.Port);
            Assert.Equal(EncryptType.None, Program.Setup.EncType);
            Assert.True(Program.Setup.IsNewLab);
            // Exactly one saup is configured, so it also becomes the current one.
            Assert.Equal(new[] { "01" }, Program.SaupSetup.Keys.ToArray());
            Assert.Equal("01", Program.CurrentSaup);
            Assert.Equal("12345678", Program.CurrentYKiho);
            Assert.Equal("샘플내과의원", Program.SaupSetup["01"].Sangho);
            Assert.True(TableManager.Exists("cs2002", "khealth_lst"));
            Assert.True(TableManager.Exists("cs2002", "khealth_dtl"));
        }

        [Fact]
        public async Task StartOnAMySqlServerConnectsThroughTheOdbcString()
        {
            var ini = Path.Combine(Path.GetTempPath(), "clinic-mysql.ini");
            // Only the "05=4" entry changes, to "05=1", and the assertions below show this turns
            // the loaded setup away from MariaDB.
            File.WriteAllText(ini, File.ReadAllText(Path.Combine(StandIns.Root, "stubs", "db", "clinic.ini")).Replace("05=4", "05=1"));

            // LoadSetup replaces Program.Setup, which DbUtils reads when it opens a connection, so
            // the next block checks which database class it now creates.
            Program.LoadSetup(ini);

            Assert.False(Program.Setup.ConnectionInfo.IsMariaDB);
            using (var db = DbUtils.CreateCs2002())
            {
                Assert.IsType<MySqlDB>(db);
            }
            Assert.Equal("12345678", Program.CurrentYKiho);
            Assert.Equal("홍길동", (await Build(1)).Patient.Suname);
        }

        [Fact]
        public async Task OutpatientRecordHoldsEverySection()
        {
            var main = await Build(1);

            Assert.Equal("12345678", main.Organization.Yoyangkiho);
            Assert.Equal("04524", main.Organization.Address.PostalCode);
            Assert.Equal(new[] { "02-111-2222", "02-111-2223" }, main.Organization.Telecoms.Select(t => t.Value));

            var patient = main.Patient;
            Assert.Equal("00000001", patient.Chart);
            Assert.Equal("홍길동", patient.Suname);
            Assert.Equal("male", patient.Gender);
            // The record carries only the SHA-256 hash of the resident number, never the number
            // itself.
            Assert.Equal(CommonLib.Encryptions.EncryptUtils.GetSha256Hash("8001011234567"), patient.Jumin);
            Assert.Equal("010-1234-5678", patient.Telecom.Single().Value);
            Assert.Equal("서울특별시 종로구 1", patient.Address.Text);

            // The encounter id joins the saup, the six-character month prefix of D2 and the
            // visit's jr_auto with underscores, for example 01_ plus that prefix plus _1.
            Assert.Equal($"01_{StandIns.D2.Substring(0, 6)}_1", main.Encounter.Id);
            Assert.Equal(StandIns.D2, main.Encounter.StartDate);
            Assert.Equal("AMB", main.Encounter.CareType);

            Assert.Equal("김의사", main.Author.DoctorName);
            Assert.Equal("12345", main.Author.Meonheo);
            Assert.Equal("내과", main.Author.KwamokName);

            Assert.Equal(new[] { "J00", "E119" }, main.Conditions.Select(c => c.SkCode));
            Assert.Equal("급성 비인두염[감기]", main.Conditions[0].SkMyung);

            var medication = main.MediRequests.Single();
            Assert.Equal("643500010", medication.Medication.Code);
            Assert.Equal("타이레놀정500mg", medication.Medication.Name);
            // The five dosage fields are compared as one array in this order: Toyak, Danwi, Haesu,
            // Chongto, YongbupName.
            Assert.Equal(new[] { "1", "정", "3", "3", "1일 3회 식후 30분" },
                new[] { medication.Dosage.Toyak, medication.Dosage.Danwi, medication.Dosage.Haesu, medication.Dosage.Chongto, medication.Dosage.YongbupName });

            // Observations are told apart by Category; Single fails if a category holds more than
            // one.
            var lab = main.Observations.Single(o => o.Category == "Specimen");
            Assert.Equal("B1010", lab.Code);
            Assert.Equal("일반혈액검사", lab.Name);
            Assert.Equal(new[] { "WBC 6.5 4.0-10.0", "HGB 14.2 13.0-17.0" }, lab.Components.Select(c => $"{c.Code} {c.Value} {c.RefValue}"));

            var xray = main.Observations.Single(o => o.Category == "Radiology");
            Assert.Equal("G2101", xray.Code);
            // The accession number is "ACC" plus D2 plus "001", and it is also collected into
            // AccessionNumbers.
            Assert.Equal($"ACC{StandIns.D2}001", xray.AccessionNumber);
            Assert.Equal("양측 폐야 깨끗함. 특이소견 없음.", xray.Value);
            Assert.Equal(new[] { $"ACC{StandIns.D2}001" }, main.AccessionNumbers);
        }

        [Fact]
        public async Task EmergencyAndInpatientVisitsHaveTheirCareTypeAndSpan()
        {
            Assert.Equal("EMER", (await Build(2)).Encounter.CareType);

            // The inpatient's diagnoses span the months from the admission to the visit.
            var inpatient = await Build(3);
            Assert.Equal("IMP", inpatient.Encounter.CareType);
            // The conditions are sorted first, so only the set of codes is checked and not their
            // order.
            Assert.Equal(new[] { "I10", "I639" }, inpatient.Conditions.Select(c => c.SkCode).OrderBy(c => c));
            // Chongto here is "1", while the outpatient prescription above has "3".
            Assert.Equal("1", inpatient.MediRequests.Single().Dosage.Chongto);
        }

        [Fact]
        public async Task FailedChecksGiveTheirMessage()
        {
            // ThrowsAsync awaits Build, so the exception raised inside SetKHealthMainModel is
            // caught and its message is compared exactly.
            var nameless = await Assert.ThrowsAsync<ValidationException>(() => Build(4));
            Assert.Equal("patient-name 누락", nameless.Message);

            var labWithoutResult = await Assert.ThrowsAsync<ValidationException>(() => Build(5));
            Assert.Equal("검사 미완료", labWithoutResult.Message);
        }
    }
}
