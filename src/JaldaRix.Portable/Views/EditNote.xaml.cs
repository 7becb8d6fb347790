/*
 * A Xamarin.Forms page that edits an existing progress note for a facility resident, either as
 * free text or by tapping one of a list of pre-texts. The constructor fills the labels and starts
 * loading the pre-text list. If the note has no pre-text, it switches to the second tab and fills
 * the text box. Saving, tapping a pre-text and deleting all follow the same path: look up the
 * personnel id for the stored UserId, call the note service on a background thread with the edited
 * note's id, raise OperationCompleted and pop the page. A failure shows a connection alert and
 * leaves the page open.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldaRix.Core.Service;
using JaldaRix.Core.Model;
using Xamarin.Essentials;


namespace JaldaRix.Portable.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditNote : ContentPage
    {
        private int _facilityResidentId;
        private ProgressNote _progressNote;
        private GenericPersonnelDataService _genericPersonnelDataService = new GenericPersonnelDataService();
        private ProgressNoteDataService _progressNoteDataService = new ProgressNoteDataService();

        /// <summary>
        /// The first PropertyChanged raised by the tab view is swallowed, whatever property it
        /// names. Only later tab changes reload the list.
        /// </summary>
        bool isFirstLoad = true;

        public EditNote(ProgressNote progressNote, int facilityResidentId, string residentName)
        {
            InitializeComponent();
            BusyIndicator.HeightRequest = DeviceDisplay.MainDisplayInfo.Height;
            _progressNote = progressNote;
            _facilityResidentId = facilityResidentId;
            lblResident.Text = "Resident: " + residentName;
            lblCurrentText.Text = "Note: " + progressNote.Description;
            // This call is not awaited, because a constructor cannot await. It runs until its
            // first await, and its errors are caught inside it.
            LoadPreText();

            if (String.IsNullOrEmpty(progressNote.PreText))
            {
                // The text box starts with the current description, so the user edits the note
                // rather than retyping it.
                tabData.SelectedItem = tabData.Items[1];
                txtFreeText.Text = progressNote.Description;
            }
        }

        public async Task LoadPreText()
        {
            BusyIndicator.IsBusy = true;
            BusyIndicator.IsVisible = true;
            try
            {

                List<ProgressNote> preTextList = await Task.Run(() => { return _progressNoteDataService.GetAllProgressNotePreText(); });

                // A null list is handled by replacing the whole app's main page with the login
                // page. The return skips the busy-indicator reset below.
                if (preTextList == null)
                { Application.Current.MainPage = new Login(); return; }


                // The empty-state label is shown only when the service returns zero items.
                lblNoDataTodo.IsVisible = preTextList.Count == 0;
                listPreText.ItemsSource = preTextList;
            }
            catch
            {
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }
            BusyIndicator.IsBusy = false;
            BusyIndicator.IsVisible = false;
        }

        public event EventHandler<EventArgs> OperationCompleted;
        private async void OnBtnActionClicked(object sender, EventArgs e)
        {
            // Empty or whitespace-only text is rejected before any service call is made.
            if (String.IsNullOrWhiteSpace(txtFreeText.Text))
            {
                await DisplayAlert("Error", "Please add a note", "Ok");
                return;
            }

            BusyIndicator.IsBusy = true;

            try
            {
                // If the UserId key is missing, the dictionary indexer throws. The catch below
                // then reports it as a connection error.
                int _userId = Convert.ToInt32(Application.Current.Properties["UserId"]);
                var personnelId = await Task.Run(() => { return _genericPersonnelDataService.GetPersonnelIdByUserId(_userId); });
                // The pre-text id is passed as 0 and the text is trimmed. The last argument is the
                // id of the note being edited.
                await Task.Run(() => { return _progressNoteDataService.AddProgressNote(_facilityResidentId, _userId, 0, Convert.ToInt32(personnelId), txtFreeText.Text.Trim(), _progressNote.FacilityResidentProgressNoteId); });

                // The event is raised before the page is popped, so subscribers can refresh while
                // this page is still on the stack.
                OperationCompleted?.Invoke(this, EventArgs.Empty);

                await Navigation.PopAsync(true);

            }
            catch
            {
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }
            BusyIndicator.IsBusy = false;
        }

        private async void ListPreText_Refresh(object sender, Telerik.XamarinForms.DataControls.ListView.PullToRefreshRequestedEventArgs e)
        {
            await LoadPreText();
            // EndRefresh is called only after the reload finishes, which stops the pull-to-refresh
            // spinner.
            listPreText.EndRefresh(false);
        }

        private async void ListPreText_ItemTapped(object sender, Telerik.XamarinForms.DataControls.ListView.ItemTapEventArgs e)
        {
            BusyIndicator.IsBusy = true;

            try
            {
                int _userId = Convert.ToInt32(Application.Current.Properties["UserId"]);
                var personnelId = await Task.Run(() => { return _genericPersonnelDataService.GetPersonnelIdByUserId(_userId); });

                var selectedPreText = e.Item as ProgressNote;

                // For the pre-text path, the tapped item's pre-text id is passed with an empty
                // description, the reverse of the free-text save.
                await Task.Run(() => { return _progressNoteDataService.AddProgressNote(_facilityResidentId, _userId, selectedPreText.FacilityResidentProgressNotePretextId, Convert.ToInt32(personnelId), String.Empty, _progressNote.FacilityResidentProgressNoteId); });

                OperationCompleted?.Invoke(this, EventArgs.Empty);

                await Navigation.PopAsync(true);
            }
            catch
            {
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }
            BusyIndicator.IsBusy = false;
        }

        private void TabView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!isFirstLoad)
            {
                // The tab is matched by its literal header text, so renaming that header in the
                // XAML stops the reload.
                if (e.PropertyName == "SelectedItem" && (tabData.SelectedItem as Telerik.XamarinForms.Primitives.TabViewItem).HeaderText == "Pre Text Selection")
                {
                    LoadPreText();
                }
            }
            else
            {
                isFirstLoad = false;
            }

        }

        private async void Button_OnClicked(object sender, System.EventArgs e)
        {
            BusyIndicator.IsBusy = true;

            try
            {
                int _userId = Convert.ToInt32(Application.Current.Properties["UserId"]);
                var personnelId = await Task.Run(() => { return _genericPersonnelDataService.GetPersonnelIdByUserId(_userId); });
                // Delete takes the same arguments as save. The null-conditional Trim lets it run
                // even when the text box is empty.
                await Task.Run(() => { return _progressNoteDataService.DeleteProgressNote(_facilityResidentId, _userId, 0, Convert.ToInt32(personnelId), txtFreeText.Text?.Trim(), _progressNote.FacilityResidentProgressNoteId); });

                OperationCompleted?.Invoke(this, EventArgs.Empty);

                await Navigation.PopAsync(true);

            }
            catch
            {
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }
            BusyIndicator.IsBusy = false;
        }
    }
}
