/*
 * Both properties are static, so every deriving repository shares one value of each.
 */
namespace JaldaRix.Core.Repository
{
    public class BaseRepository
    {
        public static string _token { get; set; }
        public static string _baseUrl { get; set; }
    }
}
