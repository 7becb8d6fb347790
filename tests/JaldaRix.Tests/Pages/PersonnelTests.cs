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
using Telerik.XamarinForms.Primitives;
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

            var carla = await Row<FacilityPersonnel>(list, p => p.FullName == "Carla Reyes");
            Assert.Contains("Caregiver", carla.Texts());
            Assert.Contains("John Carter", carla.Texts());
            LabelIn(carla, "Call").Tap();
            await Phone.Until(() => Launcher.OpenedUris.Count == 1, "the call");
            // Call opens a tel: URI with the person's number as stored.
            Assert.Equal("tel:559-555-0104", Launcher.OpenedUris[0].OriginalString);

            LabelIn(carla, "View").Tap();
            var hub = await Phone.ShownAs<PageFranPersonnelView>();
            // The hub shows the name as stored. The section pages show it upper-cased.
            Assert.Equal("Carla Reyes", hub.Named<Label>("lblName").Text);
            Assert.Equal("Caregiver", hub.Named<Label>("lblPosition").Text);
        }

        [Fact]
        public async Task EachTileOfTheHubOpensItsPageForThatPerson()
        {
            await using var api = await TestApi.StartAsync();
            var hub = await OpenHub("Carla Reyes");
            // Each tile is paired with the page type it must open.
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
                // Section pages show the name upper-cased and the birth date as MM/dd/yyyy.
                Assert.Equal("CARLA REYES", page.Named<Label>("lblName").Text);
                Assert.Equal("06/11/1990", page.Named<Label>("lblBirthDate").Text);
                // The screenings load as the page appears, past its busy indicator: they are let finish before the page goes.
                if (page is HealthScreeningList)
                    await Phone.Until(() => page.Named<RadListView>("listView").LogicalChildren.Count == 1, "the screenings");
                // Back to the hub before the next tile. OpenTile waits until something other than
                // the hub is shown, so the hub must be shown first.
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

            // GetTempFileName creates an empty file, which is then filled with the photo bytes.
            var photo = Path.GetTempFileName();
            var bytes = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 4 };
            File.WriteAllBytes(photo, bytes);
            // The queued file is what the picker returns when btnUpdatePic asks for a photo.
            CrossMedia.PhotosToPick.Enqueue(new MediaFile(photo));
            page.Named<Button>("btnUpdatePic").SendClicked();
            page.Named<RadEntry>("TxtCity").Text = "Madera";
            var positions = page.Named<RadListPicker>("DdlPosition");
            positions.SelectedItem = positions.ItemsSource.Cast<GenericPersonnelPosition>().Single(p => p.PositionName == "Habilitation Worker");
            page.Named<RadButton>("BtnUpdate").SendClicked();

            Assert.Equal("General information updated", (await Phone.AlertAfter(0)).Message);
            await Phone.ShownAs<PageFranPersonnelView>();
            // The position must be stored as the picked one's id, replacing the earlier one.
            Assert.Equal(("Madera", 4), (api.Store.Person(104).City, api.Store.Person(104).GenericPersonnelPositionId));
            // Reopening loads from the server, so city and photo must have been saved.
            page = await OpenTile(hub, "General Info");
            Assert.Equal("Madera", page.Named<RadEntry>("TxtCity").Text);
            // The stored photo must be served back byte for byte.
            Assert.Equal(bytes, await Fetch(((UriImageSource)page.Named<Image>("ImgAttached").Source).Uri));
        }

        [Fact]
        public async Task FacilityInfoShowsTheEmploymentFromTheServer()
        {
            await using var api = await TestApi.StartAsync();
            var page = await OpenTile(await OpenHub("Carla Reyes"), "Facility Related Info");

            // Numeric inputs hold double?, so the expected values are typed likewise.
            Assert.Equal(new double?[] { 3400, 160, 5, 8 },
                new[] { "TxtSalary", "TxtHours", "TxtWorkDaysPerWeek", "TxtWorkHoursPerDay" }.Select(n => page.Named<RadNumericInput>(n).Value));
            Assert.Equal("Alice Kim", page.Named<RadEntry>("TxtSupervisor").Text);
            Assert.Equal("Daily care of residents, ADL and progress notes", page.Named<RadEntry>("TxtDutyStatement").Text);
            Assert.Equal(new DateTime(2021, 2, 1), page.Named<RadDateTimePicker>("dtpDateOfEmployment").Date);
        }

        [Fact]
        public async Task OtherInfoSavesAndShowsTheChangeWhenOpenedAgain()
        {
            await using var api = await TestApi.StartAsync();
            var hub = await OpenHub("Carla Reyes");
            var page = await OpenTile(hub, "Other Info");
            // Off at first, so turning it on is a change to save.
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
            // Statement 998 is the seeded one.
            Assert.Contains("None declared", (await Statement(list, 998)).Texts());

            list.Named<RadButton>("BtnAdd").SendClicked();
            var add = await Phone.ShownAs<PageCriminalAddEdit>();
            // After takes the first control of that type after the label, within the label's own
            // parent.
            After<CheckBox>(add, "Have you ever been convicted of a crime in California?").IsChecked = true;
            After<Editor>(add, "What was the offense?").Text = "Shoplifting";
            add.Named<RadButton>("BtnUpdate").SendClicked();
            // The message text is checked exactly as the app shows it.
            Assert.Equal("criminal record statement updated", (await Phone.AlertAfter(0)).Message);
            // The list reloads as it reappears, so both the page and the new row are waited for.
            await Phone.Until(() => Phone.Shown == list && list.Texts().Contains("Shoplifting"), "the new statement in the list");
            // Single also checks that only one statement was added.
            var added = api.Store.CriminalRecords.Single(c => c.TheOffense == "Shoplifting");
            // The statement belongs to the person opened from the hub, and the ticked box is
            // stored.
            Assert.Equal((504, true), (added.FacilityPersonnelId, added.IsConvictedInCalifornia));

            LabelIn(await Statement(list, added.FacilityPersonnelCriminalRecordStatementId), "View").Tap();
            var edit = await Phone.ShownAs<PageCriminalAddEdit>();
            Assert.True(After<CheckBox>(edit, "Have you ever been convicted of a crime in California?").IsChecked);
            After<Editor>(edit, "Tell us what happened").Text = "Took a scarf, 2010";
            edit.Named<RadButton>("BtnUpdate").SendClicked();
            // The second alert of the test, the save result after the add's.
            await Phone.AlertAfter(1);
            await Phone.Until(() => Phone.Shown == list, "the list again");
            // Single shows the edit changed the same statement instead of adding one.
            Assert.Equal("Took a scarf, 2010", api.Store.CriminalRecords.Single(c => c.TheOffense == "Shoplifting").WhatHappened);

            LabelIn(await Statement(list, added.FacilityPersonnelCriminalRecordStatementId), "PDF").Tap();
            var pdf = await Phone.ShownAs<PDFViewer>();
            Assert.Contains("Shoplifting", await FetchText(((UriDocumentSource)pdf.Named<RadPdfViewer>("pdfViewer").Source).Uri));
            // Pops the viewer. Settled lets the list finish loading before its rows are read.
            await list.Navigation.PopAsync();
            await Phone.Settled();

            LabelIn(await Statement(list, added.FacilityPersonnelCriminalRecordStatementId), "View").Tap();
            (await Phone.ShownAs<PageCriminalAddEdit>()).Named<RadButton>("BtnDelete").SendClicked();
            // The third alert is the delete confirmation. With no queued answer, the delete goes
            // ahead.
            Assert.Equal("Do you want to delete this record?", (await Phone.AlertAfter(2)).Message);
            await Phone.Until(() => Phone.Shown == list && !list.Texts().Contains("Shoplifting"), "the list without the statement");
            // Only the seeded statement is left.
            Assert.Equal(new[] { "None declared" }, api.Store.CriminalRecords.Select(c => c.TheOffense));
        }

        [Fact]
        public async Task ARequiredDocumentIsUploadedDownloadedAndRemoved()
        {
            await using var api = await TestApi.StartAsync();
            var list = await OpenTile(await OpenHub("Carla Reyes"), "Required Documents");
            // The required documents come in this order.
            Assert.Equal(new[] { "Employment Application", "Health Screening Report", "Criminal Record Clearance", "First Aid Certificate" },
                list.Named<RadListView>("listView").ItemsSource.Cast<GenericPersonnelDocument>().Select(d => d.DocumentName));

            var view = await OpenDocument(list, "First Aid Certificate");
            Assert.Equal("06/11/1990", view.Named<Label>("lblBirthDate").Text);
            // With no file yet, neither download nor sending for signature is offered.
            Assert.False(view.Named<RadButton>("BtnDownload").IsVisible || view.Named<RadButton>("BtnDocuSign").IsVisible);
            // A new name per run keeps files of other runs apart. The .pdf ending is kept for the
            // upload.
            var file = Path.Combine(Path.GetTempPath(), "firstaid-" + Guid.NewGuid() + ".pdf");
            var bytes = System.Text.Encoding.ASCII.GetBytes("%PDF-1.4 first aid");
            File.WriteAllBytes(file, bytes);
            // The queued file is what the picker returns on upload.
            FilePicker.FilesToPick.Enqueue(new FileResult(file));
            view.Named<RadButton>("BtnUpload").SendClicked();
            Assert.Equal("File uploaded", (await Phone.AlertAfter(0)).Message);
            await Phone.Until(() => Phone.Shown == list && list.Texts().Contains("File Uploaded"), "the document marked uploaded");
            // The document record for this person's GenericPersonnelId now points to a file.
            Assert.NotNull(api.Store.Docs.Single(d => d.ForPersonnel && d.OwnerId == 104 && d.DocNameId == 14).FileId);

            view = await OpenDocument(list, "First Aid Certificate");
            view.Named<RadButton>("BtnDownload").SendClicked();
            await Phone.Until(() => Launcher.OpenedUris.Count == 1, "the download");
            // The download must give back the uploaded bytes.
            Assert.Equal(bytes, await Fetch(Launcher.OpenedUris[0]));

            api.Store.Fault = true;
            view.Named<RadButton>("BtnRemove").SendClicked();
            // Alert 1 is this tap's confirmation and alert 2 the server's error. The view stays
            // shown.
            Assert.Contains("error", (await Phone.AlertAfter(2)).Message);
            Assert.Same(view, Phone.Shown);
            api.Store.Fault = false;

            view.Named<RadButton>("BtnRemove").SendClicked();
            // The fourth alert: the confirmation of the remove that goes through.
            Assert.Equal("Do you want to remove uploaded file?", (await Phone.AlertAfter(3)).Message);
            await Phone.Until(() => Phone.Shown == list && !list.Texts().Contains("File Uploaded"), "the document without its file");
            // The record stays, with its file reference cleared.
            Assert.Null(api.Store.Docs.Single(d => d.ForPersonnel && d.OwnerId == 104 && d.DocNameId == 14).FileId);
        }

        [Fact]
        public async Task ADocumentIsSentThroughDocuSignAndTheSignedOneDownloaded()
        {
            await using var api = await TestApi.StartAsync();
            var list = await OpenTile(await OpenHub("Carla Reyes"), "Required Documents");

            (await OpenDocument(list, "Employment Application")).Named<RadButton>("BtnDocuSign").SendClicked();
            // The document is sent first. The list then marks it as sent.
            Assert.Equal("DocuSign Sent", (await Phone.AlertAfter(0)).Message);
            await Phone.Until(() => Phone.Shown == list && list.Texts().Contains("DocuSign Sent"), "the document marked sent");

            (await OpenDocument(list, "Employment Application")).Named<RadButton>("BtnDownloadDocuSign").SendClicked();
            // The signed copy opens through the launcher, as the test's first URI.
            await Phone.Until(() => Launcher.OpenedUris.Count == 1, "the signed document");
            Assert.Contains("Signed by: Carla Reyes", await FetchText(Launcher.OpenedUris[0]));
        }

        [Fact]
        public async Task AHealthScreeningIsAddedWithItsTestPhysicianEvaluationsAndPersonsServed()
        {
            await using var api = await TestApi.StartAsync();
            var list = await OpenScreenings();
            // The seeded screening lists its persons served joined by ", ".
            Assert.Contains("Adults, Elderly", list.Texts());

            // Add New is an unnamed Button, found by its text.
            list.Descendants().OfType<Button>().Single(b => b.Text == "Add New").SendClicked();
            var add = await Phone.ShownAs<HealthScreeningAddEdit>();
            add.Named<RadDateTimePicker>("dtpDate").Date = new DateTime(2025, 3, 4);
            After<CheckBox>(add, "TB Test Positive?").IsChecked = true;
            var physicians = add.Named<Picker>("DdlPhysician");
            physicians.SelectedItem = physicians.ItemsSource.Cast<GenericPersonnel>().Single(p => p.FullName == "Dr. Meera Shah");
            After<Editor>(add, "Action Taken TB Test:").Text = "Chest X-ray";
            After<Editor>(add, "Evaluation of General Health:").Text = "Good";
            // Once saved, the ticked groups show in the list as "Infants, Others".
            After<CheckBox>(add, "Infants").IsChecked = true;
            After<CheckBox>(add, "Others").IsChecked = true;
            After<Editor>(add, "Others (Specify):").Text = "Day guests";
            add.Named<RadButton>("BtnUpdate").SendClicked();

            Assert.Equal("Health Screening Added", (await Phone.AlertAfter(0)).Message);
            await Phone.Until(() => Phone.Shown == list && list.Texts().Contains("Infants, Others"), "the new screening in the list");
            var added = api.Store.HealthScreenings.Single(h => h.ActionTakenTBTest == "Chest X-ray");
            // The screening belongs to the hub person, with the picked physician and the signed-in
            // user as updater.
            Assert.Equal((503, new DateTime(2025, 3, 4), true, 202, "Good", "Day guests", 1),
                (added.FacilityPersonnelId, added.DateOfTBTest, added.IsTBPositive, added.GenericPersonnelPhysicianId,
                    added.EvaluationOfGeneralHealth, added.OthersRemarks, added.UpdatedById));
        }

        [Fact]
        public async Task AHealthScreeningIsEditedPrintedAndDeleted()
        {
            await using var api = await TestApi.StartAsync();
            var list = await OpenScreenings();
            var rows = list.Named<RadListView>("listView");

            // The tapped item comes from the list's ItemsSource. The seed gives exactly one
            // screening.
            rows.SendItemTapped(rows.ItemsSource.Cast<FacilityPersonnelHealthScreening>().Single());
            var edit = await Phone.ShownAs<HealthScreeningAddEdit>();
            Assert.Equal("Dr. Alan Grant", ((GenericPersonnel)edit.Named<Picker>("DdlPhysician").SelectedItem).FullName);
            Assert.Equal("No limits", After<Editor>(edit, "Health Condition:").Text);
            After<Editor>(edit, "Health Condition:").Text = "Mild asthma";
            edit.Named<RadButton>("BtnUpdate").SendClicked();
            Assert.Equal("Health Screening Updated", (await Phone.AlertAfter(0)).Message);
            await Phone.Until(() => Phone.Shown == list, "the list again");
            // Index 0 is the only screening.
            var saved = api.Store.HealthScreenings[0];
            // The physician keeps its loaded value, since only the health condition changed.
            Assert.Equal(("Mild asthma", 201, 1), (saved.HealthCondition, saved.GenericPersonnelPhysicianId, saved.UpdatedById));

            // After the return, the list holds one realized row.
            LabelIn(rows.LogicalChildren.Single(), "Print").Tap();
            var pdf = await Phone.ShownAs<PDFViewer>();
            Assert.Contains("Health condition: Mild asthma", await FetchText(((UriDocumentSource)pdf.Named<RadPdfViewer>("pdfViewer").Source).Uri));
            await list.Navigation.PopAsync();

            rows.SendItemTapped(rows.ItemsSource.Cast<FacilityPersonnelHealthScreening>().Single());
            (await Phone.ShownAs<HealthScreeningAddEdit>()).Named<RadButton>("BtnDelete").SendClicked();
            // No confirmation is asked here: the second alert is the delete's result.
            Assert.Equal("Health Screening Deleted", (await Phone.AlertAfter(1)).Message);
            // The list's no-record label shows once none are left.
            await Phone.Until(() => Phone.Shown == list && list.Named<Label>("lblNoRecord").IsVisible, "the list without screenings");
            Assert.Empty(api.Store.HealthScreenings);
        }

        [Fact]
        public async Task AHealthScreeningWithoutATbTestDateIsRefused()
        {
            await using var api = await TestApi.StartAsync();
            var list = await OpenScreenings();

            list.Descendants().OfType<Button>().Single(b => b.Text == "Add New").SendClicked();
            var add = await Phone.ShownAs<HealthScreeningAddEdit>();
            // Saved with the TB test date never set.
            add.Named<RadButton>("BtnUpdate").SendClicked();

            Assert.Equal("Please select TB test date", (await Phone.AlertAfter(0)).Message);
            Assert.Same(add, Phone.Shown);
            // Only the seeded screening remains.
            Assert.Single(api.Store.HealthScreenings);
        }

        [Theory]
        [InlineData("General Info", "Error updating general information")]
        [InlineData("Other Info", "Error updating other information")]
        public async Task AnUpdateTheServerRefusesIsReportedAndThePageStaysUsable(string tile, string message)
        {
            await using var api = await TestApi.StartAsync();
            var page = await OpenTile(await OpenHub("Carla Reyes"), tile);

            api.Store.Fault = true;
            page.Named<RadButton>("BtnUpdate").SendClicked();

            Assert.Equal(message, (await Phone.AlertAfter(0)).Message);
            Assert.Same(page, Phone.Shown);
            // The busy indicator is turned off again after the failure, so the page stays usable.
            Assert.DoesNotContain(page.Descendants().OfType<RadBusyIndicator>(), b => b.IsBusy);
        }

        [Theory]
        [InlineData("Required Documents")]
        [InlineData("General Info")]
        [InlineData("Other Info")]
        public async Task APageWhoseServerFailsGoesBackToLogin(string tile)
        {
            await using var api = await TestApi.StartAsync();
            var hub = await OpenHub("Carla Reyes");

            // The fault is set before the tap, so the page's own load fails.
            api.Store.Fault = true;
            // Tapped directly rather than through OpenTile, since the page is expected to give way
            // to Login.
            hub.Descendants().OfType<Frame>().Single(f => f.Texts().Contains(tile)).Tap();

            await Phone.Until(() => Application.Current.MainPage is Login, "the Login page");
            // Nothing was logged as a crash on the way.
            Assert.Empty(Phone.Crashes);
        }

        [Fact]
        public async Task AStatementWithoutAnOffenseIsRefusedAndACancelledDeleteKeepsIt()
        {
            await using var api = await TestApi.StartAsync();
            var list = await OpenTile(await OpenHub("Diane Foster"), "Criminal Record Statements");
            LabelIn(await Statement(list, 998), "View").Tap();
            var edit = await Phone.ShownAs<PageCriminalAddEdit>();

            // An empty offense must be refused at save.
            After<Editor>(edit, "What was the offense?").Text = "";
            edit.Named<RadButton>("BtnUpdate").SendClicked();
            Assert.Equal("Please describe the offense committed", (await Phone.AlertAfter(0)).Message);

            // Declined: the statement and the page stay.
            Page.AlertAnswers.Enqueue(false);
            edit.Named<RadButton>("BtnDelete").SendClicked();
            Assert.Equal("Do you want to delete this record?", (await Phone.AlertAfter(1)).Message);
            // Settled lets any late navigation happen before the shown page is checked.
            await Phone.Settled();
            Assert.Same(edit, Phone.Shown);
            Assert.Equal("None declared", api.Store.CriminalRecords.Single().TheOffense);
        }

        private static async Task<byte[]> Fetch(Uri uri)
        {
            using var http = new HttpClient();
            return await http.GetByteArrayAsync(uri);
        }

        /// <summary>
        /// ASCII is enough here, since the PDFs are searched only for plain text.
        /// </summary>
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
            LabelIn(await Row<FacilityPersonnel>(list, p => p.FullName == fullName), "View").Tap();
            return await Phone.ShownAs<PageFranPersonnelView>();
        }

        // Taps the tile of the hub captioned so and returns the page it opened, once loaded.
        private static async Task<Page> OpenTile(PageFranPersonnelView hub, string caption)
        {
            hub.Descendants().OfType<Frame>().Single(f => f.Texts().Contains(caption)).Tap();
            // Waits until another page is shown, then returns it once Settled reports it loaded.
            await Phone.Until(() => Phone.Shown != hub, "the page of " + caption);
            return await Phone.Settled();
        }

        // Carla's health screenings, once the list has loaded.
        private static async Task<Page> OpenScreenings()
        {
            var list = await OpenTile(await OpenHub("Carla Reyes"), "Health Screening");
            // Waits for at least one row, which the person's seeded screening provides.
            await Phone.Until(() => list.Named<RadListView>("listView").LogicalChildren.Any(), "the screenings");
            return list;
        }

        private static async Task<PersonnelDocView> OpenDocument(Page list, string name)
        {
            var rows = list.Named<RadListView>("listView");
            // Single by name: a missing or repeated document name throws.
            rows.SendItemTapped(rows.ItemsSource.Cast<GenericPersonnelDocument>().Single(d => d.DocumentName == name));
            return await Phone.ShownAs<PersonnelDocView>();
        }

        // The realized row of the page's list whose item matches, once shown: a page may be loading its list again
        // (PageCriminalList loads as it is made and as it appears).
        private static async Task<Element> Row<T>(Page page, Func<T, bool> match)
        {
            Element row = null;
            // ToList takes a snapshot of the rows before searching them.
            await Phone.Until(() => (row = page.Named<RadListView>("listView").LogicalChildren.ToList()
                .SingleOrDefault(r => r.BindingContext is T item && match(item))) != null, "the row of a " + typeof(T).Name);
            return row;
        }

        private static Task<Element> Statement(Page list, int id) =>
            Row<FacilityPersonnelCriminalRecordStatement>(list, c => c.FacilityPersonnelCriminalRecordStatementId == id);

        // The control that follows the label captioned so, as the user finds it on the screen.
        private static T After<T>(Element page, string caption)
        {
            var label = page.Descendants().OfType<Label>().First(l => l.Text == caption);
            // SkipWhile keeps the label itself. Only siblings in the label's parent are searched,
            // and First throws InvalidOperationException if none of them is a T.
            return label.Parent.LogicalChildren.SkipWhile(c => c != label).OfType<T>().First();
        }

        /// <summary>
        /// Exactly one label under the root may carry the text.
        /// </summary>
        private static View LabelIn(Element root, string text) => root.Descendants().OfType<Label>().Single(l => l.Text == text);
    }
}
