/*
 * Plain address shape written to and read from JSON by Newtonsoft, with each property mapped to a
 * camelCase key and defaulting to "".
 */
using Newtonsoft.Json;

namespace wellaRia.Models;

public class HHAddress
{
    [JsonProperty("text")]
    public string Text { get; set; } = "";
    [JsonProperty("locator")]
    public string Locator { get; set; } = "";
    [JsonProperty("detail")]
    public string Detail { get; set; } = "";
    [JsonProperty("postalCode")]
    public string PostalCode { get; set; } = "";
}
