/*
 * Starts the program. It loads the ini settings and the clinic rows of each saup into static
 * state, runs the update check, and opens the main window only when no update was started. Other
 * classes read this shared state: CurrentSaup picks the saup whose row CurrentYKiho reads.
 * LoadSetup must run before any of these members is used, because Setup is null until then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommonLib.Databases;
using wellaRia.Database;
using wellaRia.Libs;
using wellaRia.Models;
using wellaRia.Properties;
using wellaRia.Repositories;
using wellaRia.Views;

namespace wellaRia
{
    public static class Program
    {
        /// <summary>
        /// RepositoryBase.TestIndex reads this value, so with false every repository writes 0 to
        /// the test columns.
        /// </summary>
        public const bool IsTest = false;

        public static ClickSetup Setup { get; private set; }
        public static Dictionary<string, SaupSetup> SaupSetup => Setup.SaupSetup;
        public static string CurrentSaup { get; set; }
        /// <summary>
        /// Throws KeyNotFoundException when CurrentSaup is not a key of SaupSetup. LoadSetup starts
        /// it at the first key.
        /// </summary>
        public static string CurrentYKiho => SaupSetup[CurrentSaup].Yoyangkiho;

        public static string SendURL => Settings.Default.SEND_URL;
        public static string TokenURL => Settings.Default.TOKEN_URL;

        public static IniManager IniManager { get; private set; }

        public static readonly BaselistRepository BaselistRepository = new BaselistRepository();
        public static readonly KHealthLstRepository KHealthLstRepository = new KHealthLstRepository();
        public static readonly KHTokenRepository TokenRepository = new KHTokenRepository();
        public static readonly ItWithIchRepository ItWithIchRepository = new ItWithIchRepository();

        [STAThread]
        static void Main()
        {
            // INI_PATH is combined with the folder of the executable, so a relative setting
            // resolves next to the exe.
            LoadSetup(Path.Combine(Application.StartupPath, Settings.Default.INI_PATH));

            var updateManager = new UpdateManager(new EClickFilesRepository(), new InstallFilePathsRepository());
            updateManager.DeleteOldFiles();
            // When UpdateNewVersion returns true, Main returns before any window is created, so
            // the process ends.
            if (updateManager.UpdateNewVersion())
            {
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new KHealthDemonForm());
        }

        /// <summary>
        /// Reads the ini and the clinic's details of each saup, then creates the send tables.
        /// </summary>
        public static void LoadSetup(string iniPath)
        {
            IniManager = new IniManager(iniPath);
            Setup = new ClickSetup();
            Setup.SetEncType(IniManager.Read("KHEALTH", "ENCTYPE"));
            Setup.SetNewLab(IniManager.Read("KHEALTH", "NEWLAB"));
            // Only an exact "Y" turns this on. The comparison is case-sensitive, so "y" or a
            // missing key gives false.
            Setup.SetUseSkBunri(IniManager.Read("KHEALTH", "SKBUNRI") == "Y");
            Setup.SetSaupSetup(ReadSaupSetup());
            // First() throws InvalidOperationException when the hs table has no rows.
            CurrentSaup = SaupSetup.Keys.First();

            TableManager.CreateTables();
        }

        static Dictionary<string, SaupSetup> ReadSaupSetup()
        {
            var result = new Dictionary<string, SaupSetup>();
            // Both the connection and the reader are disposed when the block ends, even if reading
            // throws.
            using (var db = DbUtils.CreateCs2002())
            using (var dr = db.GetDataReader("SELECT * FROM hs ORDER BY hs_saup"))
            {
                while (dr.Read())
                {
                    var setup = new SaupSetup();
                    dr.SetProperties(setup);
                    // SetProperties fills the model from the row's columns. Rows are keyed by
                    // hs_saup as text, so a repeated saup keeps the last row.
                    result[dr["hs_saup"].ToString()] = setup;
                }
            }
            return result;
        }
    }
}
