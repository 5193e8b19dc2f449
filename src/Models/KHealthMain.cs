/*
 * Top-level JSON document assembled from the organization, patient, encounter, author and clinical
 * lists. Order values fix the key sequence, and ToJson writes it as indented text.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace wellaRia.Models;

public class KHealthMain
{
    [JsonProperty("organization", Order = 0)]
    public KHOrganization Organization { get; set; }
    [JsonProperty("patient", Order = 1)]
    public KHPatient Patient { get; set; }
    [JsonProperty("encounter", Order = 2)]
    public KHEncounter Encounter { get; set; }
    [JsonProperty("author", Order = 3)]
    public KHAuthor Author { get; set; }
    /// <summary>
    /// Conditions is not marked Ignore, so a null list is written as "condition": null.
    /// </summary>
    [JsonProperty("condition", Order = 4)]
    public List<KHCondition> Conditions { get; set; }
    [JsonProperty("medicationRequest", Order = 5, DefaultValueHandling = DefaultValueHandling.Ignore)]
    public List<KHMedicationRequest> MediRequests { get; set; }
    [JsonProperty("observation", Order = 6, DefaultValueHandling = DefaultValueHandling.Ignore)]
    public List<KHObservation> Observations { get; set; }
    [JsonProperty("procedure", Order = 7, DefaultValueHandling = DefaultValueHandling.Ignore)]
    public List<KHProcedure> Procedures { get; set; }
    /// <summary>
    /// Lazy: it reads Observations when enumerated, yields only non-blank accession numbers, and
    /// gives an empty sequence when Observations is null.
    /// </summary>
    [JsonIgnore]
    public IEnumerable<string> AccessionNumbers => Observations?.Where(o => !string.IsNullOrWhiteSpace(o.AccessionNumber))?.Select(o => o.AccessionNumber) ?? Enumerable.Empty<string>();

    public string ToJson()
    {
        return JsonConvert.SerializeObject(this, Formatting.Indented);
    }
}
