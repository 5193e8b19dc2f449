/*
 * Holds one wide row of the record with patient, billing, signature and certificate columns,
 * including a long list of Etc columns. Unlike the other database models it has no empty
 * constructor and no property initializers, so it can only be created from an IDataReader through
 * SetProperties. Any string the reader does not set stays null, numbers stay 0 and byte arrays
 * stay null. KHMainProgressArgs carries one instance per progress report.
 */
using CommonLib.Databases;
using System.Data;

namespace wellaRia.Models;

public class JrModel
{
    /// <summary>
    /// Auto is the 64-bit key; 0 means it was never set.
    /// </summary>
    public long Auto { get; set; }
    public string Saup { get; set; }
    public string Weibgu { get; set; }
    public string Chart { get; set; }
    public string Yuhyung { get; set; }
    public string Jinchal { get; set; }
    public string Dd { get; set; }
    public string Ymd { get; set; }
    public string Ibymd { get; set; }
    public string Chojae { get; set; }
    public string Yewe { get; set; }
    public string Time { get; set; }
    public string Jy { get; set; }
    public string Gongje { get; set; }
    public string Gongsang { get; set; }
    /// <summary>
    /// Toyak, Gyobu, Chongto, Gigan and Techongto are whole numbers, while Chong, Bon, Chung and
    /// Bigupyeo below are doubles, so amounts may carry fractions and rounding error.
    /// </summary>
    public int Toyak { get; set; }
    public double Chong { get; set; }
    public double Bon { get; set; }
    public double Chung { get; set; }
    public double Bigupyeo { get; set; }
    public int Gyobu { get; set; }
    public int Chongto { get; set; }
    public int Gigan { get; set; }
    /// <summary>
    /// Chktime and the other time and date columns in this class are strings, not DateTime, so no
    /// parsing happens here.
    /// </summary>
    public string Chktime { get; set; }
    public string Username { get; set; }
    public string Suname { get; set; }
    public string Jumin { get; set; }
    public string Sex { get; set; }
    public string Age { get; set; }
    public string Saupkiho { get; set; }
    public string Jungno { get; set; }
    public string Piboname { get; set; }
    public string Jongbl { get; set; }
    public string Kwamok { get; set; }
    public string Sisulkiho { get; set; }
    public string Sjhuhyu { get; set; }
    public string Sjgubun { get; set; }
    public string Stat { get; set; }
    public string Simsa { get; set; }
    public string Gongdong { get; set; }
    public string Caltext { get; set; }
    public string Etc1 { get; set; }
    public string Etc2 { get; set; }
    public string Etc3 { get; set; }
    public string Etc4 { get; set; }
    public string Etc5 { get; set; }
    public string Dc { get; set; }
    public string Vcode { get; set; }
    public string Np { get; set; }
    public string Disnumber { get; set; }
    public int Techongto { get; set; }
    public string Indate { get; set; }
    public string Docdate { get; set; }
    public string Update { get; set; }
    public string Dcdate { get; set; }
    public string Docuser { get; set; }
    public string Upuser { get; set; }
    public string Dcuser { get; set; }
    /// <summary>
    /// Four signature blobs and four matching certificate strings follow; all are null unless the
    /// reader supplies them.
    /// </summary>
    public byte[] Insign { get; set; }
    public byte[] Docsign { get; set; }
    public byte[] Upsign { get; set; }
    public byte[] Dcsign { get; set; }
    public string Incert { get; set; }
    public string Doccert { get; set; }
    public string Upcert { get; set; }
    public string Dccert { get; set; }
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
    /// <summary>
    /// Enctype is a plain string like the Etc columns; nothing in this class reads or acts on it.
    /// </summary>
    public string Enctype { get; set; }
    public string Etc16 { get; set; }
    public string Etc17 { get; set; }
    public string Etc18 { get; set; }
    public string Etc19 { get; set; }
    public string Etc20 { get; set; }
    public string Birthday { get; set; }
    public string Skcode { get; set; }
    public string Skkwamok { get; set; }
    public string Bohungubun { get; set; }
    public string Pulv { get; set; }
    public string Herbs { get; set; }
    public string Etc21 { get; set; }
    public string Etc22 { get; set; }
    public string Etc23 { get; set; }
    public string Etc24 { get; set; }
    public string Etc25 { get; set; }
    public string Rein { get; set; }
    public string Etc26 { get; set; }
    public string Etc27 { get; set; }
    public string Etc28 { get; set; }
    public string Etc29 { get; set; }
    public string Etc30 { get; set; }

    /// <summary>
    /// The only constructor, so code without a data reader cannot create this model.
    /// </summary>
    public JrModel(IDataReader dr)
    {
        dr.SetProperties(this);
    }
}
