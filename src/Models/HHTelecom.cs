/*
 * One telecom entry for JSON, pairing a value string with its system string.
 */
using Newtonsoft.Json;

namespace wellaRia.Models;

public class HHTelecom
{
    [JsonProperty("value")]
    public string Value { get; set; } = "";
    [JsonProperty("system")]
    public string System { get; set; } = "";
}
