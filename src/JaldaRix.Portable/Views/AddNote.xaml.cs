/*
 * Adds a progress note for one resident, either from typed free text or by tapping a predefined
 * pre-text entry. Pre-text entries are loaded in the background when the page is built, on
 * pull-to-refresh and when the pre-text tab is selected again. A null list sends the app back to
 * the login page. Both save paths look up the personnel id from the stored user id and call
 * AddProgressNote off the UI thread. They then raise OperationCompleted and pop the page. Any
 * exception shows a connection alert and leaves the page open.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddNote : ContentPage
    {
        GenericPersonnelDataService _genericPersonnelDataService = new GenericPersonnelDataService();
        ProgressNoteDataService _progressNoteDataService = new ProgressNoteDataService();
        /// <summary>
        /// Resident id from the constructor, passed as the first argument to every AddProgressNote
        /// call.
        /// </summary>
        int _facilityResidentId;
        public AddNote(string residentName, int residentId)
        {
            InitializeComponent();
            BusyIndicator.HeightRequest = DeviceDisplay.MainDisplayInfo.Height;
            _facilityResidentId = residentId;
            lblResident.Text = "Resident: " + residentName;
            // Not awaited, so the constructor returns while the pre-text list is still loading.
            LoadPreText();
        }

        public async Task LoadPreText()
        {
            BusyIndicator.IsBusy = true;
            try
            {
                var preTextList = await Task.Run(() =>
                {
                    return _progressNoteDataService.GetAllProgressNotePreText();
                });

                // A null list replaces the application's main page with Login instead of showing
                // an empty list.
                if (preTextList == null)
                {
                    Application.Current.MainPage = new Login();
                    return;
                }

                // An empty list shows the no-data label; any non-empty list hides it.
                lblNoDataTodo.IsVisible = preTextList.Count == 0;
                listPreText.ItemsSource = preTextList;
            }
            catch
            {
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }
            // Reached after a successful load or a caught exception.
            BusyIndicator.IsBusy = false;
        }

        public event EventHandler<EventArgs> OperationCompleted;
        private async void OnBtnActionClicked(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtFreeText.Text))
            {
                await DisplayAlert("Error", "Please add a note", "Ok");
                return;
            }

            BusyIndicator.IsBusy = true;
            BusyIndicator.IsVisible = true;
            try
            {
                // Reads "UserId" from the application properties. If the key is missing, the
                // exception is caught below and shown as the same connection alert.
                int _userId = Convert.ToInt32(Application.Current.Properties["UserId"]);
                var personnelId = await Task.Run(() =>
                {
                    return _genericPersonnelDataService.GetPersonnelIdByUserId(_userId);
                });

                var addProgressNote = await Task.Run(() =>
                {
                    // A free-text note passes 0 as the pre-text id and sends the text with leading
                    // and trailing spaces removed.
                    return _progressNoteDataService.AddProgressNote(
                            _facilityResidentId,
                            _userId,
                            0,
                            Convert.ToInt32(personnelId),
                            txtFreeText.Text.Trim(),
                            0);
                });

                // Subscribers are notified before the page is popped, while it is still on the
                // navigation stack.
                OperationCompleted?.Invoke(this, EventArgs.Empty);
                await Navigation.PopAsync(true);
            }
            catch
            {
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }
            BusyIndicator.IsBusy = false;
            BusyIndicator.IsVisible = false;
        }

        private async void ListPreText_Refresh(object sender, PullToRefreshRequestedEventArgs e)
        {
            await LoadPreText();
            // Stops the list's pull-to-refresh indicator after the reload has finished, whether or
            // not it succeeded.
            listPreText.EndRefresh(false);
        }

        private async void ListPreText_ItemTapped(object sender, ItemTapEventArgs e)
        {
            BusyIndicator.IsBusy = true;
            try
            {
                int _userId = Convert.ToInt32(Application.Current.Properties["UserId"]);
                var personnelId = await Task.Run(() =>
                {
                    return _genericPersonnelDataService.GetPersonnelIdByUserId(_userId);
                });

                var selectedPreText = e.Item as ProgressNote;
                var addProgressNote = await Task.Run(() =>
                {
                    // A tapped pre-text note sends the entry's pre-text id and an empty string in
                    // place of free text.
                    return _progressNoteDataService.AddProgressNote(
                            _facilityResidentId,
                            _userId,
                            selectedPreText.FacilityResidentProgressNotePretextId,
                            Convert.ToInt32(personnelId),
                            string.Empty,
                            0);
                });

                OperationCompleted?.Invoke(this, EventArgs.Empty);
                await Navigation.PopAsync(true);
            }
            catch
            {
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }
            BusyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Makes the tab handler ignore the first property change, because the constructor has
        /// already started a load.
        /// </summary>
        bool isFirstLoad = true;
        private void TabView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!isFirstLoad)
            {
                if (e.PropertyName == "SelectedItem")
                {
                    var selectedTab = tabData.SelectedItem as Telerik.XamarinForms.Primitives.TabViewItem;
                    // The pre-text tab is recognised only by an exact match on its header text.
                    if (selectedTab.HeaderText == "Pre Text Selection")
                    {
                        LoadPreText();
                    }
                }
            }
            else isFirstLoad = false;
        }
    }
}
