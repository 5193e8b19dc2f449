/*
 * Tests the self-update path, the gzip helpers and resident-number decryption. Store puts two
 * compressed files of a given version into eclickfiles and lists their target directories in
 * installfilepaths. UpdateManager then compares that version with the running one and either
 * writes the files or leaves them alone. Each test runs in its own temporary folder set as the
 * current directory, and Dispose restores the old directory and deletes the folder. The full
 * update test runs a copy of the built program as a separate process and checks the replaced
 * files, the backup and how it restarts itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CommonLib.Encryptions;
using Newtonsoft.Json.Linq;
using wellaRia.Compressions.Utils;
using wellaRia.Database;
using wellaRia.Libs;
using wellaRia.Repositories;
using Xunit;

namespace wellaRia.Tests
{
    public class UpdateTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance keeps each test's folder apart from every other test's.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "wellaRia-update-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured before the constructor changes the current directory, so Dispose can go back to
        /// it.
        /// </summary>
        readonly string oldDirectory = Directory.GetCurrentDirectory();

        public UpdateTests()
        {
            StandIns.Start();
            Directory.CreateDirectory(Path.Combine(folder, "bin"));
            File.WriteAllText(Path.Combine(folder, "wellaRia.exe"), "old exe");
            // UpdateManager works on files relative to the current directory, which is why the old
            // wellaRia.exe is placed in this folder.
            Directory.SetCurrentDirectory(folder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(oldDirectory);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Each call adds notice.txt under "\docs" and wellaRia.exe at the root, both
        /// gzip-compressed and with a fixed last-write time that the update test later expects on
        /// the written file.
        /// </summary>
        static void Store(string version)
        {
            using (var db = DbUtils.CreateCPM())
            {
                foreach (var (name, path, text) in new[] { ("notice.txt", "\\docs", "공지"), ("wellaRia.exe", "", "new exe") })
                {
                    db.Execute("INSERT INTO eclickfiles (ef_filename, ef_path, ef_fileversion, ef_file, ef_lastwritetime) VALUES (@name, @path, @version, @file, '2026-12-01 09:00:00')",
                        new Dictionary<string, object> { ["@name"] = name, ["@path"] = path, ["@version"] = version, ["@file"] = GZipUtils.Compress(Encoding.UTF8.GetBytes(text)) });
                }
                // The KHEALTH rows give the directory each file is installed into: notice.txt into
                // docs and wellaRia.exe into the program folder.
                db.Execute("INSERT INTO installfilepaths (if_gubun, if_filename, if_directory) VALUES ('KHEALTH', 'notice.txt', 'docs'), ('KHEALTH', 'wellaRia.exe', '')");
            }
        }

        static UpdateManager Manager() => new UpdateManager(new EClickFilesRepository(), new InstallFilePathsRepository());

        [Fact]
        public void StartWithANewerStoredVersionReplacesTheFilesAndRestarts()
        {
            var program = Path.Combine(folder, "program");
            var built = Path.Combine(StandIns.Root, "src", "bin", "Debug", "net48");
            // The build output is copied into a separate folder, so the update only overwrites the
            // copy and the original bytes stay available for the backup comparison.
            StandIns.Bash($"cp -r {built} {program} && cp stubs/db/clinic.ini {program}/");
            Store("1.0.1.0");

            // The program runs as the start command runs it, with the cmd stand-in on PATH; the cmd
            // stand-in starts the program again through mono, and this mono only writes down how.
            File.WriteAllText(Path.Combine(folder, "bin", "mono"), $"#!/usr/bin/env bash\necho \"$@\" > {folder}/restarted\n");
            // The real mono path is resolved before PATH is changed. That way this run uses the
            // real mono, while a later restart through PATH finds the recording script first.
            StandIns.Bash($"chmod +x {folder}/bin/mono; m=$(command -v mono); cd {program} && PATH={folder}/bin:{StandIns.Root}/stubs/cmd:$PATH MONO_IOMAP=all $m wellaRia.exe");

            Assert.Equal("new exe", File.ReadAllText(Path.Combine(program, "wellaRia.exe")));
            Assert.Equal("공지", File.ReadAllText(Path.Combine(program, "docs", "notice.txt")));
            Assert.Equal(new DateTime(2026, 12, 1, 9, 0, 0), File.GetLastWriteTime(Path.Combine(program, "wellaRia.exe")));
            // Exactly one backup must exist, and its name starts with the replaced file's name.
            var kept = Directory.GetFiles(Path.Combine(program, "DeletedFiles")).Single();
            Assert.StartsWith("wellaRia.exe", Path.GetFileName(kept));
            Assert.Equal(File.ReadAllBytes(Path.Combine(built, "wellaRia.exe")), File.ReadAllBytes(kept));

            var restarted = Path.Combine(folder, "restarted");
            // The restart happens in another process, so this loop polls for up to 100 times 100
            // ms, about ten seconds.
            for (var i = 0; i < 100 && !File.Exists(restarted); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            // The script echoes its arguments, which must be the program's path followed by
            // -auto_update.
            Assert.Equal(Path.Combine(program, "wellaRia.exe") + " -auto_update", File.ReadAllText(restarted).Trim());
        }

        [Fact]
        public void StoredVersionThatIsNotNewerChangesNothing()
        {
            Store("1.0.0.0");

            // A version that is not newer makes UpdateNewVersion return false and write nothing,
            // so the old exe stays and no docs folder appears.
            Assert.False(Manager().UpdateNewVersion());

            Assert.Equal("old exe", File.ReadAllText(Path.Combine(folder, "wellaRia.exe")));
            Assert.False(Directory.Exists(Path.Combine(folder, "docs")));
        }

        [Fact]
        public void FilesHeldOpenForReadingAreCompressedAndComeBack()
        {
            var original = Path.Combine(folder, "notice.txt");
            File.WriteAllText(original, "공지");
            // The source file is kept open for reading while it is compressed and decompressed, so
            // the helpers must cope with files that another handle holds open.
            using (File.OpenRead(original))
            {
                GZipUtils.CompressFile(original, original + ".gz");
            }
            using (File.OpenRead(original + ".gz"))
            {
                GZipUtils.DecompressFile(original + ".gz", Path.Combine(folder, "back.txt"));
            }

            Assert.Equal("공지", File.ReadAllText(Path.Combine(folder, "back.txt")));
        }

        [Fact]
        public void HiraEncryptedResidentNumberComesOutInTheRecord()
        {
            // The number is encrypted with a trailing space, yet the expected hash below is of the
            // number without it.
            var encrypted = new clsCryption().encryptToHiraEncryption(Properties.Settings.Default.ENC_KEY, "8001011234567 ");
            DbUtils.CreateCs2002().Execute("UPDATE wj SET wj_jumin = @jumin WHERE wj_chart = '00000001'", new Dictionary<string, object> { ["@jumin"] = encrypted });
            var ini = Path.Combine(folder, "clinic.ini");
            // Switching ENCTYPE from N to H makes the helper decrypt wj_jumin with the Hira
            // scheme.
            File.WriteAllText(ini, File.ReadAllText(Path.Combine(StandIns.Root, "stubs", "db", "clinic.ini")).Replace("ENCTYPE=N", "ENCTYPE=H"));

            var helper = Path.Combine(StandIns.Root, "tests", "HiraRecord", "bin", "Debug", "net48", "HiraRecord.exe");
            // The helper runs as its own process with the ini, visit 1 and D2, and prints the
            // record as JSON.
            var record = JObject.Parse(StandIns.Bash($"MONO_IOMAP=all mono {helper} {ini} 1 {StandIns.D2}"));

            Assert.Equal(EncryptUtils.GetSha256Hash("8001011234567"), (string)record["patient"]["residentRegistrationNumber"]);
        }
    }
}
