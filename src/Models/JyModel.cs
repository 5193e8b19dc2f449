/*
 * Row model with many fields of mixed type, built only from an IDataReader, whose constructor
 * passes the reader and this instance to SetProperties. No property has an initializer, so unset
 * strings and byte arrays are null and unset numbers are 0, unlike the models here that start
 * strings at "". Several groups recur: O-prefixed fields matching unprefixed ones, sign byte
 * arrays paired with cert strings, and ten Time/Chk/User triples.
 */
using CommonLib.Databases;
using System;
using System.Data;

namespace wellaRia.Models
{
    /// <summary>
    /// 약 M
    /// </summary>
    public class JyModel
	{
		/// <summary>
		/// Auto, Jrauto and Mcauto are 64-bit, so reading them into an int can overflow once they
		/// pass 2,147,483,647.
		/// </summary>
		public Int64 Auto { get; set; }
        public Int64 Jrauto { get; set; }
        public string Saup { get; set; }
        public string Weibgu { get; set; }
        public string Chart { get; set; }
        public string Yuhyung { get; set; }
        public string Jinchal { get; set; }
        public string Dd { get; set; }
        public string Ymd { get; set; }
        public Int32 Dup { get; set; }
        public Int64 Mcauto { get; set; }
        public string Yscode { get; set; }
        public string Myung { get; set; }
        public string Gu { get; set; }
        public string Wecode { get; set; }
        public string Hcode { get; set; }
        public string Mcode { get; set; }
        /// <summary>
        /// Danga, Jumsu, Ilto, Htoyak and Kumak are doubles, while Haesu, Chongto and Gyobu are
        /// 32-bit ints. Mixing them in arithmetic promotes the ints to double, so Ilto 1.5 times
        /// Haesu 3 gives 4.5.
        /// </summary>
        public double Danga { get; set; }
        public double Jumsu { get; set; }
        public double Ilto { get; set; }
        public Int32 Haesu { get; set; }
        public Int32 Chongto { get; set; }
        public double Htoyak { get; set; }
        public string Yongbup { get; set; }
        public string Simya { get; set; }
        public string Extendcode { get; set; }
        public Int32 Gyobu { get; set; }
        public double Kumak { get; set; }
        public string Gumymd { get; set; }
        public string Changeymd { get; set; }
        public string Gschk { get; set; }
        public string Username { get; set; }
        public string Giwang { get; set; }
        public string Dpgubun { get; set; }
        public string Dpcode { get; set; }
        public string Sutakkiho { get; set; }
        public string Send { get; set; }
        public string Bcode { get; set; }
        public string Jcode { get; set; }
        public string Bubcode { get; set; }
        public string Chamgo { get; set; }
        public string Bs { get; set; }
        /// <summary>
        /// Rilto, Milto, Lilto, Dilto and Bilto are separate doubles, each 0 when the reader sets
        /// none.
        /// </summary>
        public double Rilto { get; set; }
        public double Milto { get; set; }
        public double Lilto { get; set; }
        public double Dilto { get; set; }
        public double Bilto { get; set; }
        public string Ybchasu { get; set; }
        public string Etc1 { get; set; }
        public string Etc2 { get; set; }
        public string Etc3 { get; set; }
        public string Etc4 { get; set; }
        public string Etc5 { get; set; }
        public string Dc { get; set; }
        public string Orderday { get; set; }
        /// <summary>
        /// Orderchongto and Ordercount are ints, while Orderday stays text.
        /// </summary>
        public Int32 Orderchongto { get; set; }
        public Int32 Ordercount { get; set; }
        public string Tewonyak { get; set; }
        /// <summary>
        /// Most O-prefixed fields from Ogu to Osend share a name and type with an unprefixed field
        /// once the O is dropped; for example Oilto and Ilto are both double, and Ohaesu and Haesu
        /// are both int. Ogonghyu and Ostat have no such partner.
        /// </summary>
        public string Ogu { get; set; }
        public string Owecode { get; set; }
        public double Oilto { get; set; }
        public Int32 Ohaesu { get; set; }
        public Int32 Ochongto { get; set; }
        public string Oyongbup { get; set; }
        public string Osimya { get; set; }
        public string Ogonghyu { get; set; }
        public string Ostat { get; set; }
        public string Ogschk { get; set; }
        public string Oextendcode { get; set; }
        public string Ochamgo { get; set; }
        public string Ogiwang { get; set; }
        public string Odpgubun { get; set; }
        public string Odpcode { get; set; }
        public string Osend { get; set; }
        /// <summary>
        /// Docdate, Dcdate, Pudate and Actdate are text and line up with Docuser, Dcuser, Puuser
        /// and Actuser; Upuser has no matching date field.
        /// </summary>
        public string Docdate { get; set; }
        public string Dcdate { get; set; }
        public string Pudate { get; set; }
        public string Actdate { get; set; }
        public string Docuser { get; set; }
        public string Upuser { get; set; }
        public string Dcuser { get; set; }
        public string Puuser { get; set; }
        public string Actuser { get; set; }
        /// <summary>
        /// Insign through Actsign are raw byte arrays. Each pairs by prefix with a string from
        /// Incert to Actcert, and either half of a pair can be null on its own.
        /// </summary>
        public byte[] Insign { get; set; }
        public byte[] Docsign { get; set; }
        public byte[] Upsign { get; set; }
        public byte[] Dcsign { get; set; }
        public byte[] Pusign { get; set; }
        public byte[] Actsign { get; set; }
        public string Incert { get; set; }
        public string Doccert { get; set; }
        public string Upcert { get; set; }
        public string Dccert { get; set; }
        public string Pucert { get; set; }
        public string Actcert { get; set; }
        public string Etc6 { get; set; }
        public string Etc7 { get; set; }
        public string Etc8 { get; set; }
        public string Etc9 { get; set; }
        public string Etc10 { get; set; }
        public string Etc11 { get; set; }
        public string Etc12 { get; set; }
        public string Etc13 { get; set; }
        public string Etc14 { get; set; }
        public string Etc15 { get; set; }
        public string Ordernumber { get; set; }
        public string Durnumber { get; set; }
        public string Etc16 { get; set; }
        public string Etc17 { get; set; }
        public string Etc18 { get; set; }
        public string Etc19 { get; set; }
        public string Etc20 { get; set; }
        /// <summary>
        /// Daycnt is the only int in this later block; everything after it up to User10 is a
        /// string.
        /// </summary>
        public Int32 Daycnt { get; set; }
        public string Changeorder { get; set; }
        public string Notpulv { get; set; }
        public string Onotpulv { get; set; }
        public string Etc21 { get; set; }
        public string Etc22 { get; set; }
        public string Etc23 { get; set; }
        public string Etc24 { get; set; }
        public string Etc25 { get; set; }
        public string Etc26 { get; set; }
        public string Etc27 { get; set; }
        public string Etc28 { get; set; }
        public string Etc29 { get; set; }
        public string Etc30 { get; set; }
        public string Jgubun { get; set; }
        public string Kind { get; set; }
        /// <summary>
        /// Time1 through User10 form ten triples of Time, Chk and User that share a digit, all
        /// strings, so the n-th entry is read as Time{n}, Chk{n} and User{n}.
        /// </summary>
        public string Time1 { get; set; }
        public string Chk1 { get; set; }
        public string User1 { get; set; }
        public string Time2 { get; set; }
        public string Chk2 { get; set; }
        public string User2 { get; set; }
        public string Time3 { get; set; }
        public string Chk3 { get; set; }
        public string User3 { get; set; }
        public string Time4 { get; set; }
        public string Chk4 { get; set; }
        public string User4 { get; set; }
        public string Time5 { get; set; }
        public string Chk5 { get; set; }
        public string User5 { get; set; }
        public string Time6 { get; set; }
        public string Chk6 { get; set; }
        public string User6 { get; set; }
        public string Time7 { get; set; }
        public string Chk7 { get; set; }
        public string User7 { get; set; }
        public string Time8 { get; set; }
        public string Chk8 { get; set; }
        public string User8 { get; set; }
        public string Time9 { get; set; }
        public string Chk9 { get; set; }
        public string User9 { get; set; }
        public string Time10 { get; set; }
        public string Chk10 { get; set; }
        public string User10 { get; set; }
        /// <summary>
        /// With no parameterless constructor, any caller that needs an instance must supply a
        /// reader.
        /// </summary>
        public JyModel(IDataReader dr) => dr.SetProperties(this);
    }
}
