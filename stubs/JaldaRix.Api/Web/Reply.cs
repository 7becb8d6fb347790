// Stand-in for the JaldaRix backend (not the real one): the bodies the repositories read.
using Newtonsoft.Json;

namespace JaldaRix.Api.Web
{
    public static class Reply
    {
        // JSON "": success where the caller reads a string.
        public static IResult Ok => Json("");

        // JSON null: "not found".
        public static IResult Null => Json(null);

        // No body at all: success where the caller treats any text as a failure.
        public static IResult Empty => Results.Empty;

        public static IResult Json(object value) => new JsonReply(JsonConvert.SerializeObject(value));

        // A JSON string holding "error".
        public static IResult Error(string message) => Json("error: " + message);

        // An object holding "error".
        public static IResult ErrorObject(string message) => Json(new { error = message });

        // A 500 whose reason phrase holds "Error", for the callers that test the status line.
        public static IResult ServerError(string message) =>
            new JsonReply(JsonConvert.SerializeObject("error: " + message), StatusCodes.Status500InternalServerError);

        public static IResult Number(int value) => Json(value);

        public static IResult Fault(Shape shape)
        {
            const string message = "database unavailable";
            var json = shape switch
            {
                Shape.List or Shape.Object => JsonConvert.SerializeObject(new { error = message }),
                _ => JsonConvert.SerializeObject("error: " + message)
            };
            return new JsonReply(json, StatusCodes.Status500InternalServerError);
        }
    }
}
