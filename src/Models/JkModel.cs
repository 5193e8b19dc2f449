/*
 * Row model whose properties are all strings that start as "", so any the reader does not set read
 * as empty rather than null. It can be built empty or from an IDataReader; that constructor hands
 * the reader and this instance to SetProperties from CommonLib.Databases to copy the row in.
 */
using CommonLib.Databases;
using System.Data;

namespace wellaRia.Models
{
    public class JkModel
    {
        public string Code { get; set; } = "";
        public string Ymd { get; set; } = "";
        public string Ycode { get; set; } = "";
        public string Kormyung { get; set; } = "";
        public string Engmyung { get; set; } = "";
        public string Engname { get; set; } = "";
        public string Tejang { get; set; } = "";
        public string Bogu { get; set; } = "";
        public string Bogasan { get; set; } = "";
        public string Jbgu { get; set; } = "";
        public string Jbgasan { get; set; } = "";
        public string Sjgu { get; set; } = "";
        public string Sjgasan { get; set; } = "";
        public string GHcheck { get; set; } = "";
        public string Smcheck { get; set; } = "";
        public string Naicheck { get; set; } = "";
        public string Xraycheck { get; set; } = "";
        public string Macheck { get; set; } = "";
        public string Ycodecheck { get; set; } = "";
        public string Bodanga { get; set; } = "";
        public string Bokdanga { get; set; } = "";
        public string Bosdanga { get; set; } = "";
        public string Jbdanga { get; set; } = "";
        public string Jbkdanga { get; set; } = "";
        public string Jbsdanga { get; set; } = "";
        public string Ildanga { get; set; } = "";
        public string Noincheck { get; set; } = "";
        public string Extend { get; set; } = "";
        public string Daeche { get; set; } = "";
        public string Username { get; set; } = "";
        public string AddPct { get; set; } = "";
        public string MinusPct { get; set; } = "";
        public string Dur { get; set; } = "";
        public string Age { get; set; } = "";
        public string Agedanwi { get; set; } = "";
        public string Etc1 { get; set; } = "";
        public string Etc2 { get; set; } = "";
        public string Etc3 { get; set; } = "";
        public string Multiple { get; set; } = "";
        public string Etc4 { get; set; } = "";
        public string Etc5 { get; set; } = "";
        public string Etc6 { get; set; } = "";
        public string Etc7 { get; set; } = "";
        public string Etc8 { get; set; } = "";
        public string Etc9 { get; set; } = "";
        public string Etc10 { get; set; } = "";
        /// <summary>
        /// Starts with every property empty, for building a record in code.
        /// </summary>
        public JkModel() { }
        /// <summary>
        /// Which properties get filled depends on SetProperties, and those it leaves alone keep "".
        /// Every value, including ones such as AddPct and Age, is held as text, so arithmetic needs
        /// a conversion first.
        /// </summary>
        public JkModel(IDataReader dr) => dr.SetProperties(this);
    }
}
