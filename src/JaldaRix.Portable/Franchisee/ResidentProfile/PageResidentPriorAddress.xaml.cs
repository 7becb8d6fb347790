/*
 * Shows and edits a resident's prior address on a Xamarin.Forms page. The constructor fills the
 * header labels, keeps the passed values and starts LoadData without awaiting it. LoadData reads
 * the resident and the list of states, then fills the state picker and the text fields. The update
 * button builds a FacilityResident from those fields, posts it, and either reports an error or
 * confirms and pops the page.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee.ResidentProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageResidentPriorAddress : ContentPage
    {
        private int _residentId;
        private FacilityResidentDataService _dataService = new FacilityResidentDataService();
        private FacilityDataService _dataServiceFacility = new FacilityDataService();
        private string _residentName;
        private string _strBirthDate;
        private int _age;
        private string _strAdmittedDate;
        private bool _firstLoad = true;
        public string _publicImagePath;

        public PageResidentPriorAddress(int residentId, string strBirthDate, int age, string strAdmittedDate, string publicImagePath, string residentName)
        {
            InitializeComponent();

            _residentName = residentName;
            lblName.Text = residentName.ToUpper();
            lblBirthDate.Text = strBirthDate;
            lblAge.Text = age.ToString();

            _residentId = residentId;
            _strBirthDate = strBirthDate;
            _age = age;
            _strAdmittedDate = strAdmittedDate;
            _publicImagePath = publicImagePath;

            // LoadData is async void, so the constructor returns before the data arrives, and the
            // fields stay empty until the loads finish.
            LoadData();
        }

        private async void LoadData()
        {
            BusyIndicator.IsBusy = true;
            // The two fetches run one after the other, not in parallel, and the busy indicator
            // stays on until both finish.
            var details = await Task.Run(() => _dataService.GetResidentByResidentId(_residentId));
            var states = await Task.Run(() => _dataServiceFacility.GetAllStates());

            DdlState.ItemsSource = states;
            DdlState.ItemDisplayBinding = new Binding("LongName");
            if (!string.IsNullOrEmpty(details.State))
            {
                // The state is matched by LongName, ignoring case. SingleOrDefault leaves the
                // picker unselected when no state matches and throws if two states share the name.
                DdlState.SelectedItem = states.SingleOrDefault(i => i.LongName?.ToLower() == details.State.ToLower());
            }

            TxtStreet.Text = details.Address;
            TxtCity.Text = details.City;
            TxtZip.Text = details.ZipCode;
            TxtAPT.Text = details.Apt;
            TxtReason.Text = details.ReasonForLeavingFacility;
            TxtAddressPrior.Text = details.AddressPriorToAdmission;

            BusyIndicator.IsBusy = false;
        }

        private async void BtnUpdate_OnClicked(object sender, EventArgs e)
        {
            BusyIndicator.IsBusy = true;
            FacilityResident resident = new FacilityResident();
            // The "UserId" key must exist in Application.Current.Properties, or the indexer
            // throws.
            resident.UpdatedById = Convert.ToInt32(Application.Current.Properties["UserId"]);
            resident.FacilityResidentId = _residentId;
            resident.Address = TxtStreet.Text;
            // With no state selected, State is sent as null.
            resident.State = ((State)DdlState.SelectedItem)?.LongName;
            resident.City = TxtCity.Text;
            resident.ZipCode = TxtZip.Text;
            resident.Apt = TxtAPT.Text;
            resident.ReasonForLeavingFacility = TxtReason.Text;
            resident.AddressPriorToAdmission = TxtAddressPrior.Text;

            var result = await _dataService.PostUpdateResidentPriorAddress(resident);
            // A non-empty result counts as failure; only an empty one shows success and navigates
            // back.
            if (result.Any())
            {
                await DisplayAlert("Error!", "Error updating profile - prior address", "Ok");
            }
            else
            {
                await DisplayAlert("Success!", "Profile - Prior Address Updated", "Ok");
                await Navigation.PopAsync();
            }
            BusyIndicator.IsBusy = false;
        }
    }
}
