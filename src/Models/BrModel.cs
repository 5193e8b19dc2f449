/*
 * Holds one reader row with eight string columns. Each starts as an empty string, and the
 * constructor fills it from the reader's current row through SetProperties.
 */
using CommonLib.Databases;
using System.Data;

namespace wellaRia.Models
{
    public class BrModel
    {
        public string Code { get; set; } = "";
        public string Myung { get; set; } = "";
        public string Username { get; set; } = "";
        public string Mcode { get; set; } = "";
        public string Toyak { get; set; } = "";
        public string Etc1 { get; set; } = "";
        public string Etc2 { get; set; } = "";
        public string Etc3 { get; set; } = "";

        public BrModel(IDataReader dr)
        {
            dr.SetProperties(this);
        }
    }
}
