using System;
using System.Threading.Tasks;
using JaldaRix.Api;
using JaldaRix.Api.Data;
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Service;

namespace JaldaRix.Tests.Support
{
    // The API stand-in on a free loopback port with a fresh store, and Core pointed at it:
    // await using var api = await TestApi.StartAsync();
    public sealed class TestApi : IAsyncDisposable
    {
        private readonly ApiHost _host;

        private TestApi(ApiHost host)
        {
            _host = host;
        }

        public string Url => _host.Url;

        // What the server now holds; Store.Fault = true makes every route answer its error shape.
        public Store Store => _host.Store;

        // The test goes on on the phone's main thread (see MainThread).
        public static OnMainThread<TestApi> StartAsync() => new OnMainThread<TestApi>(StartOnPoolAsync());

        private static async Task<TestApi> StartOnPoolAsync()
        {
            var host = await ApiHost.StartAsync();
            // Static, so each test points Core at its own port; this is why tests run one at a
            // time.
            RestClient._apiUrl = host.Url;
            // Only after the address is set; the instance itself is not kept.
            new Initialize(string.Empty);
            return new TestApi(host);
        }

        /// <summary>
        /// Stops the host; handlers still running afterwards fail into Phone.Crashes.
        /// </summary>
        public ValueTask DisposeAsync() => _host.DisposeAsync();
    }
}
