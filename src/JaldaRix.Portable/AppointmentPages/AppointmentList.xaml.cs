/*
 * Shows a facility's appointments in a Telerik list view that loads more items on demand, with a
 * label for when there are no records. The constructor reads the facility name and id from the
 * application properties and builds the first load-on-demand source. OnAppearing, pull-to-refresh
 * and the today checkbox each replace that source with freshly fetched data plus GetData for
 * further pages. All of them share the one _appointment instance, whose IsToday flag follows the
 * checkbox. Tapping an item or the button pushes the add/edit page.
 */
using JaldaRix.Core.Model;
using JaldaRix.Portable.ViewModel;
using System;
using System.Threading.Tasks;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.AppointmentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentList : ContentPage
    {
        public ListViewLoadOnDemandCollection Source { get; set; }

        public FacilityResidentAppointment _appointment { get; set; }

        /// <summary>
        /// Write-only: setting it shows or hides the busy indicator in one step.
        /// </summary>
        private bool _isLoading
        {
            set { BusyIndicator.IsBusy = value; BusyIndicator.IsVisible = value; }
        }

        public AppointmentList()
        {
            InitializeComponent();
            // Both "FacilityName" and "FacilityId" must already be in
            // Application.Current.Properties when this page is constructed.
            lblName.Text = Application.Current.Properties["FacilityName"].ToString();
            BindLoadOnDemand();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            var data = await Task.Run(() => _appointment.GetRefreshedData());
            // Only a null result shows the label here, while the load-on-demand callback also
            // shows it for an empty list.
            lblNoRecord.IsVisible = data == null;
            listView.ItemsSource = LoadOnDemand.Create(data, _appointment.GetData);
            listView.EndRefresh(false);
        }

        private void BindLoadOnDemand()
        {
            _appointment = new FacilityResidentAppointment(Convert.ToInt32(Application.Current.Properties["FacilityId"]));
            _appointment.IsToday = false;
            Source = new ListViewLoadOnDemandCollection(token =>
            {
                try
                {
                    // .Result blocks this callback until GetData finishes, and any exception it
                    // raises falls to the catch below, which returns null.
                    var apiResult = _appointment.GetData().Result;
                    if (apiResult != null)
                    {
                        // The label change is posted to the main thread, whichever thread runs
                        // this callback.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            lblNoRecord.IsVisible = apiResult.Count == 0;
                        });
                        return apiResult;
                    }

                    return null;
                }
                catch
                {
                    return null;
                }
            });

            listView.ItemsSource = Source;
            // Checked right after construction, before the list has requested any items.
            lblNoRecord.IsVisible = Source.Count == 0;
            listView.EndRefresh(false);
        }

        private async void RefreshRequested(object sender, PullToRefreshRequestedEventArgs e)
        {
            var data = await Task.Run(() => _appointment.GetRefreshedData());
            lblNoRecord.IsVisible = data == null;
            listView.ItemsSource = LoadOnDemand.Create(data, _appointment.GetData);
            listView.EndRefresh(false);
        }

        private async void ListView_ItemTapped(object sender, ItemTapEventArgs e)
        {
            var appointment = e.Item as FacilityResidentAppointment;
            // Requires the main page to be a MasterDetailPage; the page is pushed onto its Detail
            // navigation stack.
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new AppointmentAddEdit(appointment));
        }

        private async void Button_OnClicked(object sender, EventArgs e)
        {
            // A new appointment starts two days from now.
            var appointment = new FacilityResidentAppointment { AppointmentDate = DateTime.Now.AddDays(2) };
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new AppointmentAddEdit(appointment));
        }

        private async void chkToday_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            _isLoading = true;
            // The flag stays set on the shared instance, so later refreshes and on-demand pages
            // use the same value.
            _appointment.IsToday = chkToday.IsChecked;
            var data = await Task.Run(() => _appointment.GetRefreshedData());
            lblNoRecord.IsVisible = data == null;
            listView.ItemsSource = LoadOnDemand.Create(data, _appointment.GetData);
            listView.EndRefresh(false);
            _isLoading = false;
        }
    }
}
