// Stand-in for the JaldaRix backend (not the real one): the date texts the pages show and the ones the routes carry.
using System.Globalization;

namespace JaldaRix.Api.Web
{
    public static class Dates
    {
        private static readonly CultureInfo _us = CultureInfo.InvariantCulture;

        public static string Day(DateTime date) => date.ToString("MM/dd/yyyy", _us);

        public static string Day(DateTime? date) => date.HasValue ? Day(date.Value) : "N/A";

        // Parses back with Convert.ToDateTime.
        public static string DayTime(DateTime date) => date.ToString("MM/dd/yyyy hh:mm tt", _us);

        public static string Time(TimeSpan time) => DateTime.Today.Add(time).ToString("hh:mm tt", _us);

        public static int Age(DateTime birthDate)
        {
            var today = DateTime.Today;
            var age = today.Year - birthDate.Year;
            return birthDate.Date > today.AddYears(-age) ? age - 1 : age;
        }

        // A route date: "MM-dd-yyyy" as the pages send it, or a decrypted "1/31/2024 12:00 AM".
        public static DateTime? Parse(string text)
        {
            if (DateTime.TryParseExact(text, "MM-dd-yyyy", _us, DateTimeStyles.None, out var day))
            {
                return day;
            }
            if (DateTime.TryParse(text, _us, DateTimeStyles.None, out var any) ||
                DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out any))
            {
                return any;
            }
            return null;
        }
    }
}
