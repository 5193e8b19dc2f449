/*
 * Organization block of the JSON body, built from the settings held in SaupSetup.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace wellaRia.Models;

public class KHOrganization
{
    [JsonProperty("id")]
    public string Yoyangkiho { get; set; } = "";
    [JsonProperty("name")]
    public string Sangho { get; set; } = "";
    /// <summary>
    /// Address has no initializer, so unless set it is written as JSON null.
    /// </summary>
    [JsonProperty("address")]
    public HHAddress? Address { get; set; }
    /// <summary>
    /// A plain List, not HHTelecomCollection, so blank entries added here are not filtered out.
    /// </summary>
    [JsonProperty("telecom")]
    public List<HHTelecom> Telecoms { get; set; } = new List<HHTelecom>();
}
