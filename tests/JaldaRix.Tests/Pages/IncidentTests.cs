/*
 * Tests the incident report list and the four-step add/edit wizard (IncidentAdd1 to IncidentAdd4)
 * against a test server, checking both what the pages show and what the store saved. Each step is
 * awaited with Phone.ShownAs before its fields are set, since the next step appears only after the
 * current step's forward image is tapped. Rows are read from the list's logical children and their
 * binding contexts, so Ids, Row and Button see the rendered rows. Field finds a control by the
 * caption text beside it. Tests change the store directly to add, remove or fail data, and count
 * alerts with Alert(seen).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Portable;
using JaldaRix.Portable.Incident;
using JaldaRix.Tests.Support;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.PdfViewer;
using Telerik.XamarinForms.Primitives;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace JaldaRix.Tests.Pages
{
    // Incident reports of Sunrise Care Home, signed in as the licensee: PageHome → IncidentList → the four-step wizard.
    public class IncidentTests
    {
        [Fact]
        public async Task TheListShowsTheIncidentsNewestFirstOpensThePdfAndDeletesAfterTheConfirmation()
        {
            await using var api = await TestApi.StartAsync();
            // Added before the list opens and dated now, so it must sort ahead of the seeded
            // incident 981.
            api.Store.Incidents.Add(new FacilityResidentIncident
                { FacilityResidentIncidentId = 990, FacilityId = 1, FacilityResidentIds = new() { 1 }, ShortDescription = "Broken window", UpdatedDate = DateTime.Now });
            var list = await OpenList();
            await Phone.Until(() => Ids(list).SequenceEqual(new[] { 990, 981 }), "the incidents, newest first");

            // The viewer's source URI is fetched directly to check that the server returns a PDF
            // containing the incident's description.
            Button(await Row(list, 981), "PDF").Tap();
            var viewer = await Phone.ShownAs<PDFViewer>();
            var pdf = await new HttpClient().GetStringAsync(((UriDocumentSource)viewer.Named<RadPdfViewer>("pdfViewer").Source).Uri);
            Assert.StartsWith("%PDF", pdf);
            Assert.Contains("Fall in the hallway", pdf);
            // The save item is found by its caption and its command run directly.
            // Launcher.OpenedUris must then hold exactly one URI, the viewer's _pdfUrl.
            viewer.Descendants().OfType<PdfViewerToolbarItemBase>().Single(i => i.Text == "💾").Command.Execute(null);
            await Phone.Until(() => Launcher.OpenedUris.Count == 1, "the PDF saved and opened");
            Assert.Equal(viewer._pdfUrl, Launcher.OpenedUris[0].OriginalString);
            await viewer.Navigation.PopAsync();

            // The queued false answers the first confirmation with no, so the store keeps both
            // facility-1 incidents. The second tap has no queued answer and deletes 990 from both
            // list and store.
            Page.AlertAnswers.Enqueue(false);
            Button(await Row(list, 990), "Delete").Tap();
            Assert.Equal("Do you want to deleted selected incident?", await Alert(0));
            Assert.Equal(2, api.Store.Incidents.Count(i => i.FacilityId == 1));
            Button(await Row(list, 990), "Delete").Tap();
            await Phone.Until(() => Ids(list).SequenceEqual(new[] { 981 }), "the deleted incident to leave the list");
            Assert.DoesNotContain(api.Store.Incidents, i => i.FacilityResidentIncidentId == 990);
        }

        [Fact]
        public async Task ANewIncidentIsReportedInFourStepsAndShowsFirstInTheList()
        {
            await using var api = await TestApi.StartAsync();
            var list = await OpenList();
            Click(list, "BtnAdd");

            var step1 = await Phone.ShownAs<IncidentAdd1>();
            // Step 1 lists the facility's residents by last name, and two are selected through the
            // check box inside each row.
            await Phone.Until(() => Items<FacilityResident>(step1).Select(r => r.LastName).SequenceEqual(new[] { "Carter", "Hughes", "Mills", "Price", "Wilson" }), "the residents");
            foreach (var name in new[] { "Hughes", "Wilson" })
                (await Row<FacilityResident>(step1, r => r.LastName == name)).Descendants().OfType<CheckBox>().Single().IsChecked = true;
            // imgAddAction moves forward on steps 1 and 3. Step 2 has a single Image, tapped
            // instead.
            step1.Named<Image>("imgAddAction").Tap();

            var step2 = await Phone.ShownAs<IncidentAdd2>();
            Field<CheckBox>(step2, "Aggressive Act/Another Client").IsChecked = true;
            Field<CheckBox>(step2, "Injury-From Another Client").IsChecked = true;
            Field<Editor>(step2, "IMMEDIATE ACTION TAKEN:").Text = "Residents separated";
            step2.Descendants().OfType<Image>().Single().Tap();

            var step3 = await Phone.ShownAs<IncidentAdd3>();
            Field<Editor>(step3, "SHORT DESCRIPTION:").Text = "Argument at dinner";
            Field<CheckBox>(step3, "MEDICAL TREATMENT NECESSARY?").IsChecked = true;
            Field<Editor>(step3, "LICENSEE/SUPERVISOR COMMENTS:").Text = "Reviewed with staff";
            var physicians = step3.Named<Picker>("DdlPhysician");
            // The physician picker fills asynchronously, so selection waits for ItemsSource.
            await Phone.Until(() => physicians.ItemsSource != null, "the physicians");
            physicians.SelectedItem = physicians.ItemsSource.Cast<GenericPersonnel>().Single(p => p.LastName == "Shah");
            step3.Named<RadDateTimePicker>("dtpReviewedDate").Date = DateTime.Today.AddDays(1);
            step3.Named<Image>("imgAddAction").Tap();

            var step4 = await Phone.ShownAs<IncidentAdd4>();
            // For a new incident, step 4 keeps BtnDelete hidden.
            Assert.False(step4.Named<RadButton>("BtnDelete").IsVisible);
            // One caption serves two controls. Field<CheckBox> takes the box to the left of the
            // label, and Field<Editor> takes the editor after it.
            Field<CheckBox>(step4, "PARENT/GUARDIAN/CONSERVATOR").IsChecked = true;
            Field<Editor>(step4, "PARENT/GUARDIAN/CONSERVATOR").Text = "Anna Wilson 559-555-0700";
            Click(step4, "BtnAdd");

            Assert.Equal("Incident Saved", await Alert(0));
            // After the save the same list instance is shown, and a stack of 2 holds only the home
            // and the list, with no wizard step left.
            Assert.Same(list, await Phone.ShownAs<IncidentList>());
            Assert.Equal(2, list.Navigation.NavigationStack.Count);
            await Phone.Until(() => Ids(list).Count == 2, "the new incident in the list");
            var shown = Items<FacilityResidentIncident>(list).First();
            Assert.Equal(("Argument at dinner", "Laura Bennett"), (shown.ShortDescription, shown.StrCreatedByUser));
            // The record is looked up in the store by the id the list shows, so the asserts check
            // what the server saved rather than the list's copy.
            var i = api.Store.Incidents.Single(x => x.FacilityResidentIncidentId == shown.FacilityResidentIncidentId);
            Assert.Equal((1, 1, "3,2"), (i.FacilityId, i.UpdatedById, string.Join(",", i.FacilityResidentIds)));
            Assert.Equal((true, true, "Residents separated"), (i.TypeAggressiveActAnother, i.InjuryFromAnother, i.ImmediateActionTaken));
            Assert.Equal((true, "Reviewed with staff", 202, DateTime.Today, DateTime.Today.AddDays(1)),
                (i.IsMedicalTreatmentNecesary, i.LicenseeSupervisorComments, i.GenericPersonnelPhysicianId, i.SubmittedDate?.Date, i.ReviewedDate));
            Assert.Equal((true, "Anna Wilson 559-555-0700"), (i.IsParent, i.ParentNameAndTel));
            // The Incident property is null after the save, so no wizard state is left for the
            // next report.
            Assert.Null(Application.Current.Properties["Incident"]);
        }

        [Fact]
        public async Task AnIncidentOpensWithItsStoredValuesInEachStepAndAChangeShowsWhenOpenedAgain()
        {
            await using var api = await TestApi.StartAsync();
            var list = await OpenList();

            // The callbacks check each step before it moves on: step 1 has an Edit title and only
            // the stored resident is checked.
            var step4 = await OpenInWizard(list, 981, step1 =>
            {
                Assert.Equal("Edit Incident - Step 1 of 4", step1.Title);
                Assert.Equal(new[] { "Hughes" }, Items<FacilityResident>(step1).Where(r => r.RowCheck).Select(r => r.LastName));
            }, step2 =>
            {
                Assert.Equal((true, false), (Field<CheckBox>(step2, "Injury-Accident").IsChecked, Field<CheckBox>(step2, "Fire").IsChecked));
                Assert.StartsWith("Helped him up", Field<Editor>(step2, "IMMEDIATE ACTION TAKEN:").Text);
            }, step3 =>
            {
                Assert.Equal("Fall in the hallway", Field<Editor>(step3, "SHORT DESCRIPTION:").Text);
                Assert.Equal("Grant", ((GenericPersonnel)step3.Named<Picker>("DdlPhysician").SelectedItem).LastName);
                Assert.Equal(new DateTime(2025, 5, 21), step3.Named<RadDateTimePicker>("dtpReviewedDate").Date);
            });
            Assert.Equal(("Edit Incident - Step 4 of 4", true, "Licensing office 559-555-0900"),
                (step4.Title, Field<CheckBox>(step4, "Licensing").IsChecked, Field<Editor>(step4, "Licensing").Text));
            // The Licensing note is changed and saved, then the incident is reopened from the same
            // list to show the new text.
            Field<Editor>(step4, "Licensing").Text = "Licensing office 559-555-0999";
            Click(step4, "BtnAdd");
            await Phone.AlertAfter(0);
            await Phone.ShownAs<IncidentList>();

            step4 = await OpenInWizard(list, 981);
            Assert.Equal("Licensing office 559-555-0999", Field<Editor>(step4, "Licensing").Text);
            // Facility 1 still has one incident, and its resident ids are unchanged after the
            // edit.
            Assert.Equal(new[] { 3 }, api.Store.Incidents.Single(i => i.FacilityId == 1).FacilityResidentIds);
        }

        [Fact]
        public async Task TheWizardDeletesAnExistingIncidentAfterTheConfirmationAndKeepsOneTheServerRefuses()
        {
            await using var api = await TestApi.StartAsync();
            var list = await OpenList();
            var step4 = await OpenInWizard(list, 981);

            // Three delete attempts follow. The first is answered no and stays on step 4. The
            // second, with the store failing, shows the error as the third alert, after two
            // confirmations. The third succeeds.
            Page.AlertAnswers.Enqueue(false);
            Click(step4, "BtnDelete");
            Assert.Equal("Do you want to delete this incident?", await Alert(0));
            Assert.Same(step4, Phone.Shown);

            api.Store.Fault = true;
            Click(step4, "BtnDelete");
            Assert.Equal("error", await Alert(2));
            Assert.Same(step4, Phone.Shown);
            api.Store.Fault = false;

            Click(step4, "BtnDelete");
            // Deletion returns to the same list instance, which then shows lblNoData with no rows.
            Assert.Same(list, await Phone.ShownAs<IncidentList>());
            await Phone.Until(() => list.Named<Label>("lblNoData").IsVisible && !Ids(list).Any(), "No Reports");
            Assert.DoesNotContain(api.Store.Incidents, i => i.FacilityResidentIncidentId == 981);
        }

        [Fact]
        public async Task StepOneWithNoResidentsSaysSoAndASaveTheServerRefusesIsShown()
        {
            await using var api = await TestApi.StartAsync();
            var list = await OpenList();
            // Residents are removed after the list has loaded, so step 1 opens with an empty list.
            api.Store.Residents.RemoveAll(r => r.FacilityId == 1);
            Click(list, "BtnAdd");

            var step1 = await Phone.ShownAs<IncidentAdd1>();
            Assert.True(step1.Named<Label>("lblNoData").IsVisible);
            step1.Named<Image>("imgAddAction").Tap();
            (await Phone.ShownAs<IncidentAdd2>()).Descendants().OfType<Image>().Single().Tap();
            var step3 = await Phone.ShownAs<IncidentAdd3>();
            await Phone.Until(() => step3.Named<Picker>("DdlPhysician").ItemsSource != null, "the physicians");
            step3.Named<Image>("imgAddAction").Tap();
            var step4 = await Phone.ShownAs<IncidentAdd4>();

            // With the store failing, the save shows an error, step 4 stays shown, and the store
            // keeps its single facility-1 incident.
            api.Store.Fault = true;
            Click(step4, "BtnAdd");
            Assert.Equal("Error updating general information", await Alert(0));
            Assert.Same(step4, Phone.Shown);
            Assert.Single(api.Store.Incidents, i => i.FacilityId == 1);
        }

        private static void Click(Page page, string button) => page.Named<RadButton>(button).SendClicked();

        /// <summary>
        /// Returns the message of the alert that follows the first seen alerts.
        /// </summary>
        private static async Task<string> Alert(int seen) => (await Phone.AlertAfter(seen)).Message;

        /// <summary>
        /// Signs in as the licensee, taps the reports tile, and waits for at least one row, so
        /// callers start from a loaded list.
        /// </summary>
        private static async Task<IncidentList> OpenList()
        {
            var home = await Phone.SignIn("licensee", "licensee123");
            home.Named<Image>("imgReports").Tap();
            var list = await Phone.ShownAs<IncidentList>();
            await Phone.Until(() => Ids(list).Any(), "the incidents");
            return list;
        }

        // Taps View on the incident's row and steps through the wizard, checking each step before Next
        // (the seeded incidents have a physician, which step 3 selects once loaded).
        private static async Task<IncidentAdd4> OpenInWizard(IncidentList list, int incidentId,
            Action<IncidentAdd1> atStep1 = null, Action<IncidentAdd2> atStep2 = null, Action<IncidentAdd3> atStep3 = null)
        {
            Button(await Row(list, incidentId), "View").Tap();
            var step1 = await Phone.ShownAs<IncidentAdd1>();
            // The rows must be loaded before the step-1 callback reads which residents are
            // checked.
            await Phone.Until(() => Items<FacilityResident>(step1).Any(), "the residents");
            atStep1?.Invoke(step1);
            step1.Named<Image>("imgAddAction").Tap();
            var step2 = await Phone.ShownAs<IncidentAdd2>();
            atStep2?.Invoke(step2);
            step2.Descendants().OfType<Image>().Single().Tap();
            var step3 = await Phone.ShownAs<IncidentAdd3>();
            await Phone.Until(() => step3.Named<Picker>("DdlPhysician").SelectedItem != null, "the incident's physician");
            atStep3?.Invoke(step3);
            step3.Named<Image>("imgAddAction").Tap();
            return await Phone.ShownAs<IncidentAdd4>();
        }

        // The rows of the page's list. There is no UI thread here and IncidentList loads twice (when made and when
        // shown), so a read may meet a rebuild: it then counts as not loaded yet, and the tests wait for what they expect.
        private static List<Element> Rows(Page page)
        {
            try
            {
                // Null entries in LogicalChildren are skipped.
                return page.Named<RadListView>("listView").LogicalChildren.Where(r => r != null).ToList();
            }
            catch (InvalidOperationException)
            {
                return new List<Element>();
            }
        }

        /// <summary>
        /// Takes each row's BindingContext and keeps those of type T, so rows without one drop out.
        /// </summary>
        private static List<T> Items<T>(Page page) => Rows(page).Select(r => r.BindingContext).OfType<T>().ToList();

        private static List<int> Ids(IncidentList list) => Items<FacilityResidentIncident>(list).Select(i => i.FacilityResidentIncidentId).ToList();

        private static async Task<Element> Row<T>(Page page, Func<T, bool> match)
        {
            Element row = null;
            // The assignment inside the wait keeps the matched row. Rows is read afresh on every
            // poll, so a rebuild only delays the match.
            await Phone.Until(() => (row = Rows(page).FirstOrDefault(r => r.BindingContext is T item && match(item))) != null, "the row");
            return row;
        }

        private static Task<Element> Row(IncidentList list, int incidentId) => Row<FacilityResidentIncident>(list, i => i.FacilityResidentIncidentId == incidentId);

        /// <summary>
        /// Row buttons are RadBorders. The one whose texts include the caption is taken, and Single
        /// throws on zero or several matches.
        /// </summary>
        private static RadBorder Button(Element row, string text) => row.Descendants().OfType<RadBorder>().Single(b => b.Texts().Contains(text));

        // The control that goes with a caption: in the nearest layout around the caption that holds one,
        // the first after the caption, else the one before it (a check box left of its label).
        private static T Field<T>(Page page, string caption) where T : Element
        {
            var label = page.Descendants().OfType<Label>().First(l => l.Text == caption);
            // The scope widens one parent at a time, and the loop exits only when a scope holds a
            // T.
            for (var scope = label.Parent; ; scope = scope.Parent)
            {
                var all = scope.Descendants().ToList();
                var at = all.IndexOf(label);
                // For a check box left of its label, the list is [box, label, ...]: Skip(at) finds
                // no box from the label on, so Take(at).LastOrDefault picks the box before it. An
                // editor after the caption is found by the Skip branch.
                var found = all.Skip(at).OfType<T>().FirstOrDefault() ?? all.Take(at).OfType<T>().LastOrDefault();
                if (found != null)
                    return found;
            }
        }
    }
}
