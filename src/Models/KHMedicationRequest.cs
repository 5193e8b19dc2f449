/*
 * One medication request for the JSON body, combining a date with the medication and its dosage.
 */
using Newtonsoft.Json;

namespace wellaRia.Models;

public class KHMedicationRequest
{
    [JsonProperty("date", Order = 0)]
    public string Ymd { get; set; } = "";
    /// <summary>
    /// Medication and Dosage are public fields rather than properties, but Newtonsoft still writes
    /// them because they carry JsonProperty; both are null until set.
    /// </summary>
    [JsonProperty("medication", Order = 1)]
    public HHMedication Medication;
    [JsonProperty("dosage", Order = 2)]
    public HHDosage Dosage;
}
