using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace BrilaTor.Models.SolderaProductDatabase
{
    /// <summary>
    /// A message for the product service (a suggestion, a problem, an exception log, a
    /// calibration record), sent as JSON.
    /// </summary>
    public class Feedback
    {
        public Feedback(string software)
        {
            Software = software;
        }

        [JsonProperty(PropertyName = "software")]
        public string Software { get; set; }
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
        [JsonProperty(PropertyName = "language")]
        public string Language { get; set; }
        [JsonProperty(PropertyName = "platform")]
        public string Platform { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "mail")]
        public string Mail { get; set; }
        [JsonProperty(PropertyName = "phone")]
        public string Phone { get; set; }

        public static string Url { get; } = WebService.Url + "feedback";

        /// <summary>
        /// True when the service accepted the message; false on any failure.
        /// </summary>
        public async Task<bool> Send()
        {
            try
            {
                using (HttpClient client = new HttpClient() { Timeout = new TimeSpan(0, 0, 30) })
                {
                    StringContent content = new StringContent(JsonConvert.SerializeObject(this), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PostAsync(Url, content);
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
