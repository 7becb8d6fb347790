// Stand-in for the JaldaRix backend (not the real one): fills the names, dates and counts the pages show,
// which the real backend computes (FullName, StrBirthDate, Age, PublicImagePath, ...).
using JaldaRix.Api.Web;
using JaldaRix.Core.Model;

namespace JaldaRix.Api.Data
{
    public static class Display
    {
        public static FacilityResident Resident(Store store, FacilityResident r)
        {
            r.FullName = Store.FullName(r);
            r.StrBirthDate = Dates.Day(r.BirthDate);
            r.Age = Dates.Age(r.BirthDate);
            r.StrAdmittedDate = Dates.Day(r.AdmittedDate);
            r.Sex = r.IsMale ? "Male" : "Female";
            r.PublicImagePath ??= Store.NoPhoto;
            r.FacilityRoom = store.Rooms.Find(x => x.FacilityRoomId == r.FacilityRoomId);
            r.Physician = Store.FullName(store.Person(r.GenericPersonnelPhysicianId ?? 0));
            r.ActivityTodoCount = store.TodoToday(r.FacilityResidentId).Count();
            r.ActivityDoneCount = store.DoneToday(r.FacilityResidentId).Count();
            return r;
        }

        public static T Person<T>(Store store, T p) where T : GenericPersonnel
        {
            p.FullName = Store.FullName(p);
            p.GenericPersonnelName = p.FullName;
            p.StrBirthDate = p.BirthDate.HasValue ? Dates.Day(p.BirthDate.Value) : "N/A";
            p.Age = p.BirthDate.HasValue ? Dates.Age(p.BirthDate.Value).ToString() : "";
            p.Position = store.Positions.Find(x => x.GenericPersonnelPositionId == p.GenericPersonnelPositionId)?.PositionName ?? "";
            p.PublicImagePath ??= Store.NoPhoto;
            return p;
        }

        public static StaffRow Staff(Store store, StaffRow s)
        {
            var person = Person(store, store.Person(s.GenericPersonnelId));
            s.FirstName = person.FirstName;
            s.MiddleName = person.MiddleName;
            s.LastName = person.LastName;
            s.FullName = person.FullName;
            s.Email = person.Email;
            s.CellPhone = person.CellPhone;
            s.Address = person.Address;
            s.PublicImagePath = person.PublicImagePath;
            s.Position = person.Position;
            s.FacilityName = store.Facility(s.FacilityId)?.FacilityName;
            return s;
        }
    }
}
