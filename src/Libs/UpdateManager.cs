/*
 * Replaces installed files with newer copies held in a repository, then relaunches the program.
 * UpdateNewVersion calls UpdateAll. If an update exists, UpdateAll walks the install paths, moves
 * each current file into a DeletedFiles folder and writes the repository's decompressed bytes in
 * its place. Only when that loop finishes does it start a delayed relaunch and exit. Target paths
 * are built from the process's current directory, while the relaunch uses the executing assembly's
 * location.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using wellaRia.Repositories;
using CommonLib.Logs;

namespace wellaRia.Libs
{
    public class UpdateManager
    {
        private readonly EClickFilesRepository efRepository;
        private readonly InstallFilePathsRepository installFilePathsRepository;

        private string DeletedFilesDir => Path.Combine(Directory.GetCurrentDirectory(), "DeletedFiles");

        public string GetDelFilePath(string fileName)
        {
            if (!Directory.Exists(DeletedFilesDir))
            {
                Directory.CreateDirectory(DeletedFilesDir);
            }
            // A millisecond timestamp and a new guid are appended so moves of the same name do not
            // collide, even within one millisecond. For example, a.dll becomes
            // a.dll20240101093000123 followed by the guid's 32 digits.
            return Path.Combine(DeletedFilesDir, string.Format("{0}{1:yyyyMMddHHmmssfff}{2:N}", fileName, DateTime.Now, Guid.NewGuid()));
        }

        public void DeleteOldFiles()
        {
            if(Directory.Exists(DeletedFilesDir))
            {
                var directory = new DirectoryInfo(DeletedFilesDir);
                foreach(var file in directory.GetFiles())
                {
                    try
                    {
                        // Errors are swallowed, so a file still in use stays where it is and a
                        // later call tries again.
                        file.Delete();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// 현재 폴더
        /// </summary>
        private string CurrentDirectory => Directory.GetCurrentDirectory();

        public UpdateManager(EClickFilesRepository efRepository, InstallFilePathsRepository installFilePathsRepository)
        {
            this.efRepository = efRepository;
            this.installFilePathsRepository = installFilePathsRepository;
        }

        private bool UpdateAll()
        {
            if (efRepository.IsUpdateFileExists)
            {
                var pathToUpdate = installFilePathsRepository.GetKHealthPaths();
                foreach (var pathInfo in pathToUpdate)
                {
                    var efFile = efRepository.GetEClickFiles(pathInfo.FileName, pathInfo.Directory);
                    // Entries with no stored file are skipped, and the installed copy is left as
                    // it is.
                    if (efFile.File != null)
                    {
                        var outFileName = Path.Combine(CurrentDirectory, pathInfo.Directory, pathInfo.FileName);
                        var outFile = new FileInfo(outFileName);

                        try
                        {
                            // Each path clears DeletedFiles first and then moves the current file
                            // there. If that file is absent, the move throws and is only logged,
                            // and the write below still creates the file.
                            DeleteOldFiles();
                            var delFilePath = GetDelFilePath(pathInfo.FileName);
                            outFile.MoveTo(delFilePath);
                        }
                        catch (Exception ex)
                        {
                            LogUtils.Save($"Failed to move file 1 {outFileName} to deleted files: {ex.Message}");
                        }


                        try
                        {
                            // MoveTo repoints the old FileInfo at its new path in DeletedFiles, so
                            // a fresh one is needed for the target.
                            outFile = new FileInfo(outFileName);
                            if (!outFile.Directory.Exists)
                                outFile.Directory.Create();

                            File.WriteAllBytes(outFileName, efFile.DecompressedFileBuffer);
                            // The file gets the stored timestamp rather than the time it was
                            // written.
                            outFile.LastWriteTime = efFile.LastWriteTime;
                        }
                        catch (Exception ex)
                        {
                            LogUtils.Save($"Failed to move file 2 {outFileName} to deleted files: {ex.Message}");
                            // A failed write stops the loop at once, which leaves later files at
                            // their old versions and skips the restart.
                            return false;
                        }

                    }
                }
                return true;
            }
            return false;
        }

        private void RestartKHealth()
        {
            var appLocation = Assembly.GetExecutingAssembly().Location;
            // Every original argument except the program path is wrapped again in double quotes,
            // so a and b c become "a" "b c".
            var args = string.Join(" ", Environment.GetCommandLineArgs().Skip(1).Select(arg => $"\"{arg}\""));
            var p = new Process();
            var ps = p.StartInfo;
            ps.UseShellExecute = false;
            ps.CreateNoWindow = true;
            ps.FileName = "cmd";
            ps.Verb = "runas";
            // choice /t 3 waits about 3 seconds so this process can exit first. The empty "" is
            // the window title for start. The original arguments are passed on, each in quotes,
            // with -auto_update added.
            ps.Arguments = $@"/c choice /t 3 /d y & start """" ""{appLocation}"" {args} -auto_update";
            p.Start();
        }

        public bool UpdateNewVersion()
        {
            var allDone = UpdateAll();
            if (allDone)
            {
                RestartKHealth();
                System.Windows.Forms.Application.Exit();
                // true reaches the caller even though the application has already been told to
                // shut down.
                return true;
            }
            return false;
        }
    }
}
