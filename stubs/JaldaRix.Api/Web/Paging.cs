// Stand-in for the JaldaRix backend (not the real one): 0-based pages, an empty list past the end.
namespace JaldaRix.Api.Web
{
    public static class Paging
    {
        public static List<T> Page<T>(IEnumerable<T> items, int page, int pageSize) =>
            items.Skip(Math.Max(page, 0) * Math.Max(pageSize, 0)).Take(Math.Max(pageSize, 0)).ToList();
    }
}
