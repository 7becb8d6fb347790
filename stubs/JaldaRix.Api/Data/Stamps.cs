// Stand-in for the JaldaRix backend (not the real one): who made a record and who changed it last, as the lists show it
// (incidents and criminal record statements carry the same fields).
using JaldaRix.Api.Web;

namespace JaldaRix.Api.Data
{
    public static class Stamps
    {
        public static void Apply<T>(Store store, T record, T old, int userId)
        {
            void Set(string name, object value) => typeof(T).GetProperty(name).SetValue(record, value);
            object Old(string name) => old == null ? null : typeof(T).GetProperty(name).GetValue(old);
            var created = (DateTime?)Old("CreatedDate") ?? DateTime.Now;
            Set("CreatedDate", created);
            Set("StrCreatedByUser", Old("StrCreatedByUser") ?? store.UserName(userId));
            Set("StrCreatedDate", Dates.DayTime(created));
            Set("UpdatedDate", DateTime.Now);
            Set("StrUpdatedByUser", store.UserName(userId));
            Set("StrUpdatedDate", Dates.DayTime(DateTime.Now));
        }
    }
}
