/*
 * The page that lists the current facility's events, with a box that limits the list to today. A
 * load runs at construction, on pull-to-refresh and whenever the box changes. Each load builds a
 * new FacilityEvent, fetches its first page off the UI thread and hands it to a load-on-demand
 * source. _event marks the newest load, so a load that finishes after a newer one has started
 * drops its result.
 */
using JaldaRix.Core.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JaldaRix.Portable.ViewModel;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.EventPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventList : ContentPage
    {
        public ListViewLoadOnDemandCollection Source { get; set; }

        private FacilityEvent _event;

        /// <summary>
        /// Setter only: shows or hides the busy indicator and sets its busy state together.
        /// </summary>
        private bool _isLoading
        {
            set { BusyIndicator.IsBusy = value; BusyIndicator.IsVisible = value; }
        }

        public EventList()
        {
            InitializeComponent();
            // FacilityName must be in the application properties; a missing key throws here.
            lblName.Text = Application.Current.Properties["FacilityName"].ToString();
            LoadData();
        }

        // A fresh model each load: its first page is fetched here, the list asks it for each further page.
        private async void LoadData()
        {
            _isLoading = true;

            var facilityEvent = new FacilityEvent(Convert.ToInt32(Application.Current.Properties["FacilityId"]));
            facilityEvent.IsToday = chkToday.IsChecked;
            _event = facilityEvent;

            List<FacilityEvent> data;
            try
            {
                data = await Task.Run(() => facilityEvent.GetRefreshedData());
            }
            catch
            {
                // Any failure counts as no data, so the page shows its no-record label instead of
                // throwing from the async void method.
                data = null;
            }

            if (facilityEvent != _event)
            {
                // A later load (refresh or the today box) has taken over.
                return;
            }

            Source = LoadOnDemand.Create(data, facilityEvent.GetData);
            lblNoRecord.IsVisible = data == null;
            listView.ItemsSource = Source;
            listView.EndRefresh(false);
            _isLoading = false;
        }

        private void RefreshRequested(object sender, PullToRefreshRequestedEventArgs e)
        {
            LoadData();
        }

        private void chkToday_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            LoadData();
        }
    }
}
