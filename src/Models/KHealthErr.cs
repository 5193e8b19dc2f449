/*
 * Plain error record keyed by date and chart, with type, message and optional detail.
 */
namespace wellaRia.Models;

public class KHealthErr
{
    public string Ymd { get; set; }
    public string Chart { get; set; }
    public string ErrorType { get; set; }
    public string Error { get; set; }
    /// <summary>
    /// ErrorDtl is nullable, while the other strings have no initializer and are null until set.
    /// </summary>
    public string? ErrorDtl { get; set; }
}
