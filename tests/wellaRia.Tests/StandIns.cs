using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CommonLib.Databases;
using KHealthApi;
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

        static KHealthApiServer api;

        /// <summary>
        /// The health-record API stand-in, started once on a port of its own (the start command's
        /// may be listening on the settings' one) with the program's three addresses pointed at
        /// it; its tokens last a second, so that each test that waits that long fetches a new one.
        /// </summary>
        public static KHealthApiServer Api
        {
            get
            {
                if (api == null)
                {
                    var config = KHealthApiConfig.Load(Path.Combine(Root, "stubs", "KHealthApi", "config.json"));
                    config.TokenSeconds = 1;
                    config.Prefix = "http://127.0.0.1:18091/";
                    foreach (var name in new[] { "TOKEN_URL", "SEND_URL", "KHEALTH_URL" })
                    {
                        Properties.Settings.Default[name] = ((string)Properties.Settings.Default[name]).Replace("http://127.0.0.1:18090/", config.Prefix);
                    }
                    api = new KHealthApiServer(config, Path.Combine(Path.GetTempPath(), "khealth-store-tests"));
                    api.Start();
                }
                return api;
            }
        }

        public static string[] Records => Directory.GetFiles(Api.RecordsDir).Select(Path.GetFileName).OrderBy(f => f).ToArray();

        static Form uiHost;
        static Thread uiThread;

        /// <summary>
        /// Runs a test of a shown window on one thread with a message loop, as the program runs its
        /// windows.
        /// </summary>
        public static void OnUiThread<T>(Func<T> create, Func<T, Task> test) where T : Form
        {
            if (uiHost == null || !uiThread.IsAlive)
            {
                var ready = new ManualResetEventSlim();
                uiThread = new Thread(() =>
                {
                    uiHost = new Form();
                    _ = uiHost.Handle;
                    ready.Set();
                    Application.Run();
                }) { IsBackground = true };
                uiThread.SetApartmentState(ApartmentState.STA);
                uiThread.Start();
                ready.Wait();
            }

            Exception error = null;
            var done = new ManualResetEventSlim();
            uiHost.BeginInvoke(new Action(async () =>
            {
                var form = create();
                try
                {
                    form.Show();
                    await test(form);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                form.Close();
                done.Set();
            }));
            Assert.True(done.Wait(TimeSpan.FromMinutes(2)), "the window's test did not end");
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        public static void Start()
        {
            Bash("stubs/db/load.sh");
            Program.LoadSetup(Path.Combine(Root, "stubs", "db", "clinic.ini"));
        }

        /// <summary>
        /// Also empties the API stand-in's store and lets its last token expire.
        /// </summary>
        public static void StartWithApi()
        {
            Start();
            foreach (var file in Directory.GetFiles(Api.StoreDir, "*.json", SearchOption.AllDirectories))
            {
                File.Delete(file);
            }
            System.Threading.Thread.Sleep(1100);
        }
    }
}
