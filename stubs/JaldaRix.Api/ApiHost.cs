// Stand-in for the JaldaRix backend (not the real one): builds the app and starts it in-process for tests.
using JaldaRix.Api.Data;
using JaldaRix.Api.Routes;

namespace JaldaRix.Api
{
    public sealed class ApiHost : IAsyncDisposable
    {
        public const string DefaultUrl = "http://localhost:5080/";

        private readonly WebApplication _app;

        private ApiHost(WebApplication app)
        {
            _app = app;
            Store = app.Services.GetRequiredService<Store>();
            Url = app.Urls.First().TrimEnd('/') + "/";
        }

        // The real bound address, ending in "/".
        public string Url { get; }

        // What the server holds; a test may read it, or set Fault.
        public Store Store { get; }

        public static async Task<ApiHost> StartAsync(string url = "http://127.0.0.1:0")
        {
            var app = Build(new[] { "--urls", url });
            await app.StartAsync();
            var host = new ApiHost(app);
            // The first request builds every route (seconds on a busy machine): done here, not in a test's wait.
            using (var http = new HttpClient())
                await http.GetAsync(host.Url + "api/Facility/GetAllStates");
            return host;
        }

        // A fresh store from the seed file and every route of the backend.
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args,
                ApplicationName = typeof(ApiHost).Assembly.GetName().Name,
                ContentRootPath = AppContext.BaseDirectory
            });
            builder.Logging.ClearProviders();
            var store = Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            builder.Services.AddSingleton(store);

            var app = builder.Build();
            app.Use(async (context, next) =>
            {
                // One request at a time: the store is plain lists.
                await store.Gate.WaitAsync();
                try
                {
                    await next(context);
                }
                finally
                {
                    store.Gate.Release();
                }
            });

            UserRoutes.Map(app);
            FacilityRoutes.Map(app);
            FacilityResidentRoutes.Map(app);
            ActivityLogRoutes.Map(app);
            ProgressNoteRoutes.Map(app);
            DeathReportRoutes.Map(app);
            FacilityActivityRoutes.Map(app);
            FacilityEventRoutes.Map(app);
            HolidayRoutes.Map(app);
            FacilityResidentAppointmentRoutes.Map(app);
            FacilityResidentDischargeRoutes.Map(app);
            FacilityResidentIncidentRoutes.Map(app);
            InvoiceRoutes.Map(app);
            GenericPersonnelRoutes.Map(app);
            FacilityPersonnelRoutes.Map(app);
            FacilityPersonnelCriminalRecordStatementRoutes.Map(app);
            FacilityPersonnelHealthScreeningRoutes.Map(app);
            FileRoutes.Map(app);
            return app;
        }

        public async ValueTask DisposeAsync()
        {
            await _app.StopAsync();
            await _app.DisposeAsync();
        }
    }
}
