/*
 * Fetches one page of measurements from an HTTP API with Basic authentication and prints how many
 * arrived and the server's total. The JSON body is deserialized into the classes below, whose
 * property names must match its fields.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace API_Console_Example
{
    internal class Program
    {
        static async Task Main(string[] args)
        {
            var userName = "example@example.com";
            var password = "YOUR_PASSWORD";

            using (var httpClient = new HttpClient())
            {
                // The Basic scheme sends base64 of UTF-8 "user:password" with every request from
                // this client.
                httpClient.DefaultRequestHeaders.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + password)));

                Console.WriteLine("Retrieving measurements...");
                // The first argument, if given, replaces the base URL; take=100&skip=0 asks for
                // the first hundred records, and skip=100 would give the next hundred.
                using (var response = await httpClient.GetAsync(new Uri((args.Length > 0 ? args[0] : "https://measurements.example") + "/api/v1/measurements?take=100&skip=0")))
                {
                    // Throws on a non-success status, so the body is never parsed.
                    response.EnsureSuccessStatusCode();
                    var contentString = await response.Content.ReadAsStringAsync();
                    var apiResponse = JsonConvert.DeserializeObject<DalviFenApiResponse>(contentString);
                    Console.WriteLine($"Number of measurements received in this request: {apiResponse.Data.Count}");
                    // Total can exceed Data.Count when more records exist than one page holds.
                    Console.WriteLine($"Total number of measurements: {apiResponse.Total}");
                }
            }
            // Keeps the console open until Enter is pressed.
            Console.ReadLine();
        }
    }

    internal class DalviFenApiResponse
    {
        public List<Measurement> Data { get; set; }
        public int Total { get; set; }
        public string Message { get; set; }

    }
    internal class Measurement
    {
        public Guid? MeasurementId { get; set; }
        public MeasurementType MeasurementType { get; set; }
        public string ValueText { get; set; }
        public DateTime? EffectiveDate { get; set; }
        public bool IsValid { get; set; }
        public string IsValidMessage { get; set; }
        public string WellKnownText { get; set; }
    }

    internal class MeasurementType
    {
        public Guid? MeasurementTypeId { get; set; }
        public string Name { get; set; }
    }
}
