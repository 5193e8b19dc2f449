/*
 * Holds one row of the record that carries chart, patient, time, user, signature and certificate
 * columns. It is built either empty or from an IDataReader through the SetProperties extension.
 * String properties default to "", so code reading an unset column gets an empty string, while the
 * two numeric keys default to zero and the two signature arrays to null. Nothing in the class
 * checks or converts values: dates and times such as Ymd, Time, Indate, Acdate and Opdate are kept
 * as strings exactly as assigned.
 */
using CommonLib.Databases;
using System.Data;

namespace wellaRia.Models;

public class GdModel
{
    /// <summary>
    /// Auto and Jrauto are 64-bit integers; when the record is built empty they stay 0 until
    /// assigned.
    /// </summary>
    public long Auto { get; set; }
    public long Jrauto { get; set; }
    public string Saup { get; set; } = "";
    public string Weibgu { get; set; } = "";
    public string Chart { get; set; } = "";
    public string Yuhyung { get; set; } = "";
    public string Jinchal { get; set; } = "";
    public string Ymd { get; set; } = "";
    public string Ibymd { get; set; } = "";
    public string Time { get; set; } = "";
    public string Gubun { get; set; } = "";
    public string Sebugubun { get; set; } = "";
    public string Chk { get; set; } = "";
    public string Jupymd { get; set; } = "";
    public string Juptime { get; set; } = "";
    public string Jupchk { get; set; } = "";
    public string Cymd { get; set; } = "";
    public string Ctime { get; set; } = "";
    public string Suname { get; set; } = "";
    public string Jumin { get; set; } = "";
    public string Birthday { get; set; } = "";
    public string Sex { get; set; } = "";
    public string Nai { get; set; } = "";
    public string Bscode { get; set; } = "";
    public string Erchk { get; set; } = "";
    public string Spchk { get; set; } = "";
    public string Snchk { get; set; } = "";
    public string Techk { get; set; } = "";
    public string Okchk { get; set; } = "";
    public string Chamgo { get; set; } = "";
    public string Jinryochk { get; set; } = "";
    /// <summary>
    /// Acsign and Opsign have no initializer, so a record whose signatures were never filled holds
    /// null here, not an empty array.
    /// </summary>
    public byte[] Acsign { get; set; }
    public byte[] Opsign { get; set; }
    public string Username { get; set; } = "";
    public string Jusername { get; set; } = "";
    public string Cusername { get; set; } = "";
    public string Etc1 { get; set; } = "";
    public string Etc2 { get; set; } = "";
    public string Etc3 { get; set; } = "";
    public string Etc4 { get; set; } = "";
    public string Etc5 { get; set; } = "";
    public string Dc { get; set; } = "";
    public string Progress { get; set; } = "";
    public string Progressrtf { get; set; } = "";
    public string Indate { get; set; } = "";
    public string Acdate { get; set; } = "";
    public string Opdate { get; set; } = "";
    public string Acuser { get; set; } = "";
    public string Opuser { get; set; } = "";
    public string Accert { get; set; } = "";
    public string Opcert { get; set; } = "";
    public string Etc6 { get; set; } = "";
    public string Etc7 { get; set; } = "";
    public string Etc8 { get; set; } = "";
    public string Etc9 { get; set; } = "";
    public string Etc10 { get; set; } = "";
    public string Dursend { get; set; } = "";
    public string Etc11 { get; set; } = "";
    public string Etc12 { get; set; } = "";
    public string Etc13 { get; set; } = "";
    public string Etc14 { get; set; } = "";
    public string Etc15 { get; set; } = "";
    public string Joje { get; set; } = "";
    public string Yakgubun { get; set; } = "";
    public string Ordergubun { get; set; } = "";

    /// <summary>
    /// Empty constructor for building the record in code; all strings start as "".
    /// </summary>
    public GdModel()
    {
    }

    /// <summary>
    /// All assignment is done by SetProperties; properties it does not set keep their defaults.
    /// </summary>
    public GdModel(IDataReader dr)
    {
        dr.SetProperties(this);
    }
}
