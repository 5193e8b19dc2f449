/*
 * One send-batch row: its date, computer and IP, a completion count, the send time and a duration
 * in seconds.
 */
using CommonLib.Databases;
using System;
using System.Data;

namespace wellaRia.Models;

public class KHealthLstModel
{
    public long Auto { get; set; }
    public string Ymd { get; set; }
    public string Computer { get; set; }
    public string Ip { get; set; }
    public int Complete { get; set; }
    /// <summary>
    /// SendDate is a DateTime, unlike the string dates in the other models; SecTimeSpan is a whole
    /// number of seconds.
    /// </summary>
    public DateTime SendDate { get; set; }
    public int SecTimeSpan { get; set; }

    public KHealthLstModel()
    {
    }

    /// <summary>
    /// Assignment is left to SetProperties.
    /// </summary>
    public KHealthLstModel(IDataReader dr)
    {
        dr.SetProperties(this);
    }
}
