using System;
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
        private readonly FacilityResidentDataService _residents = new FacilityResidentDataService();
        private readonly HolidayDataService _holidays = new HolidayDataService();

        [Fact]
        public async Task AnErrorBodyGivesNullOrError()
        {
            await using var api = await TestApi.StartAsync();
            Assert.Null(await _residents.GetResidentByResidentId(404));

            api.Store.Fault = true;
            Assert.Null(await _residents.GetAllActiveFacilityResidentByFacilityId(1, 1));
            Assert.Null(await _residents.GetResidentByResidentId(1));
            Assert.Null(await _residents.GetDownloadFacesheet(1));
            Assert.Equal("error", await new FacilityEventDataService().Delete(951, 3));
            Assert.Contains("error", await _holidays.Save(new Holiday { FacilityId = 1, Description = "Founders' Day" }));
            Assert.NotEmpty(await _residents.PostRequiredDoc(1, 3, 3, "list.pdf", new MemoryStream(new byte[] { 1 })));
        }

        [Fact]
        public async Task PagingEndsOnAnEmptyPage()
        {
            await using var api = await TestApi.StartAsync();

            Assert.Equal(2, (await _holidays.GetAllHoliday(0, 2, 1)).Count);
            Assert.Single(await _holidays.GetAllHoliday(1, 2, 1));
            Assert.Empty(await _holidays.GetAllHoliday(2, 2, 1));

            var appointments = new FacilityResidentAppointment(1);
            Assert.Equal(3, (await appointments.GetRefreshedData()).Count);
            Assert.Null(await appointments.GetData());
        }

        [Fact]
        public async Task AnUploadDownloadsBackTheSameBytesUntilItIsRemoved()
        {
            await using var api = await TestApi.StartAsync();
            var bytes = new byte[] { 37, 80, 68, 70, 0, 255, 10 };
            var row = (await _residents.GetAllRequiredDocByResidentId(1)).Single(d => d.DocumentName == "Medication List");

            Assert.Equal("", await _residents.PostRequiredDoc(1, row.FacilityResidentDocumentNameId.Value, 3, "list.pdf", new MemoryStream(bytes)));
            row = (await _residents.GetAllRequiredDocByResidentId(1)).Single(d => d.DocumentName == "Medication List");
            Assert.True(row.HasFileUploaded);
            var url = await _residents.GetDownloadUploadedRequiredDoc(row.FacilityResidentDocumentId.Value);
            using var http = new HttpClient();
            Assert.Equal(bytes, await http.GetByteArrayAsync(url));

            Assert.Equal("", await _residents.PostRemoveUploadedFile(row.FacilityResidentDocumentId.Value, 3));
            Assert.Null(await _residents.GetDownloadUploadedRequiredDoc(row.FacilityResidentDocumentId.Value));
        }

        [Fact]
        public async Task ASaveThenAGetRoundTripsAndADeleteRemovesIt()
        {
            await using var api = await TestApi.StartAsync();
            var day = new DateTime(2030, 12, 26);

            Assert.Equal("", await _holidays.Save(new Holiday { FacilityId = 1, HolidayDate = day, Description = "Boxing Day", UpdatedById = 3 }));
            var id = (await _holidays.GetAllHoliday(0, 20, 1)).Single(h => h.Description == "Boxing Day").HolidayId;
            var saved = await _holidays.GetById(id);
            Assert.Equal((1, day, "Boxing Day"), (saved.FacilityId, saved.HolidayDate, saved.Description));

            Assert.Equal("", await _holidays.Delete(id, 3));
            Assert.Null(await _holidays.GetById(id));
            Assert.DoesNotContain(api.Store.Holidays, h => h.HolidayId == id);
        }

        [Fact]
        public async Task ASectionUpdateLeavesTheOtherSectionsAsTheyWere()
        {
            await using var api = await TestApi.StartAsync();
            var before = await _residents.GetResidentByResidentId(1);

            Assert.Equal("", await _residents.PostUpdateResidentMedical(new FacilityResident { FacilityResidentId = 1, BloodPressure = "118/76", UpdatedById = 3 }));
            Assert.Equal("", await _residents.PostUpdateResidentProfile(new FacilityResident { FacilityResidentId = 1, FirstName = "Johnny", LastName = "Carter", MaritalStatus = "widowed", UpdatedById = 3 }));

            var after = await _residents.GetResidentByResidentId(1);
            Assert.Equal(("118/76", "Johnny"), (after.BloodPressure, after.FirstName));
            Assert.Equal((before.Address, before.FacilityRoomId, before.MonthlyRate, before.Contact1Name, before.Insurance1No),
                (after.Address, after.FacilityRoomId, after.MonthlyRate, after.Contact1Name, after.Insurance1No));
        }
    }
}
