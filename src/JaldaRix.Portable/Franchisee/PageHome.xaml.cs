/*
 * Shows the franchisee's current facility name and opens feature pages when its tiles are tapped.
 * The constructor reads the facility name and id from Application.Current.Properties, so both keys
 * must be set before the page is built. Most tap handlers push a new page onto the Detail
 * navigation stack of the app's MasterDetailPage.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageHome : ContentPage
    {
        /// <summary>
        /// Read once in the constructor; a later facility change does not update it on this
        /// instance.
        /// </summary>
        public int _facilityId;
        public PageHome()
        {
            InitializeComponent();

            // The Properties indexer throws if the key is absent.
            lblFacility.Text = Xamarin.Forms.Application.Current.Properties["FacilityName"].ToString().ToUpper();

            // Long names are cut to 27 characters plus "...", so a 40-character name shows as 30
            // characters.
            if (lblFacility.Text.Length > 27)
            {
                lblFacility.Text = lblFacility.Text.Substring(0, 27) + "...";
            }

            // Convert.ToInt32 accepts a stored int or numeric string; a null value gives 0.
            _facilityId = Convert.ToInt32(Xamarin.Forms.Application.Current.Properties["FacilityId"]);
        }

        private async void ChangeFacility_OnTapped(object sender, EventArgs e)
        {
            // If MainPage is not a MasterDetailPage, the as-cast gives null and this line throws.
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageFranFacilityChange());
        }

        private async void imgResidents_OnTapped(object sender, EventArgs e)
        {
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageFranResidents());
        }   
        
        private async void imgResidentsInactive_OnTapped(object sender, EventArgs e)
        {
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageFranResidentsInactive());
        }

        private async void imgPersonnels_OnTapped(object sender, EventArgs e)
        {
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageFranPersonnels());
        }

        private void imgInvoices_OnTapped(object sender, EventArgs e)
        {
        }

        private void imgDocuments_OnTapped(object sender, EventArgs e)
        {
        }

        private async void imgReports_OnTapped(object sender, EventArgs e)
        {

            // The incident list is scoped to the facility id read at construction.
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new Incident.IncidentList(_facilityId));
        }

        private async void imgCalendar_OnTapped(object sender, EventArgs e)
        {
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new Events.CalendarMain());
        }

        private async void imgAppointment_OnTapped(object sender, EventArgs e)
        {
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new AppointmentPages.AppointmentList());
        }

        private async void imgEvent_OnTapped(object sender, EventArgs e)
        {
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new EventPages.EventList());
        }
    }
}
