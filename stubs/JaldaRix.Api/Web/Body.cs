// Stand-in for the JaldaRix backend (not the real one): reads request bodies as Core sends them.
using Newtonsoft.Json;

namespace JaldaRix.Api.Web
{
    public static class Body
    {
        public static async Task<T> Read<T>(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body);
            return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync());
        }

        // A multipart part as bytes (the "file" part, or the "model" part of the ...WithImage routes); null if absent.
        public static async Task<byte[]> Part(IFormCollection form, string name)
        {
            var part = form.Files[name];
            if (part == null)
            {
                return null;
            }
            using var memory = new MemoryStream();
            await part.CopyToAsync(memory);
            return memory.ToArray();
        }

        // The JSON "model" part of a multipart body.
        public static async Task<T> Model<T>(IFormCollection form)
        {
            var bytes = await Part(form, "model");
            return bytes == null ? default : JsonConvert.DeserializeObject<T>(System.Text.Encoding.UTF8.GetString(bytes));
        }
    }
}
