/*
 * Holds one row read from a database reader. The constructor passes the instance to the reader's
 * SetProperties extension, so callers read the reader onto a row before constructing. Every string
 * property starts as an empty string, so any property left unset reads as "" rather than null.
 */
using System.Data;
using CommonLib.Databases;

namespace wellaRia.Models
{
    public class AkModel
    {
        public long Auto { get; set; }
        public long Jrauto { get; set; }
        public long Jyauto { get; set; }
        public string AccessNumber { get; set; } = "";
        public string Saup { get; set; } = "";
        public string Weibgu { get; set; } = "";
        public string Chart { get; set; } = "";
        public string Yuhyung { get; set; } = "";
        public string Jinchal { get; set; } = "";
        public string Ymd { get; set; } = "";
        public string Dup { get; set; } = "";
        public string Linknumber { get; set; } = "";
        public string Etc1 { get; set; } = "";
        public string Etc2 { get; set; } = "";
        public string Etc3 { get; set; } = "";
        public string Etc4 { get; set; } = "";
        public string Etc5 { get; set; } = "";

        public AkModel(IDataReader dr)
        {
            dr.SetProperties(this);
        }
    }
}
