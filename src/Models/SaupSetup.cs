/*
 * Organization and setup values, with a derived flag.
 */
namespace wellaRia.Models;

public class SaupSetup
{
    public string HospJuso {get;set;}
    public string HospPost {get;set;}
    public string Yoyangkiho {get;set;}
    public string Sangho {get;set;}
    public string Tel {get;set;}
    public string FaxNo {get;set;}
    public string HospType {get;set;}
    public string UseClinicJinSave {get;set;}
    /// <summary>
    /// Exact, case-sensitive match: HospType "K" with UseClinicJinSave "Y" gives true, while "m" or
    /// a null field gives false for that side.
    /// </summary>
    public bool UseJinchal => HospType == "M" || UseClinicJinSave == "Y";
}
