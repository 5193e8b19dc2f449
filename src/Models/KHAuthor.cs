/*
 * Author block of the outgoing JSON, mapping doctor name, license and department fields to the
 * keys the receiver expects.
 */
using Newtonsoft.Json;

namespace wellaRia.Models;

public class KHAuthor
{
    [JsonProperty("authorName")]
    public string DoctorName { get; set; } = "";
    [JsonProperty("medicalLicenseId")]
    public string Meonheo { get; set; } = "";
    [JsonProperty("departmentName")]
    public string KwamokName { get; set; } = "";
    /// <summary>
    /// Kwamok carries the department code and KwamokName its display name.
    /// </summary>
    [JsonProperty("departmentCode")]
    public string Kwamok { get; set; } = "";
}
