/*
 * One observation result for the JSON body, with optional sub-components.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace wellaRia.Models;

public class KHObservation
{
    [JsonProperty("date")]
    public string Ymd { get; set; } = "";
    [JsonProperty("categoryText")]
    public string Category { get; set; } = "";
    [JsonProperty("code")]
    public string Code { get; set; } = "";
    /// <summary>
    /// Shares its default URN with HHComponent and HHMedication.
    /// </summary>
    [JsonProperty("codeSystem")]
    public string CodeSystem { get; set; } = "urn:oid:1.2.410.100110.40.2.3.3";
    [JsonProperty("codeText")]
    public string Name { get; set; } = "";
    [JsonProperty("value")]
    public string Value { get; set; } = "";
    [JsonProperty("referenceText")]
    public string RefValue { get; set; } = "";
    /// <summary>
    /// KHealthMain.AccessionNumbers collects non-blank values of this field.
    /// </summary>
    [JsonProperty("accessionNumber")]
    public string AccessionNumber { get; set; } = "";
    /// <summary>
    /// With DefaultValueHandling.Ignore a null list is left out of the JSON, but an empty list is
    /// still written as an empty array; the list has no initializer, so it is null unless set.
    /// </summary>
    [JsonProperty("component", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public List<HHComponent> Components { get; set; }
}
