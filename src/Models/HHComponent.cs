/*
 * One coded sub-result of an observation as Newtonsoft JSON, whose CodeSystem defaults to the same
 * URN used by HHMedication and KHObservation.
 */
using Newtonsoft.Json;

namespace wellaRia.Models;

public class HHComponent
{
    [JsonProperty("code")]
    public string Code { get; set; } = "";
    [JsonProperty("codeSystem")]
    public string CodeSystem { get; set; } = "urn:oid:1.2.410.100110.40.2.3.3";
    /// <summary>
    /// Name is written under the JSON key codeText, and RefValue below under referenceText.
    /// </summary>
    [JsonProperty("codeText")]
    public string Name { get; set; } = "";
    [JsonProperty("value")]
    public string Value { get; set; } = "";
    [JsonProperty("referenceText")]
    public string RefValue { get; set; } = "";
}
