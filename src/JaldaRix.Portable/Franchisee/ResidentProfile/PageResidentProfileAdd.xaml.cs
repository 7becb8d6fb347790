/*
 * Adds a new facility resident from a form page. The constructor starts an unawaited load of the
 * pharmacy picker. Three switch handlers color their switch green when on and red when off,
 * sharing one first-event flag. The save handler checks the names, builds a FacilityResident from
 * the controls and the stored user and facility ids, and posts it. A numeric reply is taken as the
 * new resident's id, which is fetched and shown in the resident view after this page is popped;
 * any other non-empty reply is shown as an error.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee.ResidentProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageResidentProfileAdd : ContentPage
    {     
        /// <summary>
        /// Never assigned in this page, so it stays 0 and a new record is always posted with id 0.
        /// </summary>
        int _residentId;
        string _residentName;
        string _strBirthDate;
        int _age;
        string _strAdmittedDate;
        public string _publicImagePath;
        FacilityResidentDataService _dataService = new FacilityResidentDataService();
        /// <summary>
        /// Shared by all three switch handlers: whichever toggle event fires first is skipped, and
        /// the other two handlers then color every event.
        /// </summary>
        bool _firstLoad = true;

        public PageResidentProfileAdd()
        {
          
            InitializeComponent();
           
            // LoadData is async void and not awaited, so the page can show before the picker is
            // filled.
            LoadData();
        }

        async void LoadData()
        {
            try
            {
                // The fetch runs on a worker thread; after the await the picker is set on the
                // page's context.
                var pharmacyList = await Task.Run(() => _dataService.GetAllPharma());
                DDlPharama.ItemsSource = pharmacyList;
                DDlPharama.ItemDisplayBinding = new Binding("PharmacyName");
                // This sets the default sex; the save handler later reads this selection as a
                // string.
                DdlSex.SelectedItem = "Male";
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }
        }

        private void SwitchPOE_OnToggled(object sender, ToggledEventArgs e)
        {
            // Clears the shared flag and returns, so the first event leaves the switch's colors
            // unchanged.
            if (_firstLoad == true)
            {
                _firstLoad = false;
                return;
            }

            if (SwitchPOE.IsToggled == true)
            {
                SwitchPOE.OnColor = Color.Green;
                SwitchPOE.ThumbColor = Color.Green;
            }
            else
            {
                SwitchPOE.OnColor = Color.Red;
                SwitchPOE.ThumbColor = Color.Red;
            }
        }

        private void SwitchALW_OnToggled(object sender, ToggledEventArgs e)
        {
            if (_firstLoad == true)
            {
                _firstLoad = false;
                return;
            }

            if (SwitchALW.IsToggled == true)
            {
                SwitchALW.OnColor = Color.Green;
                SwitchALW.ThumbColor = Color.Green;
            }
            else
            {
                SwitchALW.OnColor = Color.Red;
                SwitchALW.ThumbColor = Color.Red;
            }
        }

        private void SwitchContact_OnToggled(object sender, ToggledEventArgs e)
        {
            if (_firstLoad == true)
            {
                _firstLoad = false;
                return;
            }

            if (SwitchContact.IsToggled == true)
            {
                SwitchContact.OnColor = Color.Green;
                SwitchContact.ThumbColor = Color.Green;
            }
            else
            {
                SwitchContact.OnColor = Color.Red;
                SwitchContact.ThumbColor = Color.Red;
            }
        }

        private async void BtnUpdate_OnClicked(object sender, System.EventArgs e)
        {

            // Returns before the busy indicator is set, so no reset is needed on this path.
            if(string.IsNullOrEmpty(TxtFirstName.Text) || string.IsNullOrEmpty(TxtLastName.Text))
            {
                await DisplayAlert("Error", "First Name and Last Name are required", "Ok");
                return;
            }
            try
            {
                this.BusyIndicator.IsBusy = true;
                FacilityResident addModel = new FacilityResident();
                addModel.FacilityResidentId = _residentId ;
                // A missing key throws and lands in the catch; a null value converts to 0.
                addModel.UpdatedById = Convert.ToInt32(Application.Current.Properties["UserId"]);
                addModel.FirstName = TxtFirstName.Text;
                addModel.LastName = TxtLastName.Text;
                addModel.MiddleName = TxtMiddleName.Text;
                addModel.BirthDate = dtpDateOfBirth.Date;
                // SelectedIndex below 0 means nothing is picked, which is stored as an empty
                // string.
                addModel.MaritalStatus = DdlMarital.SelectedIndex >= 0 ? DdlMarital.SelectedItem.ToString() : string.Empty;
                // True only when the selection is exactly "Male"; any other option gives false.
                addModel.IsMale = DdlSex.SelectedItem.ToString()== "Male";
                addModel.Height = TxtHeight.Text;
                addModel.Weight = TxtWeight.Text;
                addModel.AddressForwarding = TxtForwardingAddress.Text;
                // Address takes the same value as the forwarding address.
                addModel.Address = addModel.AddressForwarding;
                addModel.Race = TxtRace.Text;
                addModel.Language = TxtLanguage.Text;
                addModel.Religion = TxtReligion.Text;
                addModel.IsPoaSwitch = SwitchPOE.IsToggled;
                addModel.IsDoNotContact = SwitchContact.IsToggled;
                addModel.IsALW = SwitchALW.IsToggled;
                addModel.CINNo = TxtCIN.Text;
                addModel.TierLevel = TxtTierLevel.Text;
                addModel.CareCoordinatingAgency = TxtCareCoordinating.Text;
           
                addModel.SSSNo = TxtSSS.Text;
                // With no pharmacy picked the id is null; otherwise it is read from the selected
                // list item.
                addModel.FacilityResidentPharmacyListId = DDlPharama.SelectedIndex < 0
                    ? (int?) null
                    : ((FacilityResidentPharmacyList) DDlPharama.SelectedItem).FacilityResidentPharmacyListId;

                addModel.FacilityId = Convert.ToInt32(Application.Current.Properties["FacilityId"]);
                var result = await _dataService.PostAddResidentProfile(addModel);

                var residentId = 0;
          
                // Any() on the reply string is true when it has at least one character. A null
                // reply makes it throw, and the catch shows the connection error.
                if (result.Any())
                {
                    // A numeric reply is read as the new resident's id, for example "42" gives 42
                    // and opens that resident.
                    if (int.TryParse(result, out residentId))
                    {
                        await DisplayAlert("Success!", "Resident Added", "Ok");
                        // The add page is popped first, then the resident view is pushed onto the
                        // main master-detail page's Detail stack.
                        await Navigation.PopAsync();
                        var resident = await _dataService.GetResidentByResidentId(residentId);
                        await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageFranResidentView(resident.FacilityResidentId,
                            resident.BirthDate.ToShortDateString(), resident.Age, resident.StrAdmittedDate,
                             resident.PublicImagePath, resident.FullName));
                    }
                    else
                    {
                        await DisplayAlert("Error!", result, "Ok");
                    } 
                }
                else
                {
                    await DisplayAlert("Success!", "Resident Added", "Ok");
                    await Navigation.PopAsync();
                    // On an empty reply residentId is still 0, so the lookup uses 0 and the view
                    // is pushed only if a resident is returned.
                    var resident = await _dataService.GetResidentByResidentId(residentId);
                    if (resident != null)
                    {
                        await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new PageFranResidentView(resident.FacilityResidentId,
                            resident.BirthDate.ToShortDateString(), resident.Age, resident.StrAdmittedDate,
                             resident.PublicImagePath, resident.FullName));
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }

            // This sits after the try/catch, so the indicator is cleared both after a save and
            // after an exception.
            this.BusyIndicator.IsBusy = false;

        }
    }
}
