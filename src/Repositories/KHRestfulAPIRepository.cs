/*
 * Posts a JSON payload to Program.SendURL with the transaction id and access token of a token from
 * Program.TokenRepository as headers, and deserializes the reply into APIResult.
 */
using wellaRia.Models;
using CommonLib.Networks;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace wellaRia.Repositories
{
    public class KHRestfulAPIRepository
    {
        public async Task<APIResult> PostDataAsync(string json)
        {
            KHToken result = await Program.TokenRepository.GetTokenAsync();
            // Without a token nothing is sent and null is returned, which PostAPI treats as a
            // failure.
            if (result == null)
                return null;

            var dic = new Dictionary<string, string>
                {
                    { "X-API-TXID", result.XApiTxID },
                    { "Authorization", result.AccessToken }
                };

            var responseText = await RestfulAPI.PostAsyncLegacy(Program.SendURL, json, dic);
            return JsonConvert.DeserializeObject<APIResult>(responseText);
        }
    }
}
