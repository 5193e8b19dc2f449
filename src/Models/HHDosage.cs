/*
 * Dosage details for a medication request as Newtonsoft JSON; the C# names differ from the JSON
 * keys, so the attributes decide the output.
 */
using Newtonsoft.Json;

namespace wellaRia.Models;

public class HHDosage
{
    /// <summary>
    /// All dosage values are strings, so no numeric format is applied or checked when serializing.
    /// </summary>
    [JsonProperty("quantityValue")]
    public string Toyak { get; set; } = "";
    [JsonProperty("quantityUnit")]
    public string Danwi { get; set; } = "";
    [JsonProperty("frequency")]
    public string Haesu { get; set; } = "";
    [JsonProperty("duration")]
    public string Chongto { get; set; } = "";
    [JsonProperty("text")]
    public string YongbupName { get; set; } = "";
}
