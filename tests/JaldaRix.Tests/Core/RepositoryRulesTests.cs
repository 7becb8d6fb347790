/*
 * Runs Core's data services from end to end against a test API that each test starts with
 * TestApi.StartAsync, and checks the results the repositories return. Each test holds its server
 * with await using, so the server is disposed when the test ends. Several tests set
 * api.Store.Fault, and the assertions then pin the result each method gives under a fault: null
 * for reads, and "error" or a string containing an error for writes. Other tests seed or read
 * api.Store directly. This shows that what a service sends arrives unchanged, and that a save, a
 * get and a delete agree with one another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using JaldaRix.Tests.Support;
using Xunit;

namespace JaldaRix.Tests.Core
{
    // The rules the repositories rest on, through Core's data services against the API stand-in.
    public class RepositoryRulesTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so these service objects are
        /// fresh in every test.
        /// </summary>
        private readonly FacilityResidentDataService _residents = new FacilityResidentDataService();
        private readonly HolidayDataService _holidays = new HolidayDataService();

        /// <summary>
        /// A missing record (id 404, with no fault set) and a server fault both come back as null
        /// from reads. Writes report a failure through their returned string instead. For
        /// PostRequiredDoc the test only requires a non-empty result, not an exact text.
        /// </summary>
        [Fact]
        public async Task AnErrorBodyGivesNullOrError()
        {
            // Disposed at the end of the method by await using, which shuts down this test's
            // server.
            await using var api = await TestApi.StartAsync();
            Assert.Null(await _residents.GetResidentByResidentId(404));

            // From here on the store answers every request with a fault, until the server is
            // disposed.
            api.Store.Fault = true;
            Assert.Null(await _residents.GetAllActiveFacilityResidentByFacilityId(1, 1));
            Assert.Null(await _residents.GetResidentByResidentId(1));
            Assert.Null(await _residents.GetDownloadFacesheet(1));
            Assert.Equal("error", await new FacilityEventDataService().Delete(951, 3));
            Assert.Contains("error", await _holidays.Save(new Holiday { FacilityId = 1, Description = "Founders' Day" }));
            Assert.NotEmpty(await _residents.PostRequiredDoc(1, 3, 3, "list.pdf", new MemoryStream(new byte[] { 1 })));
        }

        /// <summary>
        /// Under a fault the server sends an error object where these methods expect a list. Each
        /// method must turn that into null, not a list and not an exception.
        /// </summary>
        [Fact]
        public async Task AnErrorObjectWhereAListIsAskedForGivesNull()
        {
            await using var api = await TestApi.StartAsync();
            api.Store.Fault = true;

            Assert.Null(await new FacilityDailyActivityDataService().GetAllByFacility(1, 2));
            var personnel = new GenericPersonnelDataService();
            Assert.Null(await personnel.GetAllCaregiverByFacility(1));
            Assert.Null(await personnel.GetAllSpecialistByFacility(1));
            Assert.Null(await personnel.GetCaregiverByUserId(4));
            Assert.Null(await new ProgressNoteDataService().GetAllProgressNoteByResidentId(1));
            Assert.Null(await new FacilityResidentIncidentDataService().GetAllByFacility(1));
            Assert.Null(await new FacilityEventDataService().GetAllEvents(3, 1));
            Assert.Null(await new FacilityEventDataService().GetAllEventsOnChange(3, 1, "06-01-2030", "06-30-2030"));
            Assert.Null(await new FacilityDataService().GetAllByUser(1));
            Assert.Null(await new FacilityPersonnelDataService().GetAllPositions());
            Assert.Null(await new FacilityPersonnelCriminalRecordStatementDataService().GetAllByPersonnel(1));
            Assert.Null(await new InvoiceDataService().GetAllInvoiceByFacilityIdAndResidentId(1, 1));
            Assert.Null(await _residents.GetAllPharma());
        }

        /// <summary>
        /// Success must not be judged by searching the response for the word "error". Records whose
        /// text contains it must still save with "" and read back intact.
        /// </summary>
        [Fact]
        public async Task TheWordErrorInARecordsTextIsNoFailure()
        {
            await using var api = await TestApi.StartAsync();
            var notes = new ProgressNoteDataService();
            var incidents = new FacilityResidentIncidentDataService();

            // An empty string is the success result of these writes.
            Assert.Equal("", await _residents.PostUpdateResidentMedical(new FacilityResident { FacilityResidentId = 1, HealthRemarks = "A dosage error was corrected", UpdatedById = 3 }));
            Assert.Equal("A dosage error was corrected", (await _residents.GetResidentByResidentId(1)).HealthRemarks);

            Assert.Equal("", await incidents.SaveIncident(new FacilityResidentIncident { FacilityId = 1, ShortDescription = "Medication error", FacilityResidentIds = new List<int> { 1 }, UpdatedById = 3 }));
            // Single fails if the save created no incident with this description, or more than
            // one.
            var incident = (await incidents.GetAllByFacility(1)).Single(i => i.ShortDescription == "Medication error");
            Assert.NotNull(await incidents.GetById(incident.FacilityResidentIncidentId));

            await notes.AddProgressNote(1, 4, 0, 104, "Told the nurse of an error", 0);
            // The services take dates as MM-dd-yyyy text. A range from today to today covers the
            // note just added.
            var today = DateTime.Today.ToString("MM-dd-yyyy");
            Assert.Contains(await notes.GetAllProgressNoteByDate(1, today, today, 0, 0), n => n.Description == "Told the nurse of an error");
            // Added straight to the store, not through a service. The expected count of 5 after
            // this one addition means four pretexts were already there, so the whole list is read
            // back, including this entry that contains the word.
            api.Store.PreTexts.Add(new ProgressNote { FacilityResidentProgressNotePretextId = 5, PreText = "No errors seen.", Description = "No errors seen." });
            Assert.Equal(5, (await notes.GetAllProgressNotePreText()).Count);
        }

        /// <summary>
        /// Text with a slash, a question mark and a hash must reach the server unchanged. The test
        /// would catch it if a service put these values into a URL without encoding them.
        /// </summary>
        [Fact]
        public async Task TypedCommentsAndNotesReachTheServerWhole()
        {
            await using var api = await TestApi.StartAsync();
            var activities = new ActivityLogDataService();

            await activities.GetAllActivityUpdateProgress(1, 601, "Yes/assisted", DateTime.Today.ToString("MM-dd-yyyy"), DateTime.Now.Ticks.ToString(), 4, "none");
            // Read from the store, not through a service, so this checks what the server recorded
            // for today's date.
            Assert.Equal("Yes/assisted", api.Store.AdlDone.Single(d => d.ActivityLogId == 601 && d.Date == DateTime.Today).Comments);
            await activities.GetAllInsertToActivityLogList(4, 602, "Refused? retry at 5");
            Assert.Equal("Refused? retry at 5", api.Store.AdlDone.Single(d => d.ActivityLogId == 602 && d.Date == DateTime.Today).Comments);

            var notes = await new ProgressNoteDataService().AddProgressNoteByResidentId(4, 1, DateTime.Today.ToString("MM-dd-yyyy"), 0, 104, "BP 130/85? #2 ok");
            Assert.Contains(notes, n => n.Description == "BP 130/85? #2 ok");
        }

        /// <summary>
        /// A failing done mark (activity 999) must surface as an exception that a caller can await
        /// and catch, carrying the message shown to the user.
        /// </summary>
        [Fact]
        public async Task AFailedDoneMarkCanBeAwaitedAndCaught()
        {
            await using var api = await TestApi.StartAsync();

            var failure = await Assert.ThrowsAsync<Exception>(() => new ActivityLogDataService().UpdateActivityIsDone(4, 999, true));
            Assert.Equal("Unable to save, please contact system administrator", failure.Message);
        }

        /// <summary>
        /// Constructing the model with an id is the only step taken, so the model starts its own
        /// load. The test then waits for the PropertyChanged notice for FacilityResidents.
        /// </summary>
        [Fact]
        public async Task AResidentListModelTellsItsViewWhenItsResidentsArrive()
        {
            await using var api = await TestApi.StartAsync();
            var changed = new List<string>();

            var model = new FacilityResident(1);
            // Subscribed right after construction. A notice raised before this line would not
            // reach the list, and the wait below would not see it.
            model.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            await Phone.Until(() => changed.Contains(nameof(FacilityResident.FacilityResidents)), "the residents to arrive");
            Assert.NotEmpty(model.FacilityResidents);
        }

        /// <summary>
        /// Three holidays for facility 1 with a page size of 2 give 2 rows on page 0, 1 row on page
        /// 1 and none on page 2. The empty page is where paging stops.
        /// </summary>
        [Fact]
        public async Task PagingEndsOnAnEmptyPage()
        {
            await using var api = await TestApi.StartAsync();

            Assert.Equal(2, (await _holidays.GetAllHoliday(0, 2, 1)).Count);
            Assert.Single(await _holidays.GetAllHoliday(1, 2, 1));
            Assert.Empty(await _holidays.GetAllHoliday(2, 2, 1));

            // GetRefreshedData reloads and gives three appointments. A GetData after it gives
            // null, the model's sign that there is nothing further to read.
            var appointments = new FacilityResidentAppointment(1);
            Assert.Equal(3, (await appointments.GetRefreshedData()).Count);
            Assert.Null(await appointments.GetData());
        }

        [Fact]
        public async Task AnUploadDownloadsBackTheSameBytesUntilItIsRemoved()
        {
            await using var api = await TestApi.StartAsync();
            // The bytes include 0 and 255, so any conversion of the upload to text would change
            // them, and the comparison below would fail.
            var bytes = new byte[] { 37, 80, 68, 70, 0, 255, 10 };
            var row = (await _residents.GetAllRequiredDocByResidentId(1)).Single(d => d.DocumentName == "Medication List");

            // The document-name id of the listed row ties the upload to that required document.
            Assert.Equal("", await _residents.PostRequiredDoc(1, row.FacilityResidentDocumentNameId.Value, 3, "list.pdf", new MemoryStream(bytes)));
            row = (await _residents.GetAllRequiredDocByResidentId(1)).Single(d => d.DocumentName == "Medication List");
            Assert.True(row.HasFileUploaded);
            // The service gives a URL, not the bytes. It is fetched with a plain HttpClient to
            // compare what is actually served.
            var url = await _residents.GetDownloadUploadedRequiredDoc(row.FacilityResidentDocumentId.Value);
            using var http = new HttpClient();
            Assert.Equal(bytes, await http.GetByteArrayAsync(url));

            Assert.Equal("", await _residents.PostRemoveUploadedFile(row.FacilityResidentDocumentId.Value, 3));
            // After the removal no download URL is given at all.
            Assert.Null(await _residents.GetDownloadUploadedRequiredDoc(row.FacilityResidentDocumentId.Value));
        }

        [Fact]
        public async Task ASaveThenAGetRoundTripsAndADeleteRemovesIt()
        {
            await using var api = await TestApi.StartAsync();
            // A fixed date keeps the round trip independent of today's date.
            var day = new DateTime(2030, 12, 26);

            Assert.Equal("", await _holidays.Save(new Holiday { FacilityId = 1, HolidayDate = day, Description = "Boxing Day", UpdatedById = 3 }));
            // A page size of 20 is large enough to include the new holiday together with the
            // seeded ones.
            var id = (await _holidays.GetAllHoliday(0, 20, 1)).Single(h => h.Description == "Boxing Day").HolidayId;
            var saved = await _holidays.GetById(id);
            Assert.Equal((1, day, "Boxing Day"), (saved.FacilityId, saved.HolidayDate, saved.Description));

            Assert.Equal("", await _holidays.Delete(id, 3));
            Assert.Null(await _holidays.GetById(id));
            // Also checked in the store, so a delete that only hid the row from GetById would fail
            // here.
            Assert.DoesNotContain(api.Store.Holidays, h => h.HolidayId == id);
        }

        /// <summary>
        /// The medical and profile updates each send a record with only some fields set. Fields
        /// that neither update sets must keep their stored values and not be overwritten with
        /// defaults.
        /// </summary>
        [Fact]
        public async Task ASectionUpdateLeavesTheOtherSectionsAsTheyWere()
        {
            await using var api = await TestApi.StartAsync();
            var before = await _residents.GetResidentByResidentId(1);

            Assert.Equal("", await _residents.PostUpdateResidentMedical(new FacilityResident { FacilityResidentId = 1, BloodPressure = "118/76", UpdatedById = 3 }));
            Assert.Equal("", await _residents.PostUpdateResidentProfile(new FacilityResident { FacilityResidentId = 1, FirstName = "Johnny", LastName = "Carter", MaritalStatus = "widowed", UpdatedById = 3 }));

            var after = await _residents.GetResidentByResidentId(1);
            Assert.Equal(("118/76", "Johnny"), (after.BloodPressure, after.FirstName));
            // The address, room, rate, contact and insurance fields are compared before and after
            // the two updates.
            Assert.Equal((before.Address, before.FacilityRoomId, before.MonthlyRate, before.Contact1Name, before.Insurance1No),
                (after.Address, after.FacilityRoomId, after.MonthlyRate, after.Contact1Name, after.Insurance1No));
        }
    }
}
