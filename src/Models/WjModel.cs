/*
 * Row model of mostly string properties that start as "", with Auto and Ptseq numeric; it can be
 * built empty or filled from an IDataReader through SetProperties. Gender is the one computed
 * property: it is derived from Sex each time it is read and is never stored.
 */
using CommonLib.Databases;
using System;
using System.Data;

namespace wellaRia.Models
{
    public class WjModel
    {
        /// <summary>
        /// Auto is 64-bit and Ptseq 32-bit, and both are 0 on an empty instance.
        /// </summary>
        public Int64 Auto { get; set; }
        public Int32 Ptseq { get; set; }
        public string Chart { get; set; } = "";
        public string Suname { get; set; } = "";
        public string Csuname { get; set; } = "";
        /// <summary>
        /// Jumin, Tel, Birthday and similar values are kept as plain text, with no format applied
        /// here.
        /// </summary>
        public string Jumin { get; set; } = "";
        public string Tel { get; set; } = "";
        public string Post { get; set; } = "";
        public string Bunji { get; set; } = "";
        public string Gongje { get; set; } = "";
        public string Fymd { get; set; } = "";
        public string Lymd { get; set; } = "";
        public string Chamgo { get; set; } = "";
        public string Kwamok { get; set; } = "";
        public string Jinchal { get; set; } = "";
        public string Xray { get; set; } = "";
        public string Ibdc { get; set; } = "";
        public string Wedc { get; set; } = "";
        public string Mansung { get; set; } = "";
        public string Username { get; set; } = "";
        public string Hptel { get; set; } = "";
        public string Email { get; set; } = "";
        public string Famnum { get; set; } = "";
        public string Hanbang { get; set; } = "";
        public string Etc1 { get; set; } = "";
        public string Etc2 { get; set; } = "";
        public string Etc3 { get; set; } = "";
        public string Um { get; set; } = "";
        public string Black { get; set; } = "";
        public string Memo { get; set; } = "";
        public string Wekuk { get; set; } = "";
        public string Birthday { get; set; } = "";
        public string Etc4 { get; set; } = "";
        public string Etc5 { get; set; } = "";
        public string Etc6 { get; set; } = "";
        public string Etc7 { get; set; } = "";
        public string Etc8 { get; set; } = "";
        public string Juso { get; set; } = "";
        public string Etc9 { get; set; } = "";
        public string Etc10 { get; set; } = "";
        public string Etc11 { get; set; } = "";
        public string Etc12 { get; set; } = "";
        public string Etc13 { get; set; } = "";
        public string Etc14 { get; set; } = "";
        public string Etc15 { get; set; } = "";
        public string Enctype { get; set; } = "";
        /// <summary>
        /// 성별(M/F)
        /// </summary>
        public string Sex { get; set; } = "";
        /// <summary>
        /// 성별(male/female)
        /// </summary>
        public string Gender
        {
            get
            {
                // Only "f" or "F" yields female. "M", "", null or any other value such as "X"
                // yields male, so an unknown sex reports male.
                return (Sex?.ToUpper() == "F") ? "female" : "male";
            }
        }

        public string Rtf { get; set; } = "";
        public string MemoRtf { get; set; } = "";
        public string Etc16 { get; set; } = "";
        public string Etc17 { get; set; } = "";
        public string Etc18 { get; set; } = "";
        public string Etc19 { get; set; } = "";
        public string Etc20 { get; set; } = "";
        /// <summary>
        /// Leaves every string empty and the numbers at 0, so Gender reads male until Sex is set.
        /// </summary>
        public WjModel()
        {
        }

        public WjModel(IDataReader dr)
        {
            // Properties that SetProperties does not fill keep "", and a Sex left empty this way
            // also gives male.
            dr.SetProperties(this);
        }
    }
}
