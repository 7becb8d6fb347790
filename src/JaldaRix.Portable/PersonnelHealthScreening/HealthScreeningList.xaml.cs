/*
 * Shows one facility staff member's health screening records and lets the user open, add or print
 * them. The constructor fills the header labels and starts a background lookup of birth date and
 * age. It then builds the record object that every later reload goes through. OnAppearing,
 * pull-to-refresh and the Today checkbox all replace the list's items with GetRefreshedData.
 * Tapping a record opens the add/edit page, and tapping its print control downloads a PDF and
 * pushes a viewer. The BusyIndicator is switched on and off through the _isLoading setter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace JaldaRix.Portable.PersonnelHealthScreening
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HealthScreeningList:ContentPage
    {
        FacilityPersonnelDataService _dataService= new FacilityPersonnelDataService();
        FacilityPersonnelHealthScreeningDataService _healthScreeningDataService= new FacilityPersonnelHealthScreeningDataService();

        private int _facilityPersonnelId;
        private int _genericPersonnelId;

        private string _facilityPersonnelName;
        private string _position;
        public ListViewLoadOnDemandCollection Source { get; set; }


        public FacilityPersonnelHealthScreening _healthScreening { get; set; }

        /// <summary>
        /// Write-only flag that keeps the indicator's IsBusy and IsVisible in step, so it spins
        /// only while shown.
        /// </summary>
        private bool _isLoading
        {
            set
            {
                BusyIndicator.IsBusy = value;
                BusyIndicator.IsVisible= value;
            }
        }


        public HealthScreeningList(int facilityPersonnelId, string fullName, string positionName)
        {
            InitializeComponent();
            _facilityPersonnelId = facilityPersonnelId;
            // ToUpper needs non-null fullName and positionName.
            lblName.Text = _facilityPersonnelName = fullName.ToUpper();
            lblPosition.Text = _position = positionName.ToUpper();

            // LoadData is async void and is not awaited, so the constructor moves on while the
            // personnel lookup runs. BindLoadOnDemand has no await and completes before the
            // constructor returns. This sets _healthScreening before OnAppearing reads it.
            LoadData();
            BindLoadOnDemand();
        }

        private async void LoadData()
        {
            _isLoading = true;
            // The lookup runs on a worker thread, and the await resumes on the UI thread, so the
            // label writes below are allowed.
            GenericPersonnel personnel = await Task.Run(() =>
            {
                return _dataService.GetGenericPersonnelByFacilityPersonnelId(_facilityPersonnelId);
            });
            // Stored in a field, but not read elsewhere on this page.
            _genericPersonnelId = personnel.GenericPersonnelId;
            lblBirthDate.Text = personnel.StrBirthDate;
            lblAge.Text = personnel.Age;


            _isLoading = false;

        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            List<FacilityPersonnelHealthScreening> healthScreenings = await Task.Run(() =>
            {
                return _healthScreening.GetRefreshedData();
            });
            // Only a null result shows the no-record label. An empty list hides it and shows an
            // empty list. This assignment also replaces the load-on-demand Source with a plain
            // list.
            lblNoRecord.IsVisible = healthScreenings == null ? true : false;
            listView.ItemsSource = healthScreenings;
        }

        private async void BindLoadOnDemand()
        {

            _healthScreening = new FacilityPersonnelHealthScreening(_facilityPersonnelId);

            // The delegate returns each batch of items the list asks for. It blocks on
            // GetData().Result. It returns null both when the service gives null and when anything
            // throws, so failures do not reach the list.
            Source = new ListViewLoadOnDemandCollection(token =>
            {
                try
                {
                    List<FacilityPersonnelHealthScreening> apiResult = _healthScreening.GetData().Result;
                    if (apiResult != null)
                    {
                        // The label update is sent to the main thread because this delegate may
                        // run off it.
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                        {
                            lblNoRecord.IsVisible = (apiResult.Count == 0);
                        });

                        return apiResult;
                    }
                    else
                    {
                        return null;
                    }
                }
                catch
                {
                    return null;
                }
            });

            listView.ItemsSource = Source;
            // Reads the count right after the collection is built, before any batch has been asked
            // for in this method.
            lblNoRecord.IsVisible = (Source.Count == 0);
            // Stops any pull-to-refresh spinner still running.
            listView.EndRefresh();
        }

        private async void RefreshRequested(object sender, PullToRefreshRequestedEventArgs e)
        {
            List<FacilityPersonnelHealthScreening> healthScreenings = await Task.Run(() =>
            {
                return _healthScreening.GetRefreshedData();
            });

            lblNoRecord.IsVisible = healthScreenings == null ? true : false;
            listView.ItemsSource = healthScreenings;
            // Ends the spinner that the pull gesture started.
            listView.EndRefresh();
        }

        private async void ListView_ItemTapped(object sender, Telerik.XamarinForms.DataControls.ListView.ItemTapEventArgs e)
        {
            FacilityPersonnelHealthScreening healthScreening = e.Item as FacilityPersonnelHealthScreening;
            // Assumes MainPage is a MasterDetailPage and pushes onto its Detail stack so the menu
            // stays in place.
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new HealthScreeningAddEdit(healthScreening));
        }

        private async void Button_OnClicked(object sender, EventArgs e)
        {
            // Only FacilityPersonnelId is set, so the shared add/edit page gets a new, blank
            // record.
            FacilityPersonnelHealthScreening healthScreening = new FacilityPersonnelHealthScreening()
            {
                FacilityPersonnelId = _facilityPersonnelId,
            };
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new HealthScreeningAddEdit(healthScreening));
        }

        private async void chkToday_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            _isLoading = true;
            // Reloads with the same GetRefreshedData call as pull-to-refresh, with the busy
            // indicator around it.
            List<FacilityPersonnelHealthScreening> healthScreenings =  await Task.Run(() =>
            {
                return _healthScreening.GetRefreshedData();
            });
            lblNoRecord.IsVisible = healthScreenings == null ? true : false;
            listView.ItemsSource = healthScreenings;
            listView.EndRefresh();
            _isLoading = false;
        }

        private async void Print_OnTapped(object sender, EventArgs e)
        {
            _isLoading = true;
            // The print action can come from a Label or a RadBorder. Both carry the tapped
            // screening as their BindingContext.
            if (sender as Label != null)
            {
                var lblTap = sender as Label;
               
                FacilityPersonnelHealthScreening healthScreening = (FacilityPersonnelHealthScreening)lblTap.BindingContext;
                
                string getDownload = await Task.Run(()=>{
                    return _healthScreeningDataService.GetDownload(healthScreening.FacilityPersonnelHealthScreeningId);
                });

                // A null download is the failure signal. The busy flag is cleared before the early
                // return, because the final reset is skipped.
                if (getDownload == null)
                {
                    await DisplayAlert("", "error downloading file", "OK");
                    _isLoading = false;
               
                    return;
                }

                // The downloaded string goes straight to PDFViewer.
                await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PDFViewer(getDownload));
            }
            else
            {
                // Any sender that is not a Label is cast straight to RadBorder.
                var border = (Telerik.XamarinForms.Primitives.RadBorder)sender;
                FacilityPersonnelHealthScreening healthScreening = (FacilityPersonnelHealthScreening)border.BindingContext;

                string getDownload = await Task.Run(()=>{
                    return _healthScreeningDataService.GetDownload(healthScreening.FacilityPersonnelHealthScreeningId);
                });
		
                if (getDownload == null)
                {
                    await DisplayAlert("", "error downloading file", "OK");
                    _isLoading = false;
                    return;
                }

                await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PDFViewer(getDownload));
            }
            // Clears the indicator after either branch succeeds.
            _isLoading = false;

        }
    }
}
