// Stand-in for the JaldaRix backend (not the real one): what a route answers when the database fails.
namespace JaldaRix.Api.Web
{
    public enum Shape
    {
        // JSON null: the repository's list comes back null.
        List,
        // {"error": ...}: an object the repository reads, then drops because the body holds "error".
        Object,
        // A JSON string holding "error".
        Text
    }
}
