/*
 * One procedure entry for the JSON body, with every value defaulting to "".
 */
using Newtonsoft.Json;

namespace wellaRia.Models;

public class KHProcedure
{
    [JsonProperty("date")]
    public string Date { get; set; } = "";
    [JsonProperty("code")]
    public string Code { get; set; } = "";
    /// <summary>
    /// Unlike the other coded models, CodeSystem here has no preset URN and must be set by the
    /// caller.
    /// </summary>
    [JsonProperty("codeSystem")]
    public string CodeSystem { get; set; } = "";
    [JsonProperty("text")]
    public string Name { get; set; } = "";
}
