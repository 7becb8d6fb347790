// Stand-in for the JaldaRix backend (not the real one): what a route answers when the database fails.
namespace JaldaRix.Api.Web
{
    public enum Shape
    {
        // {"error": ...} where a list was asked for: the repository's list comes back null.
        List,
        // {"error": ...}: the repository drops it because the body holds an error member.
        Object,
        // A JSON string holding "error".
        Text
    }
}
