/*
 * Token response read from JSON by Newtonsoft, keyed by snake_case names.
 */
using Newtonsoft.Json;

namespace wellaRia.Models;

public class KHToken
{
    [JsonProperty("access_token")]
    public string AccessToken { get; set; }
    [JsonProperty("token_type")]
    public string TokenType { get; set; }
    [JsonProperty("expires_in")]
    public string ExpiresIn { get; set; }

    /// <summary>
    /// JsonIgnore keeps XApiTxID out of both reading and writing, so it has to be assigned in code.
    /// </summary>
    [JsonIgnore]
    public string XApiTxID { get; set; }
}
