/*
 * Shows and edits one resident's insurance, guarantor and physician details in a Xamarin.Forms
 * page. The constructor stores the passed-in resident data, fills the header labels and starts
 * LoadData, which fetches the resident record and copies its fields into the entry controls. The
 * update handler copies those entries back into a new FacilityResident and posts it. The busy
 * indicator is shown around each of these two server calls.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JaldaRix.Core.Service;
using Telerik.XamarinForms.Input;
using JaldaRix.Core.Model;
using RestSharp;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee.ResidentProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageResidentInsurance : ContentPage
    {

        FacilityResidentDataService _dataService = new FacilityResidentDataService();
        FacilityDataService _dataServiceFacility = new FacilityDataService();

        bool _firstLoad = true;

        /// <summary>
        /// Values handed in by the constructor; _residentId keys both the load and the update.
        /// </summary>
        private int _residentId;
        private string _residentName;
        private string _strBirthDate;
        private int _age;
        private string _strAdmittedDate;
        public string _publicImagePath;

        public PageResidentInsurance(int residentId, string strBirthDate, int age, string strAdmittedDate, string publicImagePath, string residentName)
        {
            InitializeComponent();

            this._residentName = residentName;
            // residentName must not be null, because ToUpper is called on it.
            lblName.Text = residentName.ToUpper();

            lblBirthDate.Text = strBirthDate;
            lblAge.Text = age.ToString();

            this._residentId = residentId;
            this._strBirthDate = strBirthDate;
            this._age = age;
            this._strAdmittedDate = strAdmittedDate;
            this._publicImagePath = publicImagePath;

            // LoadData is async void, so the constructor returns before the entries are filled;
            // they appear once the fetch completes.
            LoadData();
            
        }

        async void LoadData()
        {
            BusyIndicator.IsBusy = true;

            // Task.Run keeps the synchronous lookup off the UI thread, and the await resumes on
            // the UI context so the controls below can be set.
            var data = await Task.Run(() => _dataService.GetResidentByResidentId(_residentId));

            TxtInsurance1.Text = data.Insurance1Name;
            TxtInsurance2.Text = data.Insurance2Name;
            TxtInsurance1ID.Text = data.Insurance1No;
            TxtInsurance2ID.Text = data.Insurance2No;
            TxtGuarantorName.Text = data.GuarantorName;
            TxtGuarantorAddress.Text = data.GuarantorAddress;
            TxtMD.Text = data.PhysicianName;
            TxtMDAddress.Text = data.PhysicianAddress;
            TxtMDPhone.Text = data.PhysicianPhone;

            BusyIndicator.IsBusy = false;
        }

        private async void BtnUpdate_OnClicked(object sender, EventArgs e)
        {
            BusyIndicator.IsBusy = true;

            // A fresh object carries only the id, the updater and the nine edited fields; its
            // other properties keep their defaults.
            FacilityResident data = new FacilityResident();

            // The "UserId" key must already be in Application.Current.Properties, because the
            // indexer throws when the key is absent.
            data.UpdatedById = Convert.ToInt32(Application.Current.Properties["UserId"]);
            data.FacilityResidentId = this._residentId;


            data.Insurance1Name = TxtInsurance1.Text;
            data.Insurance1No = TxtInsurance1ID.Text;
            data.Insurance2Name = TxtInsurance2.Text;
            data.Insurance2No = TxtInsurance2ID.Text;
            data.GuarantorName = TxtGuarantorName.Text;
            data.GuarantorAddress = TxtGuarantorAddress.Text;
            data.PhysicianName = TxtMD.Text;
            data.PhysicianAddress = TxtMDAddress.Text;
            data.PhysicianPhone = TxtMDPhone.Text;
            
            var error = await _dataService.PostUpdateResidentInsurance(data);

            // Any element in the returned collection counts as failure, and the page stays open so
            // the user can retry.
            if (error.Any())
                await DisplayAlert("Error!", "Error updating profile - insurance", "Ok");
            else
            {
                await DisplayAlert("Success!", "Profile - Insurance Updated", "Ok");
                // Success closes the page by popping it from the navigation stack.
                await Navigation.PopAsync();
            }
                

            BusyIndicator.IsBusy = false;
        }

    }
}
