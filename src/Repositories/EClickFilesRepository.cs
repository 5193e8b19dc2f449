/*
 * Reads the eclickfiles table on a new CPM connection for each call and uses only the first row
 * returned. IsUpdateFileExists compares the stored ef_fileversion of wellaRia.exe with the running
 * VersionUtils.CurrentVersion. GetEClickFiles loads a row for a file name and an optional path.
 */
using CommonLib.Extensions;
using CommonLib.Logs;
using wellaRia.Database;
using wellaRia.Models;
using wellaRia.Utils;
using System.Data.Common;

namespace wellaRia.Repositories {
  public class EClickFilesRepository {
    public bool IsUpdateFileExists {
      get {
        var latestVersion = GetLatestFileVersion();
        var currentVersion = VersionUtils.CurrentVersion;
        LogUtils.Save($"Current Version: {currentVersion}, Latest Version: {latestVersion}");
        return latestVersion.CompareTo(currentVersion) > 0;
      }
    }

    public System.Version GetLatestFileVersion() {
      string query = "SELECT ef_fileversion FROM eclickfiles\n" +
        "WHERE ef_filename = 'wellaRia.exe'\n";
      using (var db = DbUtils.CreateCPM()) {
        using (DbDataReader reader = db.GetDataReader(query)) {
          if (reader.Read()) {
            // A stored value that System.Version cannot parse throws here.
            return new System.Version(reader.Get<string>("ef_fileversion"));
          }
          // With no row the result is version 0.0, which is never newer than a real version, so no
          // update is reported.
          return new System.Version();
        }
      }
    }

    public EClickFiles GetEClickFiles(string fileName, string directory) {
      string query = "SELECT ef_file, ef_lastwritetime FROM eclickfiles\n" +
        "WHERE ef_filename = '" + fileName.SqlString() + "'\n";
      if (!string.IsNullOrEmpty(directory)) {
        // Two backslashes are put in front of the directory before matching ef_path. A null or
        // empty directory leaves the path out of the filter.
        query += "AND ef_path = '\\\\" + directory.SqlString() + "'";
      }
      using (var db = DbUtils.CreateCPM()) {
        using (DbDataReader reader = db.GetDataReader(query)) {
          if (reader.Read()) {
            return new EClickFiles(reader);
          }
          // Null signals that no matching file row exists.
          return null;
        }
      }
    }
  }
}
