/*
 * Shows one resident's profile header and serves as a hub that opens other pages about that
 * resident. The constructor fills the header labels and keeps the resident's details in fields.
 * Each tap handler pushes a page onto the detail navigation stack of the app's main
 * MasterDetailPage, passing along those stored details. Two of the handlers first fetch a document
 * address on a background task and open it in a PDF viewer, with the busy indicator shown while
 * they work. Handlers that need a facility read the "FacilityId" entry from the application
 * properties, so that entry must be set before those taps.
 */
using System;
using JaldaRix.Core.Service;
using JaldaRix.Portable.Franchisee.ResidentProfile;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PageFranResidentView : ContentPage
	{

		ActivityLogDataService _service = new ActivityLogDataService();
        private FacilityResidentDataService _residentDataService = new FacilityResidentDataService();
        private ProgressNoteDataService _progressNoteDataService = new ProgressNoteDataService();
        private int _residentId;
        private string _residentName;
        private string _strBirthDate;
        private int _age;
        private string _strAdmittedDate;
        public string _publicImagePath;
        private bool isInitialized;
        private bool isFirstLoad = true;
        private bool isDownloading = true;

        public Action<ContentPage> PushPage;
        public PageFranResidentView(int residentId,string strBirthDate,int age,string strAdmittedDate,string publicImagePath,string residentName)
		{
			InitializeComponent ();

            _residentName = residentName;

            // new Uri throws for a null or relative string, so publicImagePath must be an absolute
            // address.
            imgProfile.Source = ImageSource.FromUri(new Uri(publicImagePath));
			// Only the label is upper-cased; the stored name keeps its casing for the pages opened
			// later.
			lblName.Text = residentName.ToUpper();
			lblBirthDate.Text = strBirthDate;
			lblAge.Text = age.ToString();
			lblDateAdmitted.Text = strAdmittedDate;

			// These fields let every tap handler hand the same resident details to the page it
			// opens.
			_residentId = residentId;
			_strBirthDate = strBirthDate;
            _age = age;
			_strAdmittedDate = strAdmittedDate;
			_publicImagePath = publicImagePath;

        }


        /// <summary>
        /// The lookup runs on a thread-pool task so the page keeps responding while it waits. A
        /// null result shows an alert, and the busy indicator is cleared before the early return so
        /// it does not stay on.
        /// </summary>
        private async void imgFaceSheet_OnTapped(object sender, EventArgs e)
        {
            BusyIndicator.IsBusy = true;

            var uri = await System.Threading.Tasks.Task.Run(() => _residentDataService.GetDownloadFacesheet(_residentId));

            if (uri == null)
            {
                await DisplayAlert("", "error downloading file", "OK");
                BusyIndicator.IsBusy = false;
                return;
            }

            // The cast throws InvalidCastException unless the main page is a MasterDetailPage.
            // Pushing onto Detail keeps the master menu in place.
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new PDFViewer(uri));


            // The busy indicator stays on until the viewer has been pushed.
            BusyIndicator.IsBusy = false;

        }

        private async void imgADL_OnTapped(object sender, EventArgs e)
        {
            // The ADL page receives the same six values the constructor stored.
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new PageFranADL(_residentId, _strBirthDate, _age, _strAdmittedDate, _publicImagePath, _residentName));


        }

        private async void imgProgressNote_OnTapped(object sender, EventArgs e)
        {

           await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new PageProgressDownload(_residentId, _residentName));


        }

        private async void imgDead_OnTapped(object sender, EventArgs e)
        {
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new DeathReport.PageDeathReport(_residentId, _residentName, _strBirthDate, _age));
        }

        private async void imgDischarge_OnTapped(object sender, EventArgs e)
        {
            // Application properties must already hold FacilityId, or the indexer throws.
            // Convert.ToInt32 accepts the stored value whether it is a number or a numeric string.
            int facilityId = Convert.ToInt32(Xamarin.Forms.Application.Current.Properties["FacilityId"]);

            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new Discharge.DischargeList(facilityId, _residentId, _strBirthDate, _age, _strAdmittedDate, _publicImagePath, _residentName));
        }

        private async void imgDocuments_OnTapped(object sender, EventArgs e)
        {
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new PageResidentDoc(_residentId, _strBirthDate, _age, _strAdmittedDate, _publicImagePath, _residentName));

        }

        private async void imgInvoices_OnTapped(object sender, EventArgs e)
        {
            int facilityId = Convert.ToInt32(Xamarin.Forms.Application.Current.Properties["FacilityId"]);

            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new Invoice.PageInvoiceByResident(facilityId, _residentId, _strBirthDate, _age, _strAdmittedDate, _publicImagePath, _residentName));

        }

        private async void imgMedicine_OnTapped(object sender, EventArgs e)
        {

            BusyIndicator.IsBusy = true;
            // The emergency document also needs the facility id, which is read inside the
            // background task.
            var uri = await System.Threading.Tasks.Task.Run(() => _residentDataService.GetDownloadEmergency(_residentId, Convert.ToInt32(Application.Current.Properties["FacilityId"])));
            if (uri == null)
            {
                await DisplayAlert("", "error downloading file", "OK");
                BusyIndicator.IsBusy = false;
                return;
            }

            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new PDFViewer(uri));

            BusyIndicator.IsBusy = false;

        }


        private async void imgEdit_OnTapped(object sender, EventArgs e)
        {
            // The edit page receives the header values that were current when this page was built.
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new PageFranResidentEdit(_residentId, _strBirthDate, _age, _strAdmittedDate, _publicImagePath, _residentName));

        }
    }
}
