/*
 * One diagnosis entry for the JSON body; the Order values fix the key sequence as date, code,
 * codeSystem, text.
 */
using Newtonsoft.Json;

namespace wellaRia.Models;

public class KHCondition
{
    [JsonProperty("date", Order = 0)]
    public string Ymd { get; set; } = "";
    [JsonProperty("code", Order = 1)]
    public string SkCode { get; set; } = "";
    /// <summary>
    /// Defaults to a URN that differs from the one used by medications and observations.
    /// </summary>
    [JsonProperty("codeSystem", Order = 2)]
    public string CodeSystem { get; set; } = "urn:oid:1.2.410.100110.40.2.3.2";
    [JsonProperty("text", Order = 3)]
    public string SkMyung { get; set; } = "";
}
