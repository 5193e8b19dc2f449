/*
 * Reads the body of a WebException's HTTP error response as text, disposing the stream and reader;
 * returns an empty string when the exception carries no HTTP response.
 */
using System.IO;
using System.Net;

namespace wellaRia.Exceptions
{
    public static class WebErrorResponseToStringExtension
    {
        public static string GetErrorResponseString(this WebException ex)
        {
            var resp = ex.Response as HttpWebResponse;
            if (resp != null)
            {
                using(Stream stream = resp.GetResponseStream())
                using(StreamReader str = new StreamReader(stream))
                {
                    return str.ReadToEnd();
                }
            }
            return "";
        }
    }
}
