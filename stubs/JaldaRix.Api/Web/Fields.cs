// Stand-in for the JaldaRix backend (not the real one): copies the named properties, so an update touches only its section.
namespace JaldaRix.Api.Web
{
    public static class Fields
    {
        public static void Copy<T>(T from, T to, IEnumerable<string> names)
        {
            foreach (var name in names)
            {
                var property = typeof(T).GetProperty(name);
                property.SetValue(to, property.GetValue(from));
            }
        }
    }
}
