/*
 * One detail row of a send record: the token used, a wait count and the JSON body sent, tied to
 * record keys such as KlAuto and Jrauto. Saup, Chart, Ymd, Weibgu, Yuhyung and Jinchal share names
 * with JrModel columns. Text fields are nullable, so an unset value reads as null.
 */
using CommonLib.Databases;
using System.Data;

namespace wellaRia.Models;

public class KHealthDtlModel
{
    public long Auto { get; set; }
    public long KlAuto { get; set; }
    public string? Senddate { get; set; }
    public long Jrauto { get; set; }
    public string? Saup { get; set; }
    public string? Chart { get; set; }
    public string? Ymd { get; set; }
    public string? Weibgu { get; set; }
    public string? Yuhyung { get; set; }
    public string? Jinchal { get; set; }
    public string? TokenType { get; set; }
    public string? AccessToken { get; set; }
    public int Wait { get; set; }
    public string? Json { get; set; }

    public KHealthDtlModel()
    {
    }

    /// <summary>
    /// Assignment is done by SetProperties; anything it skips keeps its default.
    /// </summary>
    public KHealthDtlModel(IDataReader dr)
    {
        dr.SetProperties(this);
    }
}

/// <summary>
/// Adds SuName on top of the detail row.
/// </summary>
public class KHealthDtlModel2: KHealthDtlModel
{
    /// <summary>
    /// The base constructor passes this derived instance to SetProperties, so SuName is set there
    /// if at all; nothing else in the class assigns it.
    /// </summary>
    public KHealthDtlModel2(IDataReader dr) : base(dr)
    {
    }

    public string? SuName { get; set; }
}
