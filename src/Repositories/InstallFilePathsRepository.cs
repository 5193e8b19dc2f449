using System.Collections.Generic;
using wellaRia.Database;
using wellaRia.Models;

namespace wellaRia.Repositories
{
    /// <summary>
    /// The files of this program that an update replaces, kept in the central cpm database beside
    /// eclickfiles.
    /// </summary>
    public class InstallFilePathsRepository
    {
        public List<InstallFilePaths> GetKHealthPaths()
        {
            string query = @"SELECT if_auto, if_gubun, if_filename, if_directory FROM installfilepaths
WHERE if_gubun = @gubun
ORDER BY if_auto";

            using (var db = DbUtils.CreateCPM())
            using (var dr = db.GetDataReader(query, new Dictionary<string, object> { ["@gubun"] = "KHEALTH" }))
            {
                var result = new List<InstallFilePaths>();
                while (dr.Read())
                {
                    result.Add(new InstallFilePaths(dr));
                }
                return result;
            }
        }
    }
}
