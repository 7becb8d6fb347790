/*
 * Shows a resident's name, birth date and age on a death report page and lets the user download
 * the report and open it in a PDF viewer. The constructor fills the labels, stores the values and
 * then calls GetData. DownloadPDF reads the id from _deathReport, shows the busy indicator while
 * the file is fetched and pushes the viewer page when a file location comes back.
 */
using System;
using System.Threading.Tasks;
using JaldaRix.Core.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee.DeathReport {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageDeathReport : ContentPage {
        private int _residentId;
        private string _residentName;
        private string _strBirthDate;
        private int _age;
        private string _strAdmittedDate;
        public string _publicImagePath;
        private FacilityDataService _dataServiceFacility = new FacilityDataService();
        private JaldaRix.Core.Model.DeathReport _deathReport;
        private DeathReportDataService _deathReportDataService = new DeathReportDataService();

        public PageDeathReport(int residentId, string residentName, string strBirthDate, int age) {
            InitializeComponent();

            this._residentName = residentName;
            // Only the label is upper-cased; the stored name keeps its original case.
            lblName.Text = residentName.ToUpper();
            lblBirthDate.Text = strBirthDate;
            lblAge.Text = age.ToString();

            _residentId = residentId;
            _strBirthDate = strBirthDate;
            _age = age;

            GetData();
        }

        private async void BtnDownloadPDF_OnClicked(object sender, EventArgs e) {
            DownloadPDF();
        }

        private async void DownloadPDF() {
            try {
                BusyIndicator.IsBusy = true;
                BusyIndicator.IsVisible = true;

                // Task.Run keeps the service call off the UI thread, and the await resumes on the
                // UI thread for the alerts and navigation.
                var fileUrl = await Task.Run(()
                    => _deathReportDataService.GetDownload(
                        _deathReport.FacilityResidentDeathReportId));

                if (fileUrl == null) {
                    await DisplayAlert("", "error downloading file", "OK");
                    BusyIndicator.IsBusy = false;
                    return;
                }

                // The page is pushed onto the Detail stack of the main MasterDetailPage. If
                // MainPage is not one, the cast yields null and the exception lands in the catch
                // below.
                await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(
                    new PDFViewer(fileUrl));
                BusyIndicator.IsBusy = false;
                BusyIndicator.IsVisible = false;
            }
            catch (Exception) {
                // Any failure, including _deathReport not being loaded yet, ends with the same
                // alert and hides the indicator.
                await DisplayAlert("", "error downloading file", "OK");
                BusyIndicator.IsBusy = false;
                BusyIndicator.IsVisible = false;
            }
        }
    }
}
