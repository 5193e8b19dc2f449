/*
 * Holds one row of lab result data with keys, barcode, codes, result values, equipment link
 * details, signatures and user columns, filled from an IDataReader through SetProperties or by
 * hand. String properties default to "", numbers to 0 and the signature arrays to null. Values,
 * Jungsang, Abnormal and Danwi are kept as strings, so a numeric result is neither parsed nor
 * range-checked here. Beginymd, Finishymd and the other date fields are strings as well.
 */
using CommonLib.Databases;
using System.Data;

namespace wellaRia.Models;

public class LaModel
{
    /// <summary>
    /// Four 64-bit keys lead the row; each is 0 unless assigned.
    /// </summary>
    public long Auto { get; set; }
    public long Gdauto { get; set; }
    public long Chauto { get; set; }
    public long Jyauto { get; set; }
    public string Key { get; set; } = "";
    public int Dup { get; set; }
    public string Barno { get; set; } = "";
    public string Yscode { get; set; } = "";
    public string Subcode { get; set; } = "";
    public string Submyung { get; set; } = "";
    public string Chk { get; set; } = "";
    public string Beginymd { get; set; } = "";
    public string Finishymd { get; set; } = "";
    public string Values { get; set; } = "";
    public string Jungsang { get; set; } = "";
    public string Chamgo { get; set; } = "";
    public string Abnormal { get; set; } = "";
    public string Danwi { get; set; } = "";
    public string Equipcomputer { get; set; } = "";
    public int Equipno { get; set; }
    public string Midcode { get; set; } = "";
    public string Sampletype { get; set; } = "";
    public string Labs { get; set; } = "";
    public int Equiplink { get; set; }
    public string Linkno { get; set; } = "";
    public string Bartype { get; set; } = "";
    /// <summary>
    /// Acsign and Opsign have no initializer and stay null until signed data is assigned.
    /// </summary>
    public byte[] Acsign { get; set; }
    public byte[] Opsign { get; set; }
    public string Username { get; set; } = "";
    public string Etc1 { get; set; } = "";
    public string Etc2 { get; set; } = "";
    public string Etc3 { get; set; } = "";
    public string Etc4 { get; set; } = "";
    public string Etc5 { get; set; } = "";
    public string Dc { get; set; } = "";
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

    public LaModel()
    {
    }

    /// <summary>
    /// SetProperties does all assignment; skipped properties keep their defaults.
    /// </summary>
    public LaModel(IDataReader dr)
    {
        dr.SetProperties(this);
    }
}
