/*
 * Holds one install-file entry filled from a reader row. Unlike the other models, its strings have
 * no initializer, so they are null unless set.
 */
using CommonLib.Databases;
using System.Data;

namespace wellaRia.Models
{
    public class InstallFilePaths
    {
        public long Auto { get; set; }
        public string Gubun { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// 실제 디렉토리
        /// </summary>
        public string Directory { get; set; }

        public InstallFilePaths()
        {

        }

        public InstallFilePaths(IDataReader dr)
        {
            dr.SetProperties(this);
        }
    }
}
