// Stand-in for the JaldaRix backend (not the real one): serves uploaded files and made reports back at files/{id}/{name}.
using JaldaRix.Api.Data;
using Microsoft.AspNetCore.StaticFiles;

namespace JaldaRix.Api.Routes
{
    public static class FileRoutes
    {
        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();
            var types = new FileExtensionContentTypeProvider();
            app.MapGet("files/{id}/{name}", (int id, string name) =>
            {
                if (!store.Files.TryGetValue(id, out var file))
                {
                    return Results.NotFound();
                }
                return Results.File(file.Bytes, types.TryGetContentType(file.Name, out var type) ? type : "application/octet-stream");
            });
        }
    }
}
