// Stand-in for the JaldaRix backend (not the real one): the in-memory database, seeded from seed.json.
using JaldaRix.Api.Web;
using JaldaRix.Core.Model;
using Newtonsoft.Json;

namespace JaldaRix.Api.Data
{
    public class Store
    {
        // The photo of whoever has none: a 1x1 grey PNG.
        public const string NoPhoto = JsonReply.Local + "files/1/nophoto.png";
        private const string NoPhotoPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGM4AAAAwgDBUl5XUQAAAABJRU5ErkJggg==";

        private int _nextId = 1000;

        // The day the seed's dates were written for; at load they move so that it becomes today.
        public DateTime SeedToday { get; set; }

        public List<UserAccount> Users { get; set; } = new List<UserAccount>();
        public List<Facility> Facilities { get; set; } = new List<Facility>();
        public List<Room> Rooms { get; set; } = new List<Room>();
        public List<State> States { get; set; } = new List<State>();
        public List<GenericPersonnelPosition> Positions { get; set; } = new List<GenericPersonnelPosition>();
        public List<Person> People { get; set; } = new List<Person>();
        public List<StaffRow> Staff { get; set; } = new List<StaffRow>();
        public List<FacilityResidentPharmacyList> Pharmacies { get; set; } = new List<FacilityResidentPharmacyList>();
        public List<ActivityLogCategory> AdlCategories { get; set; } = new List<ActivityLogCategory>();
        public List<AdlItem> AdlItems { get; set; } = new List<AdlItem>();
        public List<ActivityLog> Adls { get; set; } = new List<ActivityLog>();
        public List<AdlDone> AdlDone { get; set; } = new List<AdlDone>();
        public List<InvoiceLevel> InvoiceLevels { get; set; } = new List<InvoiceLevel>();
        public List<ProgressNote> PreTexts { get; set; } = new List<ProgressNote>();
        public List<Note> Notes { get; set; } = new List<Note>();
        public List<DocName> DocNames { get; set; } = new List<DocName>();
        public List<DocRecord> Docs { get; set; } = new List<DocRecord>();
        public List<FacilityResident> Residents { get; set; } = new List<FacilityResident>();
        public List<FacilityResidentAppointment> Appointments { get; set; } = new List<FacilityResidentAppointment>();
        public List<FacilityEvent> Events { get; set; } = new List<FacilityEvent>();
        public List<Holiday> Holidays { get; set; } = new List<Holiday>();
        // Staff leave, which the calendar shows as "Leave" (Start, End, Description); the app does not edit it.
        public List<FacilityEvent> Leaves { get; set; } = new List<FacilityEvent>();
        public List<FacilityDailyActivity> DailyActivities { get; set; } = new List<FacilityDailyActivity>();
        public List<FacilityResidentIncident> Incidents { get; set; } = new List<FacilityResidentIncident>();
        public List<Invoice> Invoices { get; set; } = new List<Invoice>();
        public List<InvoiceDetail> InvoiceDetails { get; set; } = new List<InvoiceDetail>();
        public List<FacilityResidentDischarge> Discharges { get; set; } = new List<FacilityResidentDischarge>();
        public List<DeathReport> DeathReports { get; set; } = new List<DeathReport>();
        public List<FacilityPersonnelHealthScreening> HealthScreenings { get; set; } = new List<FacilityPersonnelHealthScreening>();
        public List<FacilityPersonnelCriminalRecordStatement> CriminalRecords { get; set; } = new List<FacilityPersonnelCriminalRecordStatement>();

        [JsonIgnore]
        public Dictionary<int, StoredFile> Files { get; } = new Dictionary<int, StoredFile>();

        // Set by a test: every route then answers its error shape, as when the database is down.
        [JsonIgnore]
        public bool Fault { get; set; }

        // Set by a test: every route that answers text does its work, then answers JSON "" (no value).
        [JsonIgnore]
        public bool Blank { get; set; }

        [JsonIgnore]
        public SemaphoreSlim Gate { get; } = new SemaphoreSlim(1, 1);

        public static Store Load(string path)
        {
            var store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(path));
            store.Files[1] = new StoredFile { Id = 1, Name = "nophoto.png", Bytes = Convert.FromBase64String(NoPhotoPng) };
            store.MoveDates(DateTime.Today - store.SeedToday.Date, DateTime.Today.Year - store.SeedToday.Year);
            return store;
        }

        // Keeps "today" and "this month" full: appointments, events, leave, notes and ADL entries move with the calendar,
        // holidays keep their day and move by whole years.
        private void MoveDates(TimeSpan shift, int years)
        {
            Appointments.ForEach(a => a.AppointmentDate += shift);
            Events.ForEach(e => { e.EventDate += shift; e.EventDateTo += shift; });
            Holidays.ForEach(h => h.HolidayDate = h.HolidayDate.AddYears(years));
            Leaves.ForEach(l => { l.Start += shift; l.End += shift; });
            Notes.ForEach(n => n.Date += shift);
            AdlDone.ForEach(d => { d.Date += shift; d.TimeDone += shift; d.UpdatedDate += shift; });
        }

        public int NextId() => _nextId++;

        // Adds (id 0) or replaces the record with the same id; false when there is none to replace.
        public bool Save<T>(List<T> list, T item, string idName)
        {
            var id = typeof(T).GetProperty(idName);
            var value = (int)id.GetValue(item);
            if (value == 0)
            {
                id.SetValue(item, NextId());
                list.Add(item);
                return true;
            }
            var index = list.FindIndex(x => (int)id.GetValue(x) == value);
            if (index < 0)
            {
                return false;
            }
            list[index] = item;
            return true;
        }

        public T Find<T>(List<T> list, int value, string idName)
        {
            var id = typeof(T).GetProperty(idName);
            return list.Find(x => (int)id.GetValue(x) == value);
        }

        public bool Remove<T>(List<T> list, int value, string idName)
        {
            var id = typeof(T).GetProperty(idName);
            return list.RemoveAll(x => (int)id.GetValue(x) == value) > 0;
        }

        public StoredFile AddFile(string name, byte[] bytes)
        {
            var file = new StoredFile { Id = NextId(), Name = name, Bytes = bytes };
            Files[file.Id] = file;
            return file;
        }

        // Where the file is served; the reply makes it absolute on the request's host.
        public static string Link(StoredFile file) => $"{JsonReply.Local}files/{file.Id}/{Uri.EscapeDataString(file.Name)}";

        // A report made from a stored record: the link to a small PDF.
        public string AddPdf(string name, string title, IEnumerable<string> lines) => Link(AddFile(name + ".pdf", Pdf.Make(title, lines)));

        public UserAccount Account(int userId) => Users.Find(u => u.UserId == userId);

        public UserAccount Account(string username) =>
            Users.Find(u => string.Equals(u.Username, username, StringComparison.OrdinalIgnoreCase));

        public Facility Facility(int facilityId) => Facilities.Find(f => f.FacilityId == facilityId);

        public FacilityResident Resident(int residentId) => Residents.Find(r => r.FacilityResidentId == residentId);

        public Person Person(int genericPersonnelId) => People.Find(p => p.GenericPersonnelId == genericPersonnelId);

        public StaffRow StaffRow(int facilityPersonnelId) => Staff.Find(s => s.FacilityPersonnelId == facilityPersonnelId);

        public Person PersonOfUser(int userId) => Person(Account(userId)?.GenericPersonnelId ?? 0);

        public static string FullName(GenericPersonnel p) =>
            p == null ? "" : (p is Person { Kind: not Data.Person.Staff } ? "Dr. " : "") + $"{p.FirstName} {p.LastName}";

        public static string FullName(FacilityResident r) => r == null ? "" : $"{r.FirstName} {r.LastName}";

        // Who did it, as the pages show it.
        public string UserName(int userId)
        {
            var account = Account(userId);
            var person = PersonOfUser(userId);
            return person != null ? FullName(person) : account?.Username ?? "";
        }

        public bool IsActive(FacilityResident r) =>
            string.IsNullOrEmpty(r.DateOfDeath) && (r.LeftDate == null || r.LeftDate > DateTime.Now);

        public static bool IsScheduled(ActivityLog a, DayOfWeek day) => day switch
        {
            DayOfWeek.Monday => a.IsMonday,
            DayOfWeek.Tuesday => a.IsTuesday,
            DayOfWeek.Wednesday => a.IsWednesday,
            DayOfWeek.Thursday => a.IsThursday,
            DayOfWeek.Friday => a.IsFriday,
            DayOfWeek.Saturday => a.IsSaturday,
            _ => a.IsSunday
        };

        public IEnumerable<AdlDone> DoneToday(int residentId) =>
            AdlDone.Where(d => d.Date == DateTime.Today && Adls.Any(a => a.ActivityLogId == d.ActivityLogId && a.FacilityResidentId == residentId));

        public IEnumerable<ActivityLog> TodoToday(int residentId) =>
            Adls.Where(a => a.FacilityResidentId == residentId && IsScheduled(a, DateTime.Today.DayOfWeek) &&
                            !AdlDone.Any(d => d.ActivityLogId == a.ActivityLogId && d.Date == DateTime.Today));
    }
}
