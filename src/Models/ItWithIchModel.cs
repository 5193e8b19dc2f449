/*
 * Holds three date strings from a reader row. Each defaults to "" when not set.
 */
using CommonLib.Databases;
using System.Data;

namespace wellaRia.Models
{
    public class ItWithIchModel
    {
        public string IbYmd { get; set; } = "";
        public string StartYmd { get; set; } = "";
        public string EndYmd { get; set; } = "";

        public ItWithIchModel()
        {
        }

        public ItWithIchModel(IDataReader dr)
        {
            dr.SetProperties(this);
        }
    }
}
