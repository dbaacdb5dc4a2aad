/*
 * Builds a snapshot of catalog data for offline use, or reads one back from an embedded resource.
 * Load fetches, in order, manufacturers, decoder models, automatic-mode scenarios and a filtered
 * list of software items, storing a status string beside each list and loading every decoder model
 * and scenario one after another. A single CancellationTokenSource is shared by all of these
 * calls. Init deserializes the embedded JSON into the same shape and returns null if that fails.
 */
using Newtonsoft.Json;
using BrilaTor.Models.SolderaProductDatabase;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrilaTor.Files
{
    public class OfflineData
    {
        public Manufacturer[] Manufacturers { get; set; }

        public string ManufacturersDate { get; set; }

        public DecoderModel[] DecoderModels { get; set; }

        public string DecoderModelsDate { get; set; }

        public AutomaticModeScenario[] AutomaticModeScenarios { get; set; }

        public string AutomaticModeScenariosDate { get; set; }

        public Software[] Softwares { get; set; }

        public static async Task<OfflineData> Load()
        {
            var response = new OfflineData();
            var cts = new CancellationTokenSource();

            // The status for each list is read just before that list is loaded and is kept in the
            // matching Date property.
            response.ManufacturersDate = await Manufacturer.GetStatus(cts);
            response.Manufacturers = await Manufacturer.Load();

            response.DecoderModelsDate = await DecoderModel.GetStatus(cts);
            response.DecoderModels = await DecoderModel.LoadData();
            for (int i = 0; i < response.DecoderModels.Length; i++)
            {
                await response.DecoderModels[i].Load();
            }

            response.AutomaticModeScenariosDate = await AutomaticModeScenario.GetStatus(cts);
            // Scenarios are fetched directly over HTTP with a 60-second timeout, and the response
            // body is parsed as a JSON array.
            var httpClient = new System.Net.Http.HttpClient() { Timeout = new TimeSpan(0, 0, 60) };
            var m_Response = await httpClient.GetAsync(AutomaticModeScenario.Url, cts.Token);
            var xml = await m_Response.Content.ReadAsStringAsync();
            response.AutomaticModeScenarios = JsonConvert.DeserializeObject<AutomaticModeScenario[]>(xml);
            for (int i = 0; i < response.AutomaticModeScenarios.Length; i++)
            {
                await response.AutomaticModeScenarios[i].Load();
            }

            // Only software entries whose Id equals one of the five fixed identifiers are kept;
            // all other entries are dropped.
            var tmpSoftwares = new List<Software>();
            foreach (var item in await Software.LoadData(cts))
            {
                if (item.Id.Equals("95d52d58-7787-62c7-0ae3-328bb07d8a3d") ||
                   item.Id.Equals("cb4a0545-3261-c82d-a60d-000000032510") ||
                   item.Id.Equals("03692708-1350-b040-cdd3-000000056500") ||
                   item.Id.Equals("2aa3345a-a8e3-bce2-093b-000000097230") ||
                   item.Id.Equals("2aa3345a-a8e3-bce2-093b-000000051450"))
                {
                    tmpSoftwares.Add(item);
                }
            }
            response.Softwares = tmpSoftwares.ToArray();

            for (int i = 0; i < response.Softwares.Length; i++)
            {
                // DownloadData blocks until the download ends, so this method returns only after it
                // finishes.
                response.Softwares[i].MasterChannelUpdate.DownloadData(cts);
            }

            return response;
        }

        public async static Task<OfflineData> Init()
        {
            try
            {
                // Reads the bundled resource bytes as text and deserializes them; any exception is
                // swallowed, so the method falls through to null.
                return JsonConvert.DeserializeObject<OfflineData>(System.Text.Encoding.Default.GetString(Properties.Resources.OfflineData));
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
