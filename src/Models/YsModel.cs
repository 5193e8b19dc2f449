/*
 * Row model whose fields are strings that start as "", except Maxilto, which is a decimal starting
 * at 0. It is built empty or from an IDataReader via SetProperties.
 */
using CommonLib.Databases;
using System.Data;

namespace wellaRia.Models
{
    /// <summary>
    /// 기초코드 약품(약 G)
    /// </summary>
    public class YsModel
	{
        public string Code { get; set; } = "";
        public string Hmcode { get; set; } = "";
        public string Yakgu { get; set; } = "";
        public string Sutakgu { get; set; } = "";
        public string Yoyangno { get; set; } = "";
        public string Bunryu { get; set; } = "";
        public string Danwi { get; set; } = "";
        public string Dcode { get; set; } = "";
        /// <summary>
        /// Haesu, Ilto and Day are held as text, so code doing arithmetic with them must parse them
        /// first and decide what an empty string means.
        /// </summary>
        public string Haesu { get; set; } = "";
        public string Ilto { get; set; } = "";
        public string Day { get; set; } = "";
        public string Bucode { get; set; } = "";
        public string Bubcode { get; set; } = "";
        public string Skcode { get; set; } = "";
        public string Jungji { get; set; } = "";
        public string Yewe { get; set; } = "";
        public string Gmcode { get; set; } = "";
        public string Amp { get; set; } = "";
        public string Daycheck { get; set; } = "";
        public string Haesucheck { get; set; } = "";
        public string Yongbup { get; set; } = "";
        public string Jobang { get; set; } = "";
        public string Chamgo { get; set; } = "";
        public string Sungbun { get; set; } = "";
        public string Username { get; set; } = "";
        /// <summary>
        /// Minwg, Maxwg, Addwg, Minilto and Addilto are also text, while Maxilto beside them is a
        /// decimal. Comparing Minilto with Maxilto needs a parse of the former first, for example
        /// "2.5" against 3m.
        /// </summary>
        public string Minwg { get; set; } = "";
        public string Maxwg { get; set; } = "";
        public string Addwg { get; set; } = "";
        public string Minilto { get; set; } = "";
        /// <summary>
        /// As a decimal it holds values like 0.1 exactly. An unset Maxilto is 0, which can't be
        /// told apart from a stored 0.
        /// </summary>
        public decimal Maxilto { get; set; }
        public string Addilto { get; set; } = "";
        public string Wechk { get; set; } = "";
        public string Etc1 { get; set; } = "";
        public string Etc2 { get; set; } = "";
        public string Etc3 { get; set; } = "";
        public string Jinchal { get; set; } = "";
        public string Etc4 { get; set; } = "";
        public string Etc5 { get; set; } = "";
        public string Etc6 { get; set; } = "";
        public string Acctdept { get; set; } = "";
        public string Acctmyung { get; set; } = "";
        public string Etc7 { get; set; } = "";
        public string Etc8 { get; set; } = "";
        public string Etc9 { get; set; } = "";
        public string Etc10 { get; set; } = "";
        public string Productcode { get; set; } = "";
        public string Special { get; set; } = "";
        public string Notbatch { get; set; } = "";
        public string Etc11 { get; set; } = "";
        public string Etc12 { get; set; } = "";
        public string Etc13 { get; set; } = "";
        public string Etc14 { get; set; } = "";
        public string Etc15 { get; set; } = "";
        public string Etc16 { get; set; } = "";
        public string Etc17 { get; set; } = "";
        public string Etc18 { get; set; } = "";
        public string Etc19 { get; set; } = "";
        public string Etc20 { get; set; } = "";
        public string Notacting { get; set; } = "";
        public string Etc21 { get; set; } = "";
        public string Etc22 { get; set; } = "";
        public string Etc23 { get; set; } = "";
        public string Etc24 { get; set; } = "";
        public string Etc25 { get; set; } = "";
        /// <summary>
        /// An empty instance has every string set to "" and Maxilto at 0.
        /// </summary>
        public YsModel()
        {
        }

        public YsModel(IDataReader dr)
        {
            // Values that SetProperties leaves alone keep these defaults.
            dr.SetProperties(this);
        }
    }
}
