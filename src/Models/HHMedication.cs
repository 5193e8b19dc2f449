/*
 * A coded medication for JSON output, with CodeSystem preset to a fixed URN and Name written under
 * the key text.
 */
using Newtonsoft.Json;

namespace wellaRia.Models;

public class HHMedication
{
    [JsonProperty("code")]
    public string Code { get; set; } = "";
    [JsonProperty("codeSystem")]
    public string CodeSystem { get; set; } = "urn:oid:1.2.410.100110.40.2.3.3";
    [JsonProperty("text")]
    public string Name { get; set; } = "";
}
