/*
 * Drives the app's resident record pages end to end against a test API. Each test starts the API,
 * signs in, walks from the residents list to one resident's hub, taps a tile and then acts on the
 * page the way a user would. Assertions check both what the page shows and what the API's
 * in-memory store holds afterwards. Failures come from switching the store's Fault flag or
 * pointing the REST client at an unreachable address. Alerts are read by their position, so
 * AlertAfter indices count every earlier alert in the test, confirmation questions included.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using JaldaRix.Core.Helpers;
using JaldaRix.Core.Model;
using JaldaRix.Portable;
using JaldaRix.Portable.Franchisee;
using JaldaRix.Portable.Franchisee.DeathReport;
using JaldaRix.Portable.Franchisee.Invoice;
using JaldaRix.Tests.Support;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.PdfViewer;
using Xamarin.Forms;
using Xunit;

namespace JaldaRix.Tests.Pages
{
    // A resident's records, reached from the resident's hub: ADL schedule, reports, death report, discharges, invoices.
    public class ResidentRecordTests
    {
        /// <summary>
        /// The hub's Activities of Daily Living tile opens the schedule. The seeded resident has
        /// four setups, and each row shows the category and item in capitals with a line naming the
        /// days it runs.
        /// </summary>
        [Fact]
        public async Task TheAdlScheduleListsTheResidentsSetups()
        {
            await using var api = await TestApi.StartAsync();
            await OpenHub("John Carter");

            var adl = await OpenTile<PageFranADL>("Activities of Daily Living");

            var texts = adl.Named<RadListView>("listDone").Texts();
            Assert.Contains("MEALS - BREAKFAST", texts);
            Assert.Contains("DAYS: MON, WED, FRI", texts);
            // Counting ItemsSource rather than rows checks the data bound to the list. Later tests
            // expect this same count of four to be left after a failed or cancelled change.
            Assert.Equal(4, adl.Named<RadListView>("listDone").ItemsSource.Cast<object>().Count());
        }

        /// <summary>
        /// Takes one entry through its whole life. It is added from the plus image, reopened by
        /// tapping its row, changed in category, item and Sunday, then deleted through DeleteRow,
        /// with the store checked after each save.
        /// </summary>
        [Fact]
        public async Task AnAdlEntryIsAddedEditedAndDeleted()
        {
            await using var api = await TestApi.StartAsync();
            await OpenHub("John Carter");
            var adl = await OpenTile<PageFranADL>("Activities of Daily Living");

            adl.Named<Image>("imgAddAction").Tap();
            var add = await Phone.ShownAs<PageADLEdit>();
            // A new entry's page has the add title and no delete button; the same page type serves
            // editing, as the edit step below shows.
            Assert.Equal("Add Activity", add.Title);
            Assert.False(add.Named<RadButton>("BtnDelete").IsVisible);
            add.Named<Picker>("DdlCategory").SelectedItem = "Mobility";
            // The item picker is filled from the chosen category, so the page must settle before
            // an item of that category can be picked.
            await Phone.Settled();
            add.Named<Picker>("DdlItem").SelectedItem = "Walk assistance";
            // 14.5 hours after midnight is 2:30 pm. Only the time of day is kept, which the store
            // check below reads back as 14:30:00.
            add.Named<RadDateTimePicker>("dtpActualTime").Date = DateTime.Today.AddHours(14.5);
            // Only the weekend switches are turned off. The expected pattern of five weekdays on
            // and the weekend off shows that a new entry starts with every day switched on.
            add.Named<Switch>("SwitchSaturday").IsToggled = false;
            add.Named<Switch>("SwitchSunday").IsToggled = false;
            add.Named<RadButton>("BtnSave").SendClicked();

            await Phone.ShownAs<PageFranADL>();
            // The new row is found by resident and chosen item id, and Single fails if the save
            // created it twice.
            var added = api.Store.Adls.Single(a => a.FacilityResidentId == 1 && a.ActivityLogCategoryItemId == 41);
            Assert.Equal(new TimeSpan(14, 30, 0), added.Time);
            Assert.Equal(new[] { true, true, true, true, true, false, false }, Days(added));
            Assert.Contains("MOBILITY - WALK ASSISTANCE", adl.Texts());
            Assert.Contains("DAYS: MON, TUE, WED, THU, FRI", adl.Texts());

            var list = adl.Named<RadListView>("listDone");
            // Tapping hands the list the bound ActivityLog itself, picked by the id the store
            // assigned, so the edit page loads that entry.
            list.SendItemTapped(list.ItemsSource.Cast<ActivityLog>().Single(a => a.ActivityLogId == added.ActivityLogId));
            var edit = await Phone.ShownAs<PageADLEdit>();
            // The item is selected only after the page has loaded the category's items, so the
            // test waits for it before reading any field.
            await Phone.Until(() => edit.Named<Picker>("DdlItem").SelectedItem != null, "the entry's item");
            Assert.Equal("Mobility", edit.Named<Picker>("DdlCategory").SelectedItem);
            Assert.Equal("Walk assistance", edit.Named<Picker>("DdlItem").SelectedItem);
            Assert.Equal(new TimeSpan(14, 30, 0), edit.Named<RadDateTimePicker>("dtpActualTime").Date.Value.TimeOfDay);
            Assert.False(edit.Named<Switch>("SwitchSunday").IsToggled);
            edit.Named<Switch>("SwitchSunday").IsToggled = true;
            // Switching the category refills the item list, hence the settle before choosing
            // Lunch.
            edit.Named<Picker>("DdlCategory").SelectedItem = "Meals";
            await Phone.Settled();
            edit.Named<Picker>("DdlItem").SelectedItem = "Lunch";
            edit.Named<RadButton>("BtnSave").SendClicked();
            await Phone.ShownAs<PageFranADL>();
            var edited = api.Store.Adls.Single(a => a.ActivityLogId == added.ActivityLogId);
            // The ids are compared in the store rather than the captions, which proves the change
            // of item and day reached the server.
            Assert.Equal((22, true), (edited.ActivityLogCategoryItemId, edited.IsSunday));
            Assert.Contains("MEALS - LUNCH", adl.Texts());

            // No answer is queued before the delete, so the confirmation goes through; the
            // returned text is the question that was asked.
            Assert.Equal("delete activity?", await DeleteRow<ActivityLog, PageADLEdit, PageFranADL>(list, a => a.ActivityLogId == added.ActivityLogId));
            Assert.DoesNotContain(api.Store.Adls, a => a.ActivityLogId == added.ActivityLogId);
            Assert.DoesNotContain("MEALS - LUNCH", adl.Texts());
        }

        /// <summary>
        /// Runs the page's checks in order: no item, then no day, then a server failure. Each step
        /// raises the next alert while the page stays open and the store keeps its four entries.
        /// </summary>
        [Fact]
        public async Task AnAdlEntryNeedsAnItemAndADayAndShowsAServerError()
        {
            await using var api = await TestApi.StartAsync();
            await OpenHub("John Carter");
            (await OpenTile<PageFranADL>("Activities of Daily Living")).Named<Image>("imgAddAction").Tap();
            var add = await Phone.ShownAs<PageADLEdit>();
            add.Named<RadDateTimePicker>("dtpActualTime").Date = DateTime.Today.AddHours(7);
            var days = new[] { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" }.Select(d => add.Named<Switch>("Switch" + d)).ToList();
            // All seven switches are turned off so that the missing-day check can fire once an
            // item is chosen.
            days.ForEach(d => d.IsToggled = false);

            // Saving with no category or item is refused before any call. AlertAfter(0) is the
            // first alert of the test.
            add.Named<RadButton>("BtnSave").SendClicked();
            Assert.Equal("Please choose item", (await Phone.AlertAfter(0)).Message);
            add.Named<Picker>("DdlCategory").SelectedItem = "Meals";
            await Phone.Settled();
            // Index 1 picks the second item of the Meals list, whatever its caption.
            add.Named<Picker>("DdlItem").SelectedIndex = 1;
            add.Named<RadButton>("BtnSave").SendClicked();
            Assert.Equal("Please select at least one day", (await Phone.AlertAfter(1)).Message);
            // With Monday on, the entry is valid, so the only reason left for the save to fail is
            // the store's Fault flag.
            days[0].IsToggled = true;
            api.Store.Fault = true;
            add.Named<RadButton>("BtnSave").SendClicked();
            Assert.Equal("Error saving, please contact system administrator", (await Phone.AlertAfter(2)).Message);

            // Settling first lets any pending navigation finish before the test asserts that the
            // edit page is still shown.
            await Phone.Settled();
            Assert.Same(add, Phone.Shown);
            Assert.Equal(4, api.Store.Adls.Count(a => a.FacilityResidentId == 1));
        }

        /// <summary>
        /// A queued false answers the delete question with no. The entry survives, the edit page
        /// stays shown and the count is still four.
        /// </summary>
        [Fact]
        public async Task ACancelledAdlDeleteKeepsTheEntry()
        {
            await using var api = await TestApi.StartAsync();
            await OpenHub("John Carter");
            var list = (await OpenTile<PageFranADL>("Activities of Daily Living")).Named<RadListView>("listDone");
            list.SendItemTapped(list.ItemsSource.Cast<ActivityLog>().First());
            var edit = await Phone.ShownAs<PageADLEdit>();

            Page.AlertAnswers.Enqueue(false);
            edit.Named<RadButton>("BtnDelete").SendClicked();

            Assert.Equal("delete activity?", (await Phone.AlertAfter(0)).Message);
            Assert.Same(edit, Phone.Shown);
            Assert.Equal(4, api.Store.Adls.Count(a => a.FacilityResidentId == 1));
        }

        /// <summary>
        /// With Fault set, the progress notes download fails on the server and the page reports it
        /// in an alert without leaving.
        /// </summary>
        [Fact]
        public async Task AReportTheServerFailsIsAnAlertOnTheSamePage()
        {
            await using var api = await TestApi.StartAsync();
            await OpenHub("John Carter");
            var download = await OpenTile<PageProgressDownload>("Progress Notes");

            api.Store.Fault = true;
            download.Named<RadButton>("BtnDownload").SendClicked();

            Assert.Equal("error downloading file", (await Phone.AlertAfter(0)).Message);
            await Phone.Settled();
            Assert.Same(download, Phone.Shown);
        }

        /// <summary>
        /// The ADL report is reached from the download image on the schedule page, not from a hub
        /// tile.
        /// </summary>
        [Fact]
        public async Task TheAdlReportOpensAsPdf()
        {
            await using var api = await TestApi.StartAsync();
            await OpenHub("John Carter");
            var adl = await OpenTile<PageFranADL>("Activities of Daily Living");

            adl.Named<Image>("imgDownload").Tap();

            // The range starts yesterday, so the seeded answers from that day appear in the PDF
            // the Report helper reads back.
            var pdf = await Report(await Phone.ShownAs<PageADLDownload>(), DateTime.Today.AddDays(-1));
            Assert.Contains("MEDICATION - MORNING MEDICATION: Yes", pdf);
            // Parentheses inside PDF text strings are written escaped with a backslash, so the raw
            // PDF is searched for the escaped form.
            Assert.Contains("MEALS - BREAKFAST: Yes \\(Ate everything\\)", pdf);
        }

        [Fact]
        public async Task TheProgressNotesReportOpensAsPdf()
        {
            await using var api = await TestApi.StartAsync();
            await OpenHub("John Carter");

            // The range reaches a week back from today. The first note must fall inside it, and
            // the second seeded note must not appear in the result.
            var pdf = await Report(await OpenTile<PageProgressDownload>("Progress Notes"), DateTime.Today.AddDays(-7));
            Assert.Contains("Visited by his daughter in the afternoon.", pdf);
            Assert.DoesNotContain("slept through the night", pdf);
        }

        /// <summary>
        /// Writes a death report for a resident who has none, saves it, reopens it to check that
        /// every field comes back, then prints it.
        /// </summary>
        [Fact]
        public async Task ADeathReportIsWrittenSavedReopenedAndPrinted()
        {
            await using var api = await TestApi.StartAsync();
            await OpenHub("Robert Hughes");
            var form = await OpenTile<PageDeathReport>("Death Report");
            // An unsaved report names no updater and hides its PDF button; both change once a
            // saved report exists.
            Assert.Equal("Updated By: N/A", form.Named<Label>("lblUpdatedByUser").Text);
            Assert.False(form.Named<RadButton>("BtnDownLoadPDF").IsVisible);
            Assert.Equal(new[] { "Dr. Alan Grant", "Dr. Meera Shah" }, form.Named<Picker>("DdlPhysician").Items);

            // These fields are not reached by name, so Field finds each one through the caption
            // label placed before it.
            Field<RadDateTimePicker>(form, "DATE OF DEATH:").Date = DateTime.Today.AddDays(-1);
            Field<Editor>(form, "PLACE OF DEATH:").Text = "Room 103";
            Field<Editor>(form, "CAUSE OF DEATH:").Text = "Stroke";
            // Index 1 is the second of the two physicians. The store check below expects id 202
            // for that physician, the same id the medical profile section stores for the same
            // choice.
            form.Named<Picker>("DdlPhysician").SelectedIndex = 1;
            SaveButton(form).SendClicked();

            Assert.Equal("Death Report Saved", (await Phone.AlertAfter(0)).Message);
            // After the saved alert the app returns to the hub, so the next OpenTile call taps the
            // hub again.
            await Phone.ShownAs<PageFranResidentView>();
            var saved = api.Store.DeathReports.Single(d => d.FacilityResidentId == 3);
            Assert.Equal(("Room 103", "Stroke", 202), (saved.PlaceOfDeath, saved.CauseOfDeath, saved.FacilityPersonnelPhysicianId));

            var again = await OpenTile<PageDeathReport>("Death Report");
            Assert.Equal("Stroke", Field<Editor>(again, "CAUSE OF DEATH:").Text);
            Assert.Equal(DateTime.Today.AddDays(-1), Field<RadDateTimePicker>(again, "DATE OF DEATH:").Date);
            // The selected physician is read through SelectedIndex into the picker's plain string
            // items.
            Assert.Equal("Dr. Meera Shah", again.Named<Picker>("DdlPhysician").Items[again.Named<Picker>("DdlPhysician").SelectedIndex]);
            // Once the report is saved, the label names the signed-in user who last updated it.
            Assert.Equal("Updated By: Laura Bennett", again.Named<Label>("lblUpdatedByUser").Text);
            again.Named<RadButton>("BtnDownLoadPDF").SendClicked();
            Assert.Contains("Cause of death: Stroke", await ShownPdf());
        }

        /// <summary>
        /// Saving without a date is refused locally. With a date but a failing server, the page
        /// stays open and the store holds no report for that resident.
        /// </summary>
        [Fact]
        public async Task ADeathReportNeedsTheDateOfDeathAndShowsAServerError()
        {
            await using var api = await TestApi.StartAsync();
            await OpenHub("Robert Hughes");
            var form = await OpenTile<PageDeathReport>("Death Report");

            Field<Editor>(form, "CAUSE OF DEATH:").Text = "Stroke";
            SaveButton(form).SendClicked();
            Assert.Equal("Please set date of death", (await Phone.AlertAfter(0)).Message);

            Field<RadDateTimePicker>(form, "DATE OF DEATH:").Date = DateTime.Today;
            api.Store.Fault = true;
            SaveButton(form).SendClicked();
            Assert.Equal("Error saving, please contact system administrator", (await Phone.AlertAfter(1)).Message);
            await Phone.Settled();
            Assert.Same(form, Phone.Shown);
            Assert.Empty(api.Store.DeathReports.Where(d => d.FacilityResidentId == 3));
        }

        /// <summary>
        /// The resident with a discharge is reached through the inactive list, because the active
        /// residents list does not carry them.
        /// </summary>
        [Fact]
        public async Task TheDischargeReportsListAndOpenAsPdf()
        {
            await using var api = await TestApi.StartAsync();
            await OpenHub("Helen Price", inactive: true);

            var discharges = await OpenTile<Portable.Franchisee.Discharge.DischargeList>("Discharge Report");

            var list = discharges.Named<RadListView>("listView");
            Assert.Contains("Home with family", list.Texts());
            // The row's PDF action is a plain label with a tap recognizer, found by its text and
            // tapped.
            list.Descendants().OfType<Label>().Single(l => l.Text == "PDF").Tap();
            Assert.Contains("Discharged to: Home with family", await ShownPdf());
        }

        /// <summary>
        /// With no discharges, the page shows its no-data label and the list renders no rows.
        /// </summary>
        [Fact]
        public async Task AResidentWithoutDischargesShowsNoRecords()
        {
            await using var api = await TestApi.StartAsync();
            await OpenHub("John Carter");

            var discharges = await OpenTile<Portable.Franchisee.Discharge.DischargeList>("Discharge Report");

            Assert.True(discharges.Named<Label>("lblNoData").IsVisible);
            Assert.Empty(discharges.Named<RadListView>("listView").Texts());
        }

        /// <summary>
        /// Adds an invoice, edits it, prints it and deletes it, checking the list and the store
        /// after each step.
        /// </summary>
        [Fact]
        public async Task AnInvoiceIsAddedEditedPrintedAndDeleted()
        {
            await using var api = await TestApi.StartAsync();
            await OpenHub("John Carter");
            var invoices = await OpenTile<PageInvoiceByResident>("Invoices");
            Assert.Contains("INV-2025-0001", invoices.Texts());
            Assert.Contains("4500.00", invoices.Texts());

            invoices.Named<Image>("imgAddAction").Tap();
            // The add form comes filled with the resident's billing street and an invoice number,
            // which is read here so the invoice can be found again.
            var add = await ShownInvoice();
            Assert.Equal(("Add Invoice", false), (add.Title, add.Named<RadButton>("BtnDelete").IsVisible));
            Assert.Equal("77 River Lane", add.Named<RadEntry>("TxtBillStreetAdd").Text);
            var number = add.Named<RadEntry>("TxtInvoiceNo").Text;
            add.Named<RadEntry>("TxtCommunityCareAgency").Text = "Valley Agency";
            // Index 2 is the third level: the store records InvoiceLevelId 3, and the edit page
            // later shows Level 3.
            add.Named<Picker>("ddlInvoice").SelectedIndex = 2;
            add.Named<RadButton>("BtnUpdate").SendClicked();

            Assert.Equal("Invoice saved", (await Phone.AlertAfter(0)).Message);
            await Phone.ShownAs<PageInvoiceByResident>();
            Assert.Contains(number, invoices.Texts());
            var saved = api.Store.Invoices.Single(i => i.InvoiceNumber == number);
            // Terms were never typed, so Net 30 is the form's default carried into the store; the
            // new invoice is not marked deleted.
            Assert.Equal(("Valley Agency", 3, "Net 30", false), (saved.CommunityCareAgency, saved.InvoiceLevelId, saved.Terms, saved.IsDeleted));

            var edit = await OpenInvoice(invoices, number);
            Assert.Equal(("Update Invoice", "Valley Agency"), (edit.Title, edit.Named<RadEntry>("TxtCommunityCareAgency").Text));
            Assert.Equal("Level 3", ((InvoiceLevel)edit.Named<Picker>("ddlInvoice").SelectedItem).LevelName);
            edit.Named<RadEntry>("TxtTerms").Text = "Net 15";
            // The due date is set 15 days out so the stored DueDate can be compared with the same
            // computed date.
            edit.Named<DatePicker>("DtpDueDate").Date = DateTime.Today.AddDays(15);
            edit.Named<RadEntry>("TxtRemarks").Text = "First month";
            edit.Named<RadButton>("BtnUpdate").SendClicked();
            Assert.Equal("Invoice saved", (await Phone.AlertAfter(1)).Message);
            await Phone.ShownAs<PageInvoiceByResident>();
            saved = api.Store.Invoices.Single(i => i.InvoiceNumber == number);
            Assert.Equal(("Net 15", DateTime.Today.AddDays(15), "First month"), (saved.Terms, saved.DueDate, saved.UpdateRemarks));

            edit = await OpenInvoice(invoices, number);
            edit.Named<Image>("imgDownload").Tap();
            Assert.Contains("Terms: Net 15", await ShownPdf());
            // The viewer is popped first so that the delete button is pressed on the invoice page
            // itself.
            await Phone.Shown.Navigation.PopAsync();

            // No answer is queued, so the confirmation is accepted. The two saves raised alerts 0
            // and 1, so the question is read as the latest alert.
            edit.Named<RadButton>("BtnDelete").SendClicked();
            await Phone.ShownAs<PageInvoiceByResident>();
            Assert.Equal("delete invoice?", Phone.Alerts.Last().Message);
            Assert.DoesNotContain(api.Store.Invoices, i => i.InvoiceNumber == number);
            Assert.DoesNotContain(number, invoices.Texts());
        }

        /// <summary>
        /// Adds a line to the seeded invoice 991, changes its quantity and then deletes it,
        /// tracking the invoice's balance in the store.
        /// </summary>
        [Fact]
        public async Task AnInvoiceLineIsAddedEditedAndDeleted()
        {
            await using var api = await TestApi.StartAsync();
            await OpenHub("John Carter");
            var invoice = await OpenInvoice(await OpenTile<PageInvoiceByResident>("Invoices"), "INV-2025-0001");
            Assert.Contains("Monthly rate", invoice.Named<RadListView>("listView").Texts());

            invoice.Named<Image>("imgAddAction").Tap();
            var add = await Phone.ShownAs<PageInvoiceDetailAddEdit>();
            Assert.Equal(("Add", false), (add.Named<RadButton>("BtnUpdate").Text, add.Named<RadButton>("BtnDelete").IsVisible));
            add.Named<DatePicker>("DtpDateFrom").Date = new DateTime(2025, 6, 1);
            add.Named<DatePicker>("DtpDateTo").Date = new DateTime(2025, 6, 3);
            add.Named<RadNumericInput>("TxtQuantity").Value = 3;
            add.Named<RadNumericInput>("TxtRate").Value = 150;
            // The page computes the amount as quantity times rate, 3 × 150 = 450, and shows it
            // before saving.
            Assert.Equal(450, add.Named<RadNumericInput>("TxtTotalAmount").Value);
            add.Named<RadEntry>("TxtRemarks").Text = "Extra care";
            add.Named<RadButton>("BtnUpdate").SendClicked();

            await Phone.ShownAs<PageInvoiceEdit>();
            var lines = invoice.Named<RadListView>("listView");
            Assert.Contains("Extra care", lines.Texts());
            Assert.Contains("450.00", lines.Texts());
            var line = api.Store.InvoiceDetails.Single(d => d.UpdateRemarks == "Extra care");
            Assert.Equal((991, new DateTime(2025, 6, 1), 3, 150m, 450m), (line.InvoiceId, line.DateFrom.Value, line.Quantity, line.Rate, line.Amount));
            // The invoice's balance grows by the new line: the 4500 listed for it plus 450 gives
            // 4950.
            Assert.Equal(4950m, api.Store.Invoices.Single(i => i.InvoiceId == 991).BalanceDue);

            // The line is reopened by handing the list its bound InvoiceDetail, picked by the id
            // the store gave it.
            lines.SendItemTapped(lines.ItemsSource.Cast<InvoiceDetail>().Single(d => d.InvoiceDetailId == line.InvoiceDetailId));
            var edit = await Phone.ShownAs<PageInvoiceDetailAddEdit>();
            Assert.Equal((3, 450), (edit.Named<RadNumericInput>("TxtQuantity").Value, edit.Named<RadNumericInput>("TxtTotalAmount").Value));
            edit.Named<RadNumericInput>("TxtQuantity").Value = 4;
            edit.Named<RadButton>("BtnUpdate").SendClicked();
            await Phone.ShownAs<PageInvoiceEdit>();
            // Quantity 4 at the unchanged rate of 150 gives 600 in the store.
            Assert.Equal(600m, api.Store.InvoiceDetails.Single(d => d.InvoiceDetailId == line.InvoiceDetailId).Amount);
            Assert.Contains("600.00", lines.Texts());

            Assert.Equal("delete invoice detail?", await DeleteRow<InvoiceDetail, PageInvoiceDetailAddEdit, PageInvoiceEdit>(lines, d => d.InvoiceDetailId == line.InvoiceDetailId));
            Assert.DoesNotContain(api.Store.InvoiceDetails, d => d.InvoiceDetailId == line.InvoiceDetailId);
            Assert.DoesNotContain("Extra care", lines.Texts());
        }

        /// <summary>
        /// Covers a refused invoice delete and failing saves of a line and of the invoice. Each one
        /// leaves the current page shown and the store as seeded.
        /// </summary>
        [Fact]
        public async Task InvoiceSaveErrorsAreShownAndACancelledDeleteKeepsTheInvoice()
        {
            await using var api = await TestApi.StartAsync();
            await OpenHub("John Carter");
            var invoice = await OpenInvoice(await OpenTile<PageInvoiceByResident>("Invoices"), "INV-2025-0001");

            // The queued false refuses the delete question, so the invoice page stays shown.
            Page.AlertAnswers.Enqueue(false);
            invoice.Named<RadButton>("BtnDelete").SendClicked();
            Assert.Equal("delete invoice?", (await Phone.AlertAfter(0)).Message);
            Assert.Same(invoice, Phone.Shown);

            invoice.Named<Image>("imgAddAction").Tap();
            var line = await Phone.ShownAs<PageInvoiceDetailAddEdit>();
            api.Store.Fault = true;
            line.Named<RadButton>("BtnUpdate").SendClicked();
            // Save errors on these pages are read from the alert's title, not its message.
            Assert.Equal("Error saving invoice details", (await Phone.AlertAfter(1)).Title);
            await Phone.Settled();
            Assert.Same(line, Phone.Shown);

            // The fault is cleared while going back to the invoice page and set again only for the
            // invoice save, so that save is the one that fails.
            api.Store.Fault = false;
            await line.Navigation.PopAsync();
            await Phone.Settled();
            invoice.Named<RadEntry>("TxtTerms").Text = "Net 10";
            api.Store.Fault = true;
            invoice.Named<RadButton>("BtnUpdate").SendClicked();
            Assert.Equal("Error saving invoice", (await Phone.AlertAfter(2)).Title);
            await Phone.Settled();
            Assert.Same(invoice, Phone.Shown);
            // Terms still hold Net 30 and the invoice still has its single seeded line, so neither
            // failed save reached the store.
            Assert.Equal("Net 30", api.Store.Invoices.Single(i => i.InvoiceId == 991).Terms);
            Assert.Single(api.Store.InvoiceDetails, d => d.InvoiceId == 991);
        }

        /// <summary>
        /// With the REST client pointed at the unreachable address, loading the invoice list raises
        /// exactly one alert, asking the user to check the connection.
        /// </summary>
        [Fact]
        public async Task InvoicesOpenedWithoutNetworkAreAnAlert()
        {
            await using var api = await TestApi.StartAsync();
            await OpenHub("John Carter");
            RestClient._apiUrl = ResidentTests.Offline;

            await OpenTile<PageInvoiceByResident>("Invoices");

            Assert.Equal("please check your internet connection and try again", Phone.Alerts.Single().Message);
        }

        /// <summary>
        /// Opens an invoice by tapping the row bound to the invoice with that number; Single fails
        /// if none or several match.
        /// </summary>
        private static async Task<PageInvoiceEdit> OpenInvoice(Page invoices, string number)
        {
            var list = invoices.Named<RadListView>("listView");
            list.SendItemTapped(list.ItemsSource.Cast<Invoice>().Single(i => i.InvoiceNumber == number));
            return await ShownInvoice();
        }

        // The invoice page once its form is filled: its loaders share the busy indicator, which may stop before.
        private static async Task<PageInvoiceEdit> ShownInvoice()
        {
            var page = await Phone.ShownAs<PageInvoiceEdit>();
            await Phone.Until(() => page.Named<Picker>("ddlInvoice").ItemsSource != null, "the invoice form");
            await Phone.Settled();
            return page;
        }

        // Taps the row of the item, deletes it on the page that opens, confirms and waits for the list's page;
        // returns the question confirmed.
        private static async Task<string> DeleteRow<TItem, TEdit, TList>(RadListView list, Func<TItem, bool> which) where TEdit : Page where TList : Page
        {
            list.SendItemTapped(list.ItemsSource.Cast<TItem>().Single(which));
            (await Phone.ShownAs<TEdit>()).Named<RadButton>("BtnDelete").SendClicked();
            await Phone.ShownAs<TList>();
            return Phone.Alerts.Last().Message;
        }

        /// <summary>
        /// Lists the days in Monday-to-Sunday order, matching the seven-element arrays the tests
        /// compare against.
        /// </summary>
        private static bool[] Days(ActivityLog a) =>
            new[] { a.IsMonday, a.IsTuesday, a.IsWednesday, a.IsThursday, a.IsFriday, a.IsSaturday, a.IsSunday };

        // Signs in as the licensee and opens the resident's hub from the residents list (all residents if inactive).
        private static async Task<PageFranResidentView> OpenHub(string name, bool inactive = false)
        {
            var home = await Phone.SignIn("licensee", "licensee123");
            home.Named<Image>(inactive ? "imgResidentsInactive" : "imgResidents").Tap();
            // The residents list replaces home asynchronously, so the test waits for any other
            // page before settling and reading its list.
            await Phone.Until(() => Phone.Shown != home, "the residents list");
            var list = (await Phone.Settled()).Named<RadListView>("listView");
            list.SendItemTapped(list.ItemsSource.Cast<FacilityResident>().Single(r => r.FullName == name));
            return await Phone.ShownAs<PageFranResidentView>();
        }

        // The first control of type T after the label with that caption, where the user finds it on the form.
        private static T Field<T>(Element page, string caption) =>
            page.Descendants().SkipWhile(e => !(e is Label label && label.Text == caption)).OfType<T>().First();

        /// <summary>
        /// The form's save button is found as the only RadButton captioned Save; Single fails if
        /// there are none or several.
        /// </summary>
        private static RadButton SaveButton(Page page) => page.Descendants().OfType<RadButton>().Single(b => b.Text == "Save");

        // Downloads the report from that day to today and reads the PDF shown.
        private static async Task<string> Report(PageProgressDownload download, DateTime from)
        {
            // Only the start date is set; the end date is left as the page has it.
            download.Named<RadDateTimePicker>("dtpDateFrom").Date = from;
            download.Named<RadButton>("BtnDownload").SendClicked();
            return await ShownPdf();
        }

        // The PDF the viewer on the screen shows, as the server serves it.
        private static async Task<string> ShownPdf()
        {
            var viewer = await Phone.ShownAs<PDFViewer>();
            // The cast assumes the viewer is loaded from a URI source and fails if the page was
            // given any other kind.
            var uri = ((UriDocumentSource)viewer.Named<RadPdfViewer>("pdfViewer").Source).Uri;
            // A fresh client fetches the same URI, so the text checked is what the server returns
            // for the viewer's document.
            using var http = new HttpClient();
            return await http.GetStringAsync(uri);
        }

        // Taps the hub's tile with that caption.
        private static async Task<T> OpenTile<T>(string caption) where T : Page
        {
            // Single makes the match strict: exactly one frame on the shown page may carry the
            // caption.
            var tile = Phone.Shown.Descendants().OfType<Frame>().Single(f => f.Texts().Contains(caption));
            tile.Tap();
            return await Phone.ShownAs<T>();
        }
    }
}
