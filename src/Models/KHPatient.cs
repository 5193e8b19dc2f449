/*
 * Patient block of the JSON body; Chart is written under id and Suname under name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace wellaRia.Models;

public class KHPatient
{
    [JsonProperty("id")]
    public string Chart { get; set; } = "";
    [JsonProperty("name")]
    public string Suname { get; set; } = "";
    [JsonProperty("gender")]
    public string Gender { get; set; } = "";
    [JsonProperty("birthDate")]
    public string Birthday { get; set; } = "";
    /// <summary>
    /// Jumin is nullable and maps to residentRegistrationNumber; with Newtonsoft's default null
    /// handling a null value is still written as a null key rather than omitted.
    /// </summary>
    [JsonProperty("residentRegistrationNumber")]
    public string? Jumin { get; set; }
    [JsonProperty("address")]
    public HHAddress? Address { get; set; }
    /// <summary>
    /// Starts as an empty list, so serialization always writes an array even when no entries are
    /// added.
    /// </summary>
    [JsonProperty("telecom")]
    public List<HHTelecom> Telecom { get; set; } = new List<HHTelecom>();
}
