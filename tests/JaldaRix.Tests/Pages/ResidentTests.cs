/*
 * Drives the resident screens against a test API: the active and all-residents lists, adding a
 * resident, the hub's tiles, the editable profile sections and the required documents. Tests reach
 * each screen through small helpers that sign in, open a list, tap a row or tile and wait for the
 * expected page type. They then compare what the page shows with the API's in-memory store.
 * Failures come from the store's Fault and Blank flags, from pointing the REST client at an
 * unreachable address, and from answers, photos, files and refused permissions queued before a
 * button is pressed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;
using JaldaRix.Portable;
using JaldaRix.Portable.Franchisee;
using JaldaRix.Portable.Franchisee.ResidentProfile;
using JaldaRix.Portable.ViewModel;
using JaldaRix.Tests.Support;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace JaldaRix.Tests.Pages
{
    // Residents, signed in as a licensee of Sunrise Care Home: the lists, adding one, the hub,
    // the profile sections and the required documents.
    public class ResidentTests
    {
        /// <summary>
        /// The active list shows residents who have not left, and refreshing after one is given a
        /// leaving date drops that row.
        /// </summary>
        [Fact]
        public async Task TheActiveResidentsListShowsEachResidentRefreshesAndOpensTheHub()
        {
            await using var api = await TestApi.StartAsync();
            var page = await OpenList<PageFranResidents>("imgResidents");

            var list = page.Named<RadListView>("listView");
            // Names reads the first text of each row, so this checks both membership and order;
            // the expected order runs by last name.
            Assert.Equal(new[] { "John Carter", "Robert Hughes", "Mary Wilson" }, Names(list));
            // LogicalChildren are the rendered rows, the first one being the first resident.
            var carter = list.LogicalChildren[0];
            var born = api.Store.Resident(1).BirthDate;
            Assert.Contains(born.ToString("MM/dd/yyyy"), carter.Texts());
            // The shown age is recomputed with the Age helper from the stored birth date, so the
            // check does not depend on the day the test runs.
            Assert.Contains(Age(born).ToString(), carter.Texts());
            Assert.Contains("01/15/2023", carter.Texts());
            var photo = carter.Descendants().OfType<Image>().Single();
            // The row's image loads from the resident's PublicImagePath as a URI source.
            Assert.Equal(((FacilityResident)list.ItemsSource.Cast<object>().First()).PublicImagePath, ((UriImageSource)photo.Source).Uri.ToString());

            // Resident 2 is given a leaving date directly in the store. The refresh pulls the list
            // again, and it shrinks from three rows to two.
            api.Store.Resident(2).LeftDate = DateTime.Today.AddDays(-1);
            list.SendRefreshRequested();
            await Phone.Until(() => Names(list).Count == 2, "the refreshed list");

            var hub = await TapRow<PageFranResidentView>(list, "John Carter");
            Assert.Equal("JOHN CARTER", hub.Named<Label>("lblName").Text);
        }

        /// <summary>
        /// The all-residents list keeps those who left, opens their hub as well and offers the add
        /// button.
        /// </summary>
        [Fact]
        public async Task TheAllResidentsListHoldsThoseWhoLeftOpensTheHubAndAddsOne()
        {
            await using var api = await TestApi.StartAsync();
            var page = await OpenList<PageFranResidentsInactive>("imgResidentsInactive");

            var list = page.Named<RadListView>("listView");
            Assert.Equal(new[] { "John Carter", "Robert Hughes", "George Mills", "Helen Price", "Mary Wilson" }, Names(list));

            var hub = await TapRow<PageFranResidentView>(list, "Helen Price");
            Assert.Equal("HELEN PRICE", hub.Named<Label>("lblName").Text);

            // The hub is popped so that the add button is pressed on the list page.
            await hub.Navigation.PopAsync();
            page.Named<RadButton>("BtnAdd").SendClicked();
            await Phone.ShownAs<PageResidentProfileAdd>();
        }

        /// <summary>
        /// Adding a resident goes straight to the new resident's hub, and the list shown after
        /// going back holds that resident.
        /// </summary>
        [Fact]
        public async Task AddingAResidentOpensItsHubAndListsIt()
        {
            await using var api = await TestApi.StartAsync();
            var residents = await OpenList<PageFranResidents>("imgResidents");
            residents.Named<RadButton>("BtnAdd").SendClicked();
            var add = await Phone.ShownAs<PageResidentProfileAdd>();
            var pharmacies = add.Named<Picker>("DDlPharama");
            // The pharmacy picker fills asynchronously; waiting for its two entries lets the
            // selection below find its item.
            await Phone.Until(() => pharmacies.Items.Count == 2, "the pharmacies");

            add.Named<RadEntry>("TxtFirstName").Text = "Nora";
            add.Named<RadEntry>("TxtLastName").Text = "Adams";
            add.Named<DatePicker>("dtpDateOfBirth").Date = new DateTime(1941, 4, 5);
            add.Named<Picker>("DdlMarital").SelectedItem = "single";
            add.Named<RadEntry>("TxtWeight").Text = "130 lb";
            pharmacies.SelectedIndex = pharmacies.Items.IndexOf("Valley Pharmacy");
            add.Named<RadButton>("BtnUpdate").SendClicked();

            Assert.Equal("Resident Added", (await Phone.AlertAfter(0)).Message);
            var hub = await Phone.ShownAs<PageFranResidentView>();
            Assert.Equal("NORA ADAMS", hub.Named<Label>("lblName").Text);
            // The hub shows the name in capitals and the birth date as MM/dd/yyyy.
            Assert.Equal("04/05/1941", hub.Named<Label>("lblBirthDate").Text);
            var added = api.Store.Residents.Single(r => r.LastName == "Adams");
            // The new resident belongs to facility 1, keeps the marital status and weight as
            // typed, and stores the chosen pharmacy's list id.
            Assert.Equal((1, "single", "130 lb", 1), (added.FacilityId, added.MaritalStatus, added.Weight, added.FacilityResidentPharmacyListId));

            await hub.Navigation.PopAsync();
            var list = (await Phone.ShownAs<PageFranResidents>()).Named<RadListView>("listView");
            Assert.Contains("Nora Adams", Names(list));
        }

        /// <summary>
        /// A missing last name is refused locally. A failing server and a missing network each
        /// raise an alert and keep the page. An empty server reply still counts as added.
        /// </summary>
        [Fact]
        public async Task AResidentIsRefusedWithoutALastNameOrWhenTheServerFailsAndListedAfterAnEmptyReply()
        {
            await using var api = await TestApi.StartAsync();
            (await OpenList<PageFranResidents>("imgResidents")).Named<RadButton>("BtnAdd").SendClicked();
            var add = await Phone.ShownAs<PageResidentProfileAdd>();
            await Phone.Until(() => add.Named<Picker>("DDlPharama").Items.Count == 2, "the pharmacies");

            add.Named<RadEntry>("TxtFirstName").Text = "Nora";
            add.Named<RadButton>("BtnUpdate").SendClicked();
            // AlertAfter(0) is the first alert of the test, and each later step waits for the next
            // index.
            Assert.Equal("First Name and Last Name are required", (await Phone.AlertAfter(0)).Message);

            api.Store.Fault = true;
            add.Named<RadEntry>("TxtLastName").Text = "Adams";
            add.Named<RadButton>("BtnUpdate").SendClicked();
            var alert = await Phone.AlertAfter(1);
            Assert.Equal("Error!", alert.Title);
            Assert.Contains("error", alert.Message);
            await Phone.Settled();
            Assert.Same(add, Phone.Shown);
            // Seven is the store's count before any add, so the failed save added nothing.
            Assert.Equal(7, api.Store.Residents.Count);

            RestClient._apiUrl = Offline;
            add.Named<RadButton>("BtnUpdate").SendClicked();
            Assert.Equal("please check your internet connection and try again", (await Phone.AlertAfter(2)).Message);
            await Phone.Settled();
            // The real address is restored and the fault cleared before the last try, leaving
            // Blank as the only change from normal.
            RestClient._apiUrl = api.Url;
            api.Store.Fault = false;
            api.Store.Blank = true;
            add.Named<RadButton>("BtnUpdate").SendClicked();
            Assert.Equal("Resident Added", (await Phone.AlertAfter(3)).Message);
            // Waiting for the busy indicator to stop and then counting exactly four alerts shows
            // that the empty reply raised no further error.
            await Phone.Until(() => !add.Named<RadBusyIndicator>("BusyIndicator").IsBusy, "the add to finish");
            Assert.Equal(4, Phone.Alerts.Count);
            Assert.Contains("Nora Adams", Names((await Phone.ShownAs<PageFranResidents>()).Named<RadListView>("listView")));
        }

        /// <summary>
        /// The view model for facility 1, bound by the path FacilityResidents, fills the list with
        /// every resident the store holds for that facility. The fill is asynchronous, hence the
        /// wait.
        /// </summary>
        [Fact]
        public async Task TheFacilityResidentViewModelFillsTheListBoundToIt()
        {
            await using var api = await TestApi.StartAsync();
            await Phone.SignIn("licensee", "licensee123");

            var list = new RadListView { BindingContext = new FacilityResidentViewModel(1) };
            list.SetBinding(RadListView.ItemsSourceProperty, "FacilityResidents");

            var residents = api.Store.Residents.Count(r => r.FacilityId == 1);
            await Phone.Until(() => list.ItemsSource.Cast<FacilityResident>().Count() == residents, "the facility's residents in the list");
        }

        /// <summary>
        /// When the residents request fails on the server, the app's main page becomes Login
        /// instead of the list.
        /// </summary>
        [Fact]
        public async Task AResidentsListTheServerFailsToGiveSendsTheUserBackToLogin()
        {
            await using var api = await TestApi.StartAsync();
            var home = await Phone.SignIn("licensee", "licensee123");
            api.Store.Fault = true;

            home.Named<Image>("imgResidents").Tap();

            await Phone.Until(() => Application.Current.MainPage is Login, "the Login page");
        }

        /// <summary>
        /// Each navigation tile opens its own page type, and the two report tiles open the PDF
        /// viewer with the server's file.
        /// </summary>
        [Fact]
        public async Task EachTileOfTheHubOpensItsPageAndTheReportsShowTheServersPdf()
        {
            await using var api = await TestApi.StartAsync();
            var hub = await OpenHub();
            var pages = new (string Tile, Type Page)[]
            {
                ("Activities of Daily Living", typeof(PageFranADL)), ("Progress Notes", typeof(PageProgressDownload)),
                ("Documents", typeof(PageResidentDoc)), ("Invoices", typeof(Portable.Franchisee.Invoice.PageInvoiceByResident)),
                ("Edit Info", typeof(PageFranResidentEdit)), ("Discharge Report", typeof(Portable.Franchisee.Discharge.DischargeList)),
                ("Death Report", typeof(Portable.Franchisee.DeathReport.PageDeathReport))
            };
            // Each page is reached from the hub and popped back, so the next tile is tapped on the
            // hub again.
            foreach (var (tile, page) in pages)
            {
                TapTile(hub, tile);
                // The exact type is compared, so a page of a derived type would not pass.
                await Phone.Until(() => Phone.Shown.GetType() == page, "the page of " + tile);
                await Phone.Settled();
                await hub.Navigation.PopAsync();
            }

            foreach (var (tile, title) in new[] { ("Face Sheet", "Face Sheet"), ("Medicines", "Emergency and Medicines") })
            {
                TapTile(hub, tile);
                var viewer = await Phone.ShownAs<PDFViewer>();
                // The viewer's _pdfUrl is fetched directly, and the report's title and resident
                // line are searched for in its text.
                var pdf = await Fetch(viewer._pdfUrl);
                Assert.Contains(title, pdf);
                Assert.Contains("Resident: John Carter", pdf);
                await hub.Navigation.PopAsync();
            }
        }

        /// <summary>
        /// With Fault set, the Medicines report download fails and the hub stays shown under an
        /// alert.
        /// </summary>
        [Fact]
        public async Task AReportTheServerFailsToMakeIsAnError()
        {
            await using var api = await TestApi.StartAsync();
            var hub = await OpenHub();
            api.Store.Fault = true;

            TapTile(hub, "Medicines");

            Assert.Equal("error downloading file", (await Phone.AlertAfter(0)).Message);
            await Phone.Settled();
            Assert.Same(hub, Phone.Shown);
        }

        /// <summary>
        /// Each row gives the edit-menu tile, the section page type, the control name, the value
        /// shown before, the value entered, the FacilityResident property and the stored value as
        /// text. A null before-value means the control starts empty.
        /// </summary>
        [Theory]
        [InlineData("Profile", typeof(PageResidentProfile), "DDlPharama", "Valley Pharmacy", "CarePlus Drugs", "FacilityResidentPharmacyListId", "2")]
        [InlineData("Facility", typeof(PageResidentFaility), "DllRoom", "101", "104", "FacilityRoomId", "14")]
        [InlineData("Billing", typeof(PageResidentBilling), "TxtMonthlyRate", "4500", "4800", "MonthlyRate", "4800")]
        [InlineData("Medical and Health", typeof(PageResidentMedical), "DdlPhysician", "Dr. Alan Grant", "Dr. Meera Shah", "GenericPersonnelPhysicianId", "202")]
        [InlineData("Prior Address", typeof(PageResidentPriorAddress), "DdlState", "California", "Oregon", "State", "Oregon")]
        [InlineData("Others", typeof(PageResidentOthers), "TxtRestriction", null, "No calls after 9 pm", "MakeReceiveCallsRestriction", "No calls after 9 pm")]
        [InlineData("Contact 1", typeof(PageResidentContact1), "TxtPhone", "559-555-0500", "559-555-0999", "Contact1Phone", "559-555-0999")]
        [InlineData("Contact 2", typeof(PageResidentContact2), "TxtContactName", "Mark Carter", "Luke Carter", "Contact2Name", "Luke Carter")]
        [InlineData("Insurance", typeof(PageResidentInsurance), "TxtInsurance1ID", "MC-00001", "MC-99999", "Insurance1No", "MC-99999")]
        public async Task EachProfileSectionShowsSavesAndShowsAgainItsValues(string tile, Type page, string control, string before, string after, string field, string stored)
        {
            await using var api = await TestApi.StartAsync();
            var menu = await OpenEditMenu();

            var section = await OpenSection(menu, tile, page);
            // ValueOf reads pickers by selected item, numeric inputs by number text and entries by
            // text, matching what Enter writes.
            Assert.Equal(before, ValueOf(section.Named<Element>(control)));
            Enter(section.Named<Element>(control), after);
            section.Named<RadButton>("BtnUpdate").SendClicked();

            Assert.Equal("Success!", (await Phone.AlertAfter(0)).Title);
            await Phone.ShownAs<PageFranResidentEdit>();
            var property = typeof(FacilityResident).GetProperty(field);
            // Convert.ChangeType cannot convert to a nullable type, so the underlying type is
            // used. The invariant culture keeps text such as 4800 parsing the same on every
            // machine.
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            // The stored text is converted to the property's type, so the room row's 14 is
            // compared as a number and Oregon as a string.
            Assert.Equal(Convert.ChangeType(stored, type, CultureInfo.InvariantCulture), property.GetValue(api.Store.Resident(1)));
            // Reopening the section from the same menu must show the saved value.
            Assert.Equal(after, ValueOf((await OpenSection(menu, tile, page)).Named<Element>(control)));
        }

        /// <summary>
        /// Opening a section offline raises one alert while loading, and saving raises the
        /// section's own message. The page stays shown and Phone.Crashes stays empty.
        /// </summary>
        [Theory]
        [InlineData("Facility", typeof(PageResidentFaility), "Error updating profile - facility")]
        [InlineData("Medical and Health", typeof(PageResidentMedical), "Error updating profile - medical and health")]
        [InlineData("Profile", typeof(PageResidentProfile), "Error updating profile")]
        [InlineData("Billing", typeof(PageResidentBilling), "Error updating profile - billing")]
        [InlineData("Others", typeof(PageResidentOthers), "Error updating profile - others")]
        [InlineData("Contact 1", typeof(PageResidentContact1), "Error updating profile - contact 1")]
        [InlineData("Contact 2", typeof(PageResidentContact2), "Error updating profile - contact 2")]
        public async Task AProfileSectionOpenedOrSavedWithoutNetworkIsAnAlert(string tile, Type page, string saveError)
        {
            await using var api = await TestApi.StartAsync();
            var menu = await OpenEditMenu();
            // The edit menu is opened online first, so only the section's own calls go to the
            // unreachable address.
            RestClient._apiUrl = Offline;

            var section = await OpenSection(menu, tile, page);
            Assert.Equal("please check your internet connection and try again", (await Phone.AlertAfter(0)).Message);
            section.Named<RadButton>("BtnUpdate").SendClicked();

            Assert.Equal(saveError, (await Phone.AlertAfter(1)).Message);
            await Phone.Settled();
            Assert.Same(section, Phone.Shown);
            Assert.Empty(Phone.Crashes);
        }

        /// <summary>
        /// A photo pick is first refused for lack of camera permission, then allowed. The photo is
        /// uploaded together with the weight and comes back as the same bytes.
        /// </summary>
        [Fact]
        public async Task TheProfileUploadsAPhotoPickedWithPermissionAndSendsTheWeight()
        {
            await using var api = await TestApi.StartAsync();
            var menu = await OpenEditMenu();
            var profile = await OpenSection(menu, "Profile", typeof(PageResidentProfile));
            // A small temporary .jpg file is created and queued below as the photo the media
            // picker will return.
            var photo = TempFile(".jpg", new byte[] { 0xFF, 0xD8, 0xFF, 1, 2, 3 });

            CrossMedia.PhotosToPick.Enqueue(new MediaFile(photo));
            // With the camera refused, the button only raises an alert, and the queued photo is
            // still waiting.
            CrossPermissions.Refused.Add(Permission.Camera);
            profile.Named<Button>("btnUpdatePic").SendClicked();
            Assert.Equal("Camera and storage access is needed to get the image.", (await Phone.AlertAfter(0)).Message);
            Assert.Single(CrossMedia.PhotosToPick);
            CrossPermissions.Refused.Clear();
            profile.Named<Button>("btnUpdatePic").SendClicked();
            // A picked photo shows as a stream source until the profile is saved; once reopened,
            // it loads from a URI.
            await Phone.Until(() => profile.Named<Image>("ImgAttached").Source is StreamImageSource, "the picked photo");
            profile.Named<RadEntry>("TxtWeight").Text = "172 lb";
            profile.Named<RadButton>("BtnUpdate").SendClicked();

            Assert.Equal("Profile updated", (await Phone.AlertAfter(1)).Message);
            await Phone.ShownAs<PageFranResidentEdit>();
            Assert.Equal("172 lb", api.Store.Resident(1).Weight);
            var reopened = await OpenSection(menu, "Profile", typeof(PageResidentProfile));
            Assert.Equal("172 lb", reopened.Named<RadEntry>("TxtWeight").Text);
            // The reopened image's URI serves exactly the bytes written to the temporary file.
            Assert.Equal(File.ReadAllBytes(photo), await FetchBytes(((UriImageSource)reopened.Named<Image>("ImgAttached").Source).Uri));
        }

        /// <summary>
        /// A failing server keeps the contact section shown and leaves the stored contact name as
        /// seeded.
        /// </summary>
        [Fact]
        public async Task ASectionTheServerFailsToSaveIsAnError()
        {
            await using var api = await TestApi.StartAsync();
            var section = await OpenSection(await OpenEditMenu(), "Contact 1", typeof(PageResidentContact1));
            api.Store.Fault = true;

            section.Named<RadEntry>("TxtContactName").Text = "Lost";
            section.Named<RadButton>("BtnUpdate").SendClicked();

            Assert.Equal("Error updating profile - contact 1", (await Phone.AlertAfter(0)).Message);
            await Phone.Settled();
            Assert.Same(section, Phone.Shown);
            Assert.Equal("Anna Carter", api.Store.Resident(1).Contact1Name);
        }

        /// <summary>
        /// Walks one required document through upload, download, sending for signing, downloading
        /// the signed copy and removing the file. The checklist row's status updates after each
        /// step.
        /// </summary>
        [Fact]
        public async Task ARequiredDocumentIsUploadedDownloadedSentToDocuSignAndRemoved()
        {
            await using var api = await TestApi.StartAsync();
            var list = await OpenDocuments();
            Assert.Equal(new[] { "Admission Agreement", "Physician's Report", "Medication List", "Photo ID" }, Names(list));
            var file = TempFile(".pdf", System.Text.Encoding.ASCII.GetBytes("%PDF-1.4 signed admission agreement"));

            // The file picker's queue holds the file the upload button will receive.
            var view = await TapRow<PageResidentDocView>(list, "Admission Agreement");
            FilePicker.FilesToPick.Enqueue(new FileResult(file));
            view.Named<RadButton>("BtnUpload").SendClicked();
            Assert.Equal("File uploaded", (await Phone.AlertAfter(0)).Message);
            // The checklist row's status text changes once the upload is recorded.
            await Phone.Until(() => Row(list, "Admission Agreement").Texts().Contains("File Uploaded"), "the checklist to show the file");

            view = await TapRow<PageResidentDocView>(list, "Admission Agreement");
            view.Named<RadButton>("BtnDownload").SendClicked();
            // Downloads go through the launcher, and OpenedUris records each URI opened, so one
            // download means one entry.
            await Phone.Until(() => Launcher.OpenedUris.Count == 1, "the download");
            Assert.Equal(File.ReadAllBytes(file), await FetchBytes(Launcher.OpenedUris[0]));

            view.Named<RadButton>("BtnDocuSign").SendClicked();
            Assert.Equal("DocuSign Sent", (await Phone.AlertAfter(1)).Message);
            await Phone.Until(() => Row(list, "Admission Agreement").Texts().Contains("DocuSign Sent"), "the checklist to show the DocuSign");
            view = await TapRow<PageResidentDocView>(list, "Admission Agreement");
            view.Named<RadButton>("BtnDownloadDocuSign").SendClicked();
            await Phone.Until(() => Launcher.OpenedUris.Count == 2, "the signed download");
            // The signed copy is the second URI opened, and its text names the signer.
            Assert.Contains("Signed by: John Carter", await Fetch(Launcher.OpenedUris[1].ToString()));

            // No answer is queued, so the removal question is accepted. It is alert 2, after the
            // upload and signing alerts.
            view.Named<RadButton>("BtnRemove").SendClicked();
            await Phone.Until(() => Row(list, "Admission Agreement").Texts().Contains("None"), "the checklist without the file");
            Assert.Equal("Do you want to remove uploaded file?", Phone.Alerts[2].Message);
            // Removal clears FileId on the store's record for resident 1 and document 1, but the
            // record itself stays.
            Assert.Null(api.Store.Docs.Single(d => d.OwnerId == 1 && d.DocNameId == 1).FileId);
        }

        /// <summary>
        /// Seeds a file for the second checklist document, then checks a refused removal and
        /// failing remove, upload and download. Each one leaves the file in place.
        /// </summary>
        [Fact]
        public async Task ADocumentsRemovalIsConfirmedAndTheServersAndNetworksErrorsAreShown()
        {
            await using var api = await TestApi.StartAsync();
            // The record and its file are added straight to the store, so the page opens showing
            // an uploaded document.
            var record = new JaldaRix.Api.Data.DocRecord { Id = api.Store.NextId(), OwnerId = 1, DocNameId = 2, FileId = api.Store.AddFile("report.pdf", new byte[] { 1 }).Id };
            api.Store.Docs.Add(record);
            var view = await TapRow<PageResidentDocView>(await OpenDocuments(), "Physician's Report");
            Assert.False(view.Named<RadButton>("BtnDocuSign").IsVisible);

            Page.AlertAnswers.Enqueue(false);
            view.Named<RadButton>("BtnRemove").SendClicked();
            // Alert 0 is the removal question answered no. Settling lets any follow-up finish
            // before FileId is checked.
            await Phone.AlertAfter(0);
            await Phone.Settled();
            Assert.NotNull(record.FileId);

            api.Store.Fault = true;
            view.Named<RadButton>("BtnRemove").SendClicked();
            // The second removal question is accepted and becomes alert 1, so the server error is
            // alert 2.
            Assert.Contains("error", (await Phone.AlertAfter(2)).Message);
            FilePicker.FilesToPick.Enqueue(new FileResult(TempFile(".png", new byte[] { 2 })));
            view.Named<RadButton>("BtnUpload").SendClicked();
            Assert.Equal("Error uploading file, please try again later.", (await Phone.AlertAfter(3)).Message);
            // Only the download runs offline, and the Fault flag is still set from before.
            RestClient._apiUrl = Offline;
            view.Named<RadButton>("BtnDownload").SendClicked();
            Assert.Equal("error downloading file", (await Phone.AlertAfter(4)).Message);
            await Phone.Settled();
            Assert.Same(view, Phone.Shown);
            // FileId is unchanged after every one of the failures.
            Assert.NotNull(record.FileId);
        }

        // A loopback port where nothing listens: the phone has no network.
        internal const string Offline = "http://127.0.0.1:1/";

        /// <summary>
        /// Signs in and taps the home image with that name, returning once the expected list page
        /// is shown.
        /// </summary>
        private static async Task<T> OpenList<T>(string tile) where T : Page
        {
            var home = await Phone.SignIn("licensee", "licensee123");
            home.Named<Image>(tile).Tap();
            return await Phone.ShownAs<T>();
        }

        /// <summary>
        /// Opens the seeded first resident's hub through the active residents list.
        /// </summary>
        private static async Task<Page> OpenHub()
        {
            var list = (await OpenList<PageFranResidents>("imgResidents")).Named<RadListView>("listView");
            return await TapRow<PageFranResidentView>(list, "John Carter");
        }

        private static async Task<Page> OpenEditMenu()
        {
            TapTile(await OpenHub(), "Edit Info");
            return await Phone.ShownAs<PageFranResidentEdit>();
        }

        private static async Task<RadListView> OpenDocuments()
        {
            TapTile(await OpenHub(), "Documents");
            return (await Phone.ShownAs<PageResidentDoc>()).Named<RadListView>("listView");
        }

        // The user taps the row whose first text is this name; the page it opens, once loaded.
        private static async Task<T> TapRow<T>(RadListView list, string name) where T : Page
        {
            list.SendItemTapped(Row(list, name).BindingContext);
            return await Phone.ShownAs<T>();
        }

        /// <summary>
        /// Single requires exactly one row with that first text.
        /// </summary>
        private static Element Row(RadListView list, string name) =>
            list.LogicalChildren.Single(row => row.Texts().First() == name);

        /// <summary>
        /// A GUID file name keeps each temporary file apart; the files are left in the temp folder.
        /// </summary>
        private static string TempFile(string extension, byte[] bytes)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        /// <summary>
        /// Waits for the exact section type, then returns the page that Phone.Settled hands back
        /// once loading stops.
        /// </summary>
        private static async Task<Page> OpenSection(Page menu, string tile, Type page)
        {
            TapTile(menu, tile);
            await Phone.Until(() => Phone.Shown.GetType() == page, "the " + tile + " section");
            return await Phone.Settled();
        }

        // The user taps the framed tile that carries this label.
        private static void TapTile(Page page, string label) =>
            page.Descendants().OfType<View>().Last(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any() && v.Texts().Contains(label)).Tap();

        /// <summary>
        /// Writes a value the way each control takes it. Pickers get the item's index, which
        /// becomes -1 and clears the choice if the item is missing. Numeric inputs get the text
        /// parsed as a double, and entries get it as text. Other control types are left untouched.
        /// </summary>
        private static void Enter(Element control, string value)
        {
            switch (control)
            {
                case Picker picker:
                    picker.SelectedIndex = picker.Items.IndexOf(value);
                    break;
                case RadNumericInput number:
                    number.Value = double.Parse(value);
                    break;
                case RadEntry entry:
                    entry.Text = value;
                    break;
            }
        }

        /// <summary>
        /// Reads a control's value as text, giving null for a picker with nothing selected; a whole
        /// number such as 4500 reads back as 4500. Any other control throws with its type name.
        /// </summary>
        private static string ValueOf(Element control) => control switch
        {
            Picker picker => picker.SelectedIndex < 0 ? null : picker.Items[picker.SelectedIndex],
            RadNumericInput number => number.Value?.ToString(),
            RadEntry entry => entry.Text,
            _ => throw new ArgumentException(control.GetType().Name)
        };

        private static async Task<string> Fetch(string url)
        {
            using var http = new HttpClient();
            return await http.GetStringAsync(url);
        }

        private static async Task<byte[]> FetchBytes(Uri url)
        {
            using var http = new HttpClient();
            return await http.GetByteArrayAsync(url);
        }

        /// <summary>
        /// Returns each row's first text, in row order.
        /// </summary>
        private static List<string> Names(RadListView list) =>
            list.LogicalChildren.Select(row => row.Texts().First()).ToList();

        /// <summary>
        /// Counts whole years since birth. Someone born 80 calendar years ago whose birthday falls
        /// later this year counts as 79, because born is then later than today minus 80 years.
        /// </summary>
        private static int Age(DateTime born)
        {
            var age = DateTime.Today.Year - born.Year;
            return born > DateTime.Today.AddYears(-age) ? age - 1 : age;
        }
    }
}
