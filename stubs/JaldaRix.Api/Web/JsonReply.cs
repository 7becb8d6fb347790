// Stand-in for the JaldaRix backend (not the real one): a Newtonsoft JSON body.
using System.Text;

namespace JaldaRix.Api.Web
{
    public sealed class JsonReply : IResult
    {
        // Stored links start with "~/" and become absolute on the request's own host.
        public const string Local = "~/";

        private readonly string _json;
        private readonly int _status;

        public JsonReply(string json, int status = StatusCodes.Status200OK)
        {
            _json = json;
            _status = status;
        }

        public Task ExecuteAsync(HttpContext context)
        {
            var root = $"{context.Request.Scheme}://{context.Request.Host}/";
            context.Response.StatusCode = _status;
            context.Response.ContentType = "application/json; charset=utf-8";
            return context.Response.WriteAsync(_json.Replace("\"" + Local, "\"" + root), Encoding.UTF8);
        }
    }
}
