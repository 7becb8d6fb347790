// Stand-in for the JaldaRix backend (not the real one): the standalone start.
// dotnet run --project stubs/JaldaRix.Api            listens on http://localhost:5080/
// dotnet run --project stubs/JaldaRix.Api -- --urls http://0.0.0.0:6000/
using JaldaRix.Api;

var app = ApiHost.Build(args);
if (string.IsNullOrEmpty(app.Configuration["urls"]))
{
    app.Urls.Add(ApiHost.DefaultUrl);
}
await app.StartAsync();
Console.WriteLine("JaldaRix API stand-in listening on " + string.Join(", ", app.Urls));
await app.WaitForShutdownAsync();
