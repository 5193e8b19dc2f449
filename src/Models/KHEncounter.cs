/*
 * Encounter block of the JSON body, holding id, start and end dates and care type as plain
 * strings.
 */
using Newtonsoft.Json;

namespace wellaRia.Models;

public class KHEncounter
{
    [JsonProperty("id")]
    public string Id { get; set; } = "";
    [JsonProperty("startDate")]
    public string StartDate { get; set; } = "";
    [JsonProperty("endDate")]
    public string EndDate { get; set; } = "";
    [JsonProperty("careType")]
    public string CareType { get; set; } = "";
}
