/*
 * Holds one row of a wide record, built either empty or from a reader's current row through
 * SetProperties. LaRepository uses Auto to match la_chauto and the first six characters of Ymd to
 * pick a monthly la table. Integer, long and double properties default to zero and strings to "".
 * The two byte-array properties start as null, so readers of them must allow for that.
 */
using CommonLib.Databases;
using System.Data;

namespace wellaRia.Models
{
    public class ChModel
    {
        /// <summary>
        /// Matched against la_chauto when LaRepository fetches the rows linked to this record.
        /// </summary>
        public long Auto { get; set; }
        public long Gdauto { get; set; }
        public long Jrauto { get; set; }
        public long Jyauto { get; set; }
        public int Dup1 { get; set; }
        public int Dup { get; set; }
        public int Orderchongto { get; set; }
        /// <summary>
        /// Oilto is a double and Ohaesu and Ochongto are ints, while Ilto, Haesu and Chongto below
        /// are strings. Arithmetic on the string forms needs parsing first.
        /// </summary>
        public double Oilto { get; set; }
        public int Ohaesu { get; set; }
        public int Ochongto { get; set; }
        /// <summary>
        /// Acsign and Opsign have no initializer, so they stay null unless the reader supplies
        /// values.
        /// </summary>
        public byte[] Acsign { get; set; }
        public byte[] Opsign { get; set; }
        public int Outage { get; set; }
        public int Joje { get; set; }
        public string Saup { get; set; } = "";
        public string Weibgu { get; set; } = "";
        public string Chart { get; set; } = "";
        public string Yuhyung { get; set; } = "";
        public string Jinchal { get; set; } = "";
        /// <summary>
        /// Its first six characters name the monthly table that LaRepository queries. The string
        /// must be at least that long for the name to be complete.
        /// </summary>
        public string Ymd { get; set; } = "";
        public string Gubun { get; set; } = "";
        public string Sebugubun { get; set; } = "";
        public string Jupymd { get; set; } = "";
        public string Yscode { get; set; } = "";
        public string Chk { get; set; } = "";
        public string Myung { get; set; } = "";
        public string Ilto { get; set; } = "";
        public string Chongto { get; set; } = "";
        public string Haesu { get; set; } = "";
        public string Gumymd { get; set; } = "";
        public string Subcode { get; set; } = "";
        public string Submyung { get; set; } = "";
        public string Sutakchk { get; set; } = "";
        public string Jungsang { get; set; } = "";
        public string Values { get; set; } = "";
        public string Mcodegubun { get; set; } = "";
        public string Savechk { get; set; } = "";
        public string Yongbup { get; set; } = "";
        public string Chamgo { get; set; } = "";
        public string Username { get; set; } = "";
        public string Dc { get; set; } = "";
        public string Orderday { get; set; } = "";
        public string Oyongbup { get; set; } = "";
        public string Osutak { get; set; } = "";
        public string Progress { get; set; } = "";
        public string Progressrtf { get; set; } = "";
        public string Indate { get; set; } = "";
        public string Acdate { get; set; } = "";
        public string Opdate { get; set; } = "";
        public string Acuser { get; set; } = "";
        public string Opuser { get; set; } = "";
        public string Accert { get; set; } = "";
        public string Opcert { get; set; } = "";
        public string Etc1 { get; set; } = "";
        public string Etc2 { get; set; } = "";
        public string Etc3 { get; set; } = "";
        public string Etc4 { get; set; } = "";
        public string Etc5 { get; set; } = "";
        public string Etc6 { get; set; } = "";
        public string Etc7 { get; set; } = "";
        public string Etc8 { get; set; } = "";
        public string Etc9 { get; set; } = "";
        public string Etc10 { get; set; } = "";
        public string Ordernumber { get; set; } = "";
        public string Durnumber { get; set; } = "";
        public string Psymedi { get; set; } = "";
        public string Dursend { get; set; } = "";
        public string Etc11 { get; set; } = "";
        public string Etc12 { get; set; } = "";
        public string Etc13 { get; set; } = "";
        public string Etc14 { get; set; } = "";
        public string Etc15 { get; set; } = "";
        public string Addorder { get; set; } = "";
        public string Hcode { get; set; } = "";
        public string Bubcode { get; set; } = "";
        public string Buchk { get; set; } = "";
        public string Buuser { get; set; } = "";
        public string Budate { get; set; } = "";
        public string Etc16 { get; set; } = "";
        public string Etc17 { get; set; } = "";
        public string Etc18 { get; set; } = "";
        public string Etc19 { get; set; } = "";
        public string Etc20 { get; set; } = "";
        public string Jgubun { get; set; } = "";
        public string Ordercount { get; set; } = "";

        /// <summary>
        /// Gives an instance with every string "", every number zero and both byte arrays null, for
        /// callers that fill fields by hand.
        /// </summary>
        public ChModel()
        {
        }

        /// <summary>
        /// The reader must already be on a row, as with the other reader-built models.
        /// </summary>
        public ChModel(IDataReader dr)
        {
            dr.SetProperties(this);
        }
    }
}
