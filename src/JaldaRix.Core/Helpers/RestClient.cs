using System;
using System.Net.Http;
using System.Net.Http.Headers;
using JaldaRix.Core.Repository;

namespace JaldaRix.Core.Helpers
{
    public static class RestClient
    {
        // Where the API is: the root that every "api/..." route is relative to, ending in "/".
        public static string _apiUrl = "http://localhost:5080/";

        /// <summary>
        /// Every client shares this handler. Passing false below keeps it open when a client is
        /// disposed.
        /// </summary>
        private static readonly HttpClientHandler _handler = new HttpClientHandler();

        public static HttpClient GetClientInstance()
        {
            var client = new HttpClient(_handler, false) { BaseAddress = new Uri(_apiUrl) };
            // The token is read here, so a later token change reaches only clients made after it.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", BaseRepository._token);
            return client;
        }

        // A reply that failed, is no record, or is an object holding an error member; the word "error" in a record's own text is no failure.
        public static bool IsErrorRecord(HttpResponseMessage response, string json) =>
            !response.IsSuccessStatusCode || !json.StartsWith("{") || json.Contains("\"error\":");
    }
}
