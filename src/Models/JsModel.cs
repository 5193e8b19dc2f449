/*
 * Row model that can be built only from an IDataReader through SetProperties. Jrauto is a double
 * and Dup an int, both 0 until set; the rest are strings that start as "".
 */
using CommonLib.Databases;
using System.Data;

namespace wellaRia.Models
{
    public class JsModel
	{
        /// <summary>
        /// As a double, any whole number beyond 2^53 stored here loses precision.
        /// </summary>
        public double Jrauto { get; set; }
        public int Dup { get; set; }
        public string Saup { get; set; } = "";
        public string Weibgu { get; set; } = "";
        public string Chart { get; set; } = "";
        public string Yuhyung { get; set; } = "";
        public string Jinchal { get; set; } = "";
        public string Dd { get; set; } = "";
        public string Ymd { get; set; } = "";
        public string Ibymd { get; set; } = "";
        public string Skcode { get; set; } = "";
        public string Kwamok { get; set; } = "";
        public string Symd { get; set; } = "";
        public string Sanghae { get; set; } = "";
        public string Specialcode { get; set; } = "";
        public string Result { get; set; } = "";
        public string Username { get; set; } = "";
        public string Part { get; set; } = "";
        public string Etc1 { get; set; } = "";
        public string Etc2 { get; set; } = "";
        public string Etc3 { get; set; } = "";
        public string Dockind { get; set; } = "";
        public string Docmeonheo { get; set; } = "";
        public string Etc4 { get; set; } = "";
        public string Etc5 { get; set; } = "";
        public string Indate { get; set; } = "";
        public string Etc6 { get; set; } = "";
        public string Etc7 { get; set; } = "";
        public string Etc8 { get; set; } = "";
        public string Etc9 { get; set; } = "";
        public string Etc10 { get; set; } = "";
        /// <summary>
        /// Columns the reader does not map leave the defaults in place.
        /// </summary>
        public JsModel(IDataReader dr) => dr.SetProperties(this);
    }
}
