/*
 * Lets the user pick a date range for one resident, fetches a report address for that range on a
 * background task and opens it in a PDF viewer. The click handler turns the picked dates into
 * whole-day bounds, reads the facility id from application properties and calls the overridable
 * GetDownload. A null address shows an error alert instead of navigating.
 */
using System;
using System.Threading.Tasks;
using JaldaRix.Core.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageProgressDownload : ContentPage
    {
        private readonly FacilityResidentDataService _residentDataService = new FacilityResidentDataService();

        private int _residentId;
        public event EventHandler<EventArgs> OperationCompleted;

        public PageProgressDownload(int residentId, string residentName)
        {
            InitializeComponent();
            lblName.Text = residentName;
            // Both pickers start on today, so the default range is the current day only.
            dtpDateFrom.Date = DateTime.Now;
            dtpDateTo.Date = DateTime.Now;
            _residentId = residentId;
        }

        private async void BtnDownload_Clicked(object sender, EventArgs e)
        {
            BusyIndicator.IsBusy = true;

            // Adding 12:00 AM and 11:59 PM makes the range cover both chosen days in full. The "d"
            // format writes the short date of the current culture.
            string dateFrom = dtpDateFrom.Date.Value.ToString("d") + " 12:00 AM";
            string dateTo = dtpDateTo.Date.Value.ToString("d") + " 11:59 PM";
            // The FacilityId key must already be in application properties, or the indexer throws
            // before the download starts.
            string url = await Task.Run(() => GetDownload(_residentId, dateFrom, dateTo, Convert.ToInt32(Application.Current.Properties["FacilityId"])));

            if (url == null)
            {
                await this.DisplayAlert("", "error downloading file", "OK");
                // The busy indicator is cleared on this path too, because the early return skips
                // the reset at the end.
                BusyIndicator.IsBusy = false;
                return;
            }
            await Navigation.PushAsync(new PDFViewer(url));

            BusyIndicator.IsBusy = false;
        }

        // The report this page downloads; PageADLDownload asks for the ADL one.
        protected virtual Task<string> GetDownload(int residentId, string dateFrom, string dateTo, int facilityId)
        {
            return _residentDataService.GetDownloadProgressNote(residentId, dateFrom, dateTo, facilityId);
        }
    }
}
