using System;
using System.Diagnostics;
using System.IO;
using CommonLib.Databases;
using wellaRia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace wellaRia.Tests
{
    /// <summary>
    /// Loads the database stand-in afresh and starts the program's setup on it, as Main does.
    /// </summary>
    public static class StandIns
    {
        public static readonly string Root = FindRoot();

        public static string D2 => DateTime.Today.AddDays(-1).ToString("yyyyMMdd");

        static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "wellaRia.slnx")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }

        public static string Bash(string script)
        {
            var process = Process.Start(new ProcessStartInfo("bash", $"-c \"{script.Replace("\"", "\\\"")}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Root,
            });
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
            return output.Trim();
        }

        /// <summary>
        /// The first column of the first row, or null.
        /// </summary>
        public static object Scalar(IDatabase db, string sql)
        {
            using (db)
            using (var dr = db.GetDataReader(sql))
            {
                return dr.Read() ? dr.GetValue(0) : null;
            }
        }

        public static void Start()
        {
            Bash("stubs/db/load.sh");
            Program.LoadSetup(Path.Combine(Root, "stubs", "db", "clinic.ini"));
        }
    }
}
