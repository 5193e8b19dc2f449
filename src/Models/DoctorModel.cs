/*
 * Holds one row of doctor data as a flat bag of settable properties, filled either field by field
 * after the empty constructor or all at once from an IDataReader through the SetProperties
 * extension from CommonLib.Databases. Every string property starts as an empty string, so an unset
 * field reads as "" rather than null.
 */
using CommonLib.Databases;
using System.Data;

namespace wellaRia.Models;

public class DoctorModel
{
    public string Code { get; set; } = "";
    public string Ymd { get; set; } = "";
    public string Saup { get; set; } = "";
    public string Jungji { get; set; } = "";
    public string Myung { get; set; } = "";
    public string Name { get; set; } = "";
    public string Meonheo { get; set; } = "";
    public string Kwamok { get; set; } = "";
    public string Jong { get; set; } = "";
    public string Jinryogye { get; set; } = "";
    public string Tel { get; set; } = "";
    public string Hptel { get; set; } = "";
    public string Email { get; set; } = "";
    public string Post { get; set; } = "";
    public string Bunji { get; set; } = "";
    public string University { get; set; } = "";
    public string Hakbun { get; set; } = "";
    public string Drugkey { get; set; } = "";
    public string Drugenckey { get; set; } = "";
    public string Etc1 { get; set; } = "";
    public string Etc2 { get; set; } = "";
    public string Etc3 { get; set; } = "";
    /// <summary>
    /// Sign and Jik are the only binary columns and have no initializer, so they stay null until
    /// something assigns them.
    /// </summary>
    public byte[] Sign { get; set; }
    public byte[] Jik { get; set; }
    public string User { get; set; } = "";
    public string Etc4 { get; set; } = "";
    public string Etc5 { get; set; } = "";
    public string Etc6 { get; set; } = "";
    public string Kind { get; set; } = "";
    public string Skwamok { get; set; } = "";
    public string Etc7 { get; set; } = "";
    public string Etc8 { get; set; } = "";
    public string Etc9 { get; set; } = "";
    public string Etc10 { get; set; } = "";
    public string Bubcode { get; set; } = "";
    public string Etc11 { get; set; } = "";
    public string Etc12 { get; set; } = "";
    public string Etc13 { get; set; } = "";
    public string Etc14 { get; set; } = "";
    public string Etc15 { get; set; } = "";

    /// <summary>
    /// Lets callers build a doctor record by hand, with every string still "" and both byte arrays
    /// null.
    /// </summary>
    public DoctorModel()
    {
    }

    /// <summary>
    /// Hands all assignment to SetProperties; any property it leaves untouched keeps its
    /// initializer value.
    /// </summary>
    public DoctorModel(IDataReader dr)
    {
        dr.SetProperties(this);
    }
}
