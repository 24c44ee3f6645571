/*
 * Posts a batch of events to the Google Analytics Measurement Protocol collect endpoint as one
 * JSON body. The constructor fixes the endpoint address, which carries the measurement id and
 * secret in its query. It also fixes the region code of the current machine. Send turns the batch
 * into JSON with Serialize, which escapes text through Escape, and waits for the POST to finish
 * before returning.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace MilaTix.DataAnalytics.GoogleAnalytics
{
    internal class Ga4EventsSender : IEventsSender
    {
        private readonly string apiSecret;
        private readonly string clientId;
        private readonly string measurementId;
        private readonly string region;
        private readonly HttpClient _client;

        public Ga4EventsSender(string measurementId, string apiSecret, string clientId)
        {
            this.measurementId = measurementId;
            this.apiSecret = apiSecret;
            this.clientId = clientId;
            // Three-letter ISO code such as "USA", read once and attached to every event as
            // region.
            region = RegionInfo.CurrentRegion.ThreeLetterISORegionName;

            // The request built in Send has no URI of its own, so it goes to this base address.
            // The address is read only here, so the debug path depends on DebugMode at this
            // moment.
            _client = new HttpClient() { BaseAddress = BaseAddress };
        }

        public bool DebugMode { get; set; }

        /// <summary>
        /// Rebuilt on each read; only the constructor reads it.
        /// </summary>
        private Uri BaseAddress => new Uri($@"https://www.google-analytics.com{debug}/mp/collect?api_secret={apiSecret}&measurement_id={measurementId}");

        private string debug
        {
            get
            {
                if (DebugMode == true)
                    return @"/debug";
                return "";
            }
        }

        public void Send(IEnumerable<Ga4Event> ga4Events)
        {
            // Null or empty batches send nothing, which also keeps Serialize from ever getting an
            // empty list.
            if (ga4Events == null)
                return;

            if (ga4Events.Any() == false)
                return;

            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(Serialize(ga4Events), Encoding.UTF8, "application/json")
            };

            try
            {
                // Blocks the calling thread until the response arrives. Any failure, a faulted
                // task included, is caught and discarded, so Send returns normally.
                var task = _client.SendAsync(request);
                task.Wait();
                var response = task.Result;
                response.Dispose();
            }
            catch
            {
            }
            finally
            {
                request.Dispose();
            }
        }

        /// <summary>
        /// Builds the JSON by hand. Text field values are escaped, so a quote or
        /// backslash in a name or in extra info stays inside its string.
        /// </summary>
        private string Serialize(IEnumerable<Ga4Event> ga4Events)
        {
            var jsonString = new StringBuilder();

            jsonString.Append("{");
            jsonString.Append($"\"client_id\":\"{clientId}\",");
            jsonString.Append("\"events\":[");
            foreach (Ga4Event ga4Event in ga4Events)
            {
                jsonString.Append("{");
                jsonString.Append($"\"name\":\"{Escape(ga4Event.Name)}\",");
                jsonString.Append("\"params\":{");
                jsonString.Append($"\"app_name\":\"{Escape(ga4Event.ApplicationName)}\",");
                jsonString.Append($"\"app_version\":\"{Escape(ga4Event.ApplicationVersion)}\",");
                jsonString.Append($"\"platform_name\":\"{Escape(ga4Event.PlatformName)}\",");
                jsonString.Append($"\"platform_version\":\"{Escape(ga4Event.PlatformVersion)}\",");
                jsonString.Append($"\"additional_info\":\"{Escape(ga4Event.AdditionalInfo)}\",");
                // Status and value are written as bare JSON numbers.
                jsonString.Append($"\"status\":{ga4Event.Status},");
                jsonString.Append($"\"value\":{ga4Event.Value},");
                jsonString.Append($"\"region\":\"{region}\"");

                jsonString.Append("}");
                jsonString.Append("},");
            }
            // Drops the comma after the last event; Send never passes an empty batch, so there is
            // always one to drop.
            jsonString.Remove(jsonString.Length - 1, 1);

            jsonString.Append("]");
            jsonString.Append("}");
            return jsonString.ToString();
        }

        private static string Escape(string value)
        {
            // The JSON library quotes and escapes the text; the quotes are written by the caller.
            string quoted = Newtonsoft.Json.JsonConvert.ToString(value ?? "");
            // Strips the outer quotes, so a"b comes back as a\"b.
            return quoted.Substring(1, quoted.Length - 2);
        }
    }
}
