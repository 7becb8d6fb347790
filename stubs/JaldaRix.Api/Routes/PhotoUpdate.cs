// Stand-in for the JaldaRix backend (not the real one): the ...WithImage routes of residents and personnel, one piece:
// the multipart "model" part updates the profile fields, the optional "file" part becomes the photo. Success is an empty body.
using JaldaRix.Api.Data;
using JaldaRix.Api.Web;

namespace JaldaRix.Api.Routes
{
    public static class PhotoUpdate
    {
        public static async Task<IResult> Apply<T>(Store store, HttpRequest request, Func<T, T> stored, string[] fields) where T : class
        {
            var form = await request.ReadFormAsync();
            var body = await Body.Model<T>(form);
            var target = body == null ? null : stored(body);
            if (target == null)
            {
                return Reply.Error("profile not found");
            }
            Fields.Copy(body, target, fields);
            var photo = await Body.Part(form, "file");
            if (photo != null)
            {
                typeof(T).GetProperty("PublicImagePath").SetValue(target, Store.Link(store.AddFile("photo.jpg", photo)));
            }
            return Reply.Empty;
        }
    }
}
