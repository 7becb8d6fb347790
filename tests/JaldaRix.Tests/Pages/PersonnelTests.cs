using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Portable;
using JaldaRix.Portable.Franchisee;
using JaldaRix.Portable.Franchisee.PersonnelDocuments;
using JaldaRix.Portable.Franchisee.PersonnelProfile;
using JaldaRix.Portable.PersonnelCriminalRecord;
using JaldaRix.Portable.PersonnelHealthScreening;
using JaldaRix.Tests.Support;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.PdfViewer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace JaldaRix.Tests.Pages
{
    // A licensee's personnel: the list, the profile hub and its sections. Seed: Carla Reyes (FacilityPersonnelId 503,
    // GenericPersonnelId 104, caregiver at Sunrise) has one health screening; Diane Foster (504) one criminal-record statement.
    public class PersonnelTests
    {
        [Fact]
        public async Task TheListShowsTheStaffAndCallsAndViewsOne()
        {
            await using var api = await TestApi.StartAsync();
            var list = await OpenList();

            var carla = Row<FacilityPersonnel>(list, p => p.FullName == "Carla Reyes");
            Assert.Contains("Caregiver", carla.Texts());
            LabelIn(carla, "Call").Tap();
            await Phone.Until(() => Launcher.OpenedUris.Count == 1, "the call");
            Assert.Equal("tel:559-555-0104", Launcher.OpenedUris[0].OriginalString);

            LabelIn(carla, "View").Tap();
            var hub = await Phone.ShownAs<PageFranPersonnelView>();
            Assert.Equal("Carla Reyes", hub.Named<Label>("lblName").Text);
            Assert.Equal("Caregiver", hub.Named<Label>("lblPosition").Text);
        }

        [Fact]
        public async Task EachTileOfTheHubOpensItsPageForThatPerson()
        {
            await using var api = await TestApi.StartAsync();
            var hub = await OpenHub("Carla Reyes");
            var tiles = new (string Tile, Type Page)[]
            {
                ("General Info", typeof(PageFranPersonnelPersonalInfo)), ("Facility Related Info", typeof(PageFranPersonnelFacilityInfo)),
                ("Other Info", typeof(PageFranPersonnelOtherInfo)), ("Criminal Record Statements", typeof(PageCriminalList)),
                ("Required Documents", typeof(PersonnelDoc)), ("Health Screening", typeof(HealthScreeningList))
            };

            foreach (var (tile, type) in tiles)
            {
                var page = await OpenTile(hub, tile);
                Assert.IsType(type, page);
                Assert.Equal("CARLA REYES", page.Named<Label>("lblName").Text);
                Assert.Equal("06/11/1990", page.Named<Label>("lblBirthDate").Text);
                if (page is HealthScreeningList)
                    await Phone.Until(() => page.Named<RadListView>("listView").LogicalChildren.Count == 1, "the screenings");
                await hub.Navigation.PopAsync();
            }
        }

        [Fact]
        public async Task GeneralInfoSavesTheEditsAndTheNewPhoto()
        {
            await using var api = await TestApi.StartAsync();
            var hub = await OpenHub("Carla Reyes");
            var page = await OpenTile(hub, "General Info");
            Assert.Equal("Carla", page.Named<RadEntry>("TxtFirstName").Text);
            Assert.Equal("Caregiver", ((GenericPersonnelPosition)page.Named<RadListPicker>("DdlPosition").SelectedItem).PositionName);
            Assert.Equal("California", ((State)page.Named<RadListPicker>("DdlState").SelectedItem).LongName);

            var photo = Path.GetTempFileName();
            var bytes = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 4 };
            File.WriteAllBytes(photo, bytes);
            CrossMedia.PhotosToPick.Enqueue(new MediaFile(photo));
            page.Named<Button>("btnUpdatePic").SendClicked();
            page.Named<RadEntry>("TxtCity").Text = "Madera";
            var positions = page.Named<RadListPicker>("DdlPosition");
            positions.SelectedItem = positions.ItemsSource.Cast<GenericPersonnelPosition>().Single(p => p.PositionName == "Habilitation Worker");
            page.Named<RadButton>("BtnUpdate").SendClicked();

            Assert.Equal("General information updated", (await Phone.AlertAfter(0)).Message);
            await Phone.ShownAs<PageFranPersonnelView>();
            Assert.Equal(("Madera", 4), (api.Store.Person(104).City, api.Store.Person(104).GenericPersonnelPositionId));
            page = await OpenTile(hub, "General Info");
            Assert.Equal("Madera", page.Named<RadEntry>("TxtCity").Text);
            Assert.Equal(bytes, await Fetch(((UriImageSource)page.Named<Image>("ImgAttached").Source).Uri));
        }

        [Fact]
        public async Task FacilityInfoShowsTheEmploymentFromTheServer()
        {
            await using var api = await TestApi.StartAsync();
            var page = await OpenTile(await OpenHub("Carla Reyes"), "Facility Related Info");

            Assert.Equal(new double?[] { 3400, 160, 5, 8 },
                new[] { "TxtSalary", "TxtHours", "TxtWorkDaysPerWeek", "TxtWorkHoursPerDay" }.Select(n => page.Named<RadNumericInput>(n).Value));
            Assert.Equal("Alice Kim", page.Named<RadEntry>("TxtSupervisor").Text);
            Assert.Equal("Daily care of residents, ADL and progress notes", page.Named<RadEntry>("TxtDutyStatement").Text);
            Assert.Equal(new DateTime(2021, 2, 1), page.Named<RadDateTimePicker>("lblDateOfEmployment").Date);
        }

        [Fact]
        public async Task OtherInfoSavesAndShowsTheChangeWhenOpenedAgain()
        {
            await using var api = await TestApi.StartAsync();
            var hub = await OpenHub("Carla Reyes");
            var page = await OpenTile(hub, "Other Info");
            Assert.False(page.Named<Switch>("SwitchLicense").IsToggled);

            page.Named<Switch>("SwitchLicense").IsToggled = true;
            page.Named<RadEntry>("TxtLicense").Text = "CDL-0104";
            page.Named<RadButton>("BtnUpdate").SendClicked();

            Assert.Equal("Other information updated", (await Phone.AlertAfter(0)).Message);
            await Phone.ShownAs<PageFranPersonnelView>();
            Assert.Equal((true, "CDL-0104"), (api.Store.Person(104).HasValidCaliforniaDriverLicense, api.Store.Person(104).CDLNo));
            page = await OpenTile(hub, "Other Info");
            Assert.True(page.Named<Switch>("SwitchLicense").IsToggled);
            Assert.Equal("CDL-0104", page.Named<RadEntry>("TxtLicense").Text);
        }

        [Fact]
        public async Task CriminalRecordStatementsAreAddedEditedPrintedAndDeleted()
        {
            await using var api = await TestApi.StartAsync();
            var list = await OpenTile(await OpenHub("Diane Foster"), "Criminal Record Statements");
            Assert.Contains("None declared", list.Texts());

            list.Named<RadButton>("BtnAdd").SendClicked();
            var add = await Phone.ShownAs<PageCriminalAddEdit>();
            After<CheckBox>(add, "Have you ever been convicted of a crime in California?").IsChecked = true;
            After<Editor>(add, "What was the offense?").Text = "Shoplifting";
            add.Named<RadButton>("BtnUpdate").SendClicked();
            Assert.Equal("criminal record statement updated", (await Phone.AlertAfter(0)).Message);
            await Phone.Until(() => Phone.Shown == list && list.Texts().Contains("Shoplifting"), "the new statement in the list");
            var added = api.Store.CriminalRecords.Single(c => c.TheOffense == "Shoplifting");
            Assert.Equal((504, true), (added.FacilityPersonnelId, added.IsConvictedInCalifornia));

            LabelIn(Statement(list, added.FacilityPersonnelCriminalRecordStatementId), "View").Tap();
            var edit = await Phone.ShownAs<PageCriminalAddEdit>();
            Assert.True(After<CheckBox>(edit, "Have you ever been convicted of a crime in California?").IsChecked);
            After<Editor>(edit, "Tell us what happened").Text = "Took a scarf, 2010";
            edit.Named<RadButton>("BtnUpdate").SendClicked();
            await Phone.AlertAfter(1);
            await Phone.Until(() => Phone.Shown == list, "the list again");
            Assert.Equal("Took a scarf, 2010", api.Store.CriminalRecords.Single(c => c.TheOffense == "Shoplifting").WhatHappened);

            LabelIn(Statement(list, added.FacilityPersonnelCriminalRecordStatementId), "PDF").Tap();
            var pdf = await Phone.ShownAs<PDFViewer>();
            Assert.Contains("Shoplifting", await FetchText(((UriDocumentSource)pdf.Named<RadPdfViewer>("pdfViewer").Source).Uri));
            await list.Navigation.PopAsync();

            LabelIn(Statement(list, added.FacilityPersonnelCriminalRecordStatementId), "View").Tap();
            (await Phone.ShownAs<PageCriminalAddEdit>()).Named<RadButton>("BtnDelete").SendClicked();
            Assert.Equal("Do you want to delete this record?", (await Phone.AlertAfter(2)).Message);
            await Phone.Until(() => Phone.Shown == list && !list.Texts().Contains("Shoplifting"), "the list without the statement");
            Assert.Equal(new[] { "None declared" }, api.Store.CriminalRecords.Select(c => c.TheOffense));
        }

        private static async Task<byte[]> Fetch(Uri uri)
        {
            using var http = new HttpClient();
            return await http.GetByteArrayAsync(uri);
        }

        private static async Task<string> FetchText(Uri uri) => System.Text.Encoding.ASCII.GetString(await Fetch(uri));

        private static async Task<PageFranPersonnels> OpenList()
        {
            var home = await Phone.SignIn("licensee", "licensee123");
            home.Named<Image>("imgPersonnels").Tap();
            return await Phone.ShownAs<PageFranPersonnels>();
        }

        private static async Task<PageFranPersonnelView> OpenHub(string fullName)
        {
            var list = await OpenList();
            LabelIn(Row<FacilityPersonnel>(list, p => p.FullName == fullName), "View").Tap();
            return await Phone.ShownAs<PageFranPersonnelView>();
        }

        // Taps the tile of the hub captioned so and returns the page it opened, once loaded.
        private static async Task<Page> OpenTile(PageFranPersonnelView hub, string caption)
        {
            hub.Descendants().OfType<Frame>().Single(f => f.Texts().Contains(caption)).Tap();
            await Phone.Until(() => Phone.Shown != hub, "the page of " + caption);
            return await Phone.Settled();
        }

        // The realized row of the page's list whose item matches.
        private static Element Row<T>(Page page, Func<T, bool> match) =>
            page.Named<RadListView>("listView").LogicalChildren.Single(r => r.BindingContext is T item && match(item));

        private static Element Statement(Page list, int id) =>
            Row<FacilityPersonnelCriminalRecordStatement>(list, c => c.FacilityPersonnelCriminalRecordStatementId == id);

        // The control that follows the label captioned so, as the user finds it on the screen.
        private static T After<T>(Element page, string caption)
        {
            var label = page.Descendants().OfType<Label>().First(l => l.Text == caption);
            return label.Parent.LogicalChildren.SkipWhile(c => c != label).OfType<T>().First();
        }

        private static View LabelIn(Element root, string text) => root.Descendants().OfType<Label>().Single(l => l.Text == text);
    }
}
