/*
 * Shows and edits one resident's profile. The constructor fills the header labels from its
 * arguments and starts LoadData, which fetches the resident and the pharmacy list on background
 * threads and copies the values into the form controls. The update handlers read the controls back
 * into a new FacilityResident and post it to FacilityResidentDataService; an empty result counts
 * as success and closes the page. OnBtnActionClicked lets the user pick a photo and stores its
 * path in _imgLocation, which BtnUpdate_OnClicked later reads to decide whether to upload an
 * image.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee.ResidentProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageResidentProfile : ContentPage
    {
        private FacilityResidentDataService _dataService = new FacilityResidentDataService();
        /// <summary>
        /// Keys both the fetch in LoadData and the FacilityResidentId sent by the update handlers.
        /// </summary>
        private int _residentId;
        private string _residentName;
        private string _strBirthDate;
        private int _age;
        private string _strAdmittedDate;
        public string _publicImagePath;
        /// <summary>
        /// Stays null until OnBtnActionClicked gets a photo, so updates send no image unless one
        /// was picked.
        /// </summary>
        private string _imgLocation;
        public PageResidentProfile(int residentId, string strBirthDate, int age, string strAdmittedDate,
            string publicImagePath, string residentName)
        {
            InitializeComponent();

            // XAML bindings resolve against the page's own members.
            BindingContext = this;

            _residentName = residentName;

            // residentName must not be null, because ToUpper is called on it before anything else
            // is stored.
            lblName.Text = residentName.ToUpper();
            lblBirthDate.Text = strBirthDate;
            lblAge.Text = age.ToString();

            _residentId = residentId;
            _strBirthDate = strBirthDate;
            _age = age;
            _strAdmittedDate = strAdmittedDate;
            _publicImagePath = publicImagePath;
            // LoadData is async void, so the constructor returns before the resident data arrives
            // and the form stays empty until then.
            LoadData();
        }

        private async void LoadData()
        {
            // The busy indicator is shown here and hidden at the end of the method, whether or not
            // loading succeeded.
            IsLoading(true);
            try
            {
                // If the service returns null, the next line throws, and the catch below shows the
                // connection alert.
                var info = await Task.Run(() => _dataService.GetResidentByResidentId(_residentId));

                if (!string.IsNullOrEmpty(info.PublicImagePath))
                {
                    // The stored path must be an absolute URI, or the Uri constructor throws and
                    // the rest of the form is left unfilled.
                    ImgAttached.Source = ImageSource.FromUri(new Uri(info.PublicImagePath));
                }


                TxtFirstName.Text = info.FirstName;
                TxtLastName.Text = info.LastName;
                TxtMiddleName.Text = info.MiddleName;
                dtpDateOfBirth.Date = info.BirthDate;
                // Lower-casing assumes the marital picker's items are lower-case strings. A null
                // MaritalStatus throws here and stops the remaining fields from loading.
                DdlMarital.SelectedItem = info.MaritalStatus.ToLower();
                DdlSex.SelectedItem = info.IsMale ? "Male" : "Female";
                TxtHeight.Text = info.Height;
                TxtWeight.Text = info.Weight;
                TxtForwardingAddress.Text = info.AddressForwarding;
                TxtRace.Text = info.Race;
                TxtLanguage.Text = info.Language;
                TxtReligion.Text = info.Religion;
                SwitchPOE.IsToggled = info.IsPoaSwitch;
                SwitchContact.IsToggled = info.IsDoNotContact;
                SwitchALW.IsToggled = info.IsALW;
                TxtCIN.Text = info.CINNo;
                TxtTierLevel.Text = info.TierLevel;
                TxtCareCoordinating.Text = info.CareCoordinatingAgency;
                TxtSSS.Text = info.SSSNo;


                //PHarmacy Load
                var pharmacylist = await Task.Run(() => _dataService.GetAllPharma());
                DDlPharama.ItemsSource = pharmacylist;
                // Each FacilityResidentPharmacyList item is shown by its PharmacyName property.
                DDlPharama.ItemDisplayBinding = new Binding("PharmacyName");

                // Leaves the picker unselected when no pharmacy id matches. SingleOrDefault throws
                // if two items share the id.
                DDlPharama.SelectedItem =
                    pharmacylist.SingleOrDefault(i => i.FacilityResidentPharmacyListId == info.FacilityResidentPharmacyListId);
            }
            catch (Exception ex)
            {
                // Every exception, including null data or bad values, produces this same
                // connectivity message.
                await DisplayAlert("Error", "please check your internet connection and try again", "Ok");
            }

            IsLoading(false);
        }

        /// <summary>
        /// A single flag shared by all three switch handlers, so only the first Toggled event
        /// raised by any of them is skipped, not one per switch.
        /// </summary>
        bool _firstLoad = true;
        public void IsLoading(bool isloading)
        {
            // Looks the indicator up by its XAML name, and the cast throws if that element is not
            // a RadBusyIndicator.
            var loading = (RadBusyIndicator)FindByName("BusyIndicator");
            loading.IsBusy = isloading;
            loading.IsVisible = isloading;
        }

        private void SwitchPOE_OnToggled(object sender, ToggledEventArgs e)
        {
            // Ignores the first toggle event, such as the one fired when LoadData sets IsToggled,
            // without recoloring.
            if (_firstLoad)
            {
                _firstLoad = false; return;
            }

            // Green marks on and red marks off. Both the track and the thumb are set, so the
            // colors persist after later toggles.
            if (SwitchPOE.IsToggled)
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
            if (_firstLoad)
            {
                _firstLoad = false;
                return;
            }

            if (SwitchALW.IsToggled)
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
            if (_firstLoad)
            {
                _firstLoad = false;
                return;
            }

            if (SwitchContact.IsToggled)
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

        // OLD
        private async void BtnUpdateOld_OnClicked(object sender, EventArgs e)
        {
            try
            {
                IsLoading(true);

                var model = new FacilityResident();
                model.FacilityResidentId = _residentId;
                // Application.Current.Properties must hold "UserId"; if the key is missing the
                // indexer throws and the catch reports an update error.
                model.UpdatedById = Convert.ToInt32(Application.Current.Properties["UserId"]);

                model.FirstName = TxtFirstName.Text;
                model.LastName = TxtLastName.Text;
                model.MiddleName = TxtMiddleName.Text;
                model.BirthDate = dtpDateOfBirth.Date;
                // Throws when no marital status is selected; the general catch turns this into the
                // update error alert.
                model.MaritalStatus = DdlMarital.SelectedItem.ToString();
                // Any selection other than the exact string "Male" is saved as female.
                model.IsMale = DdlSex.SelectedItem.ToString() == "Male" ? true : false;
                model.Height = TxtHeight.Text;
                model.Weight = TxtWeight.Text;
                model.AddressForwarding = TxtForwardingAddress.Text;
                model.Race = TxtRace.Text;
                model.Language = TxtLanguage.Text;
                model.Religion = TxtReligion.Text;
                model.IsPoaSwitch = SwitchPOE.IsToggled;
                model.IsDoNotContact = SwitchContact.IsToggled;
                model.IsALW = SwitchALW.IsToggled;
                model.CINNo = TxtCIN.Text;
                model.TierLevel = TxtTierLevel.Text;
                model.CareCoordinatingAgency = TxtCareCoordinating.Text;
                model.SSSNo = TxtSSS.Text;
                // A negative SelectedIndex means no pharmacy is chosen, so the model keeps its
                // default id.
                if (DDlPharama.SelectedIndex >= 0) {
                    model.FacilityResidentPharmacyListId = ((FacilityResidentPharmacyList) DDlPharama.SelectedItem).FacilityResidentPharmacyListId;
                }


                // This variant awaits the service directly, without Task.Run, and sends no image.
                var result = await _dataService.PostUpdateResidentProfile(model);
                // Any element in the result is treated as a failure; an empty result is success.
                if (result.Any())
                {
                    await DisplayAlert("Error!", "Error updating profile", "Ok");
                }
                else
                {
                    await DisplayAlert("Success!", "Profile updated", "Ok");
                    // The page is popped only on success, so after an error the user stays on the
                    // form with the entered values.
                    await Navigation.PopAsync(true);
                }
            }
            catch (Exception ex)
            {

                await DisplayAlert("Error!", "Error updating profile", "Ok");
            }

            // Runs after both success and failure because the catch does not rethrow.
            IsLoading(false);
            
        }

        private async void BtnUpdate_OnClicked(object sender, EventArgs e)
        {
            try
            {
                IsLoading(true);

                var model = new FacilityResident();
                model.FacilityResidentId = _residentId;
                // Same "UserId" requirement as in BtnUpdateOld_OnClicked; a missing key ends in
                // the error alert.
                model.UpdatedById = Convert.ToInt32(Application.Current.Properties["UserId"]);

                model.FirstName = TxtFirstName.Text;
                model.LastName = TxtLastName.Text;
                model.MiddleName = TxtMiddleName.Text;
                model.BirthDate = dtpDateOfBirth.Date;
                model.MaritalStatus = DdlMarital.SelectedItem.ToString();
                model.IsMale = DdlSex.SelectedItem.ToString() == "Male" ? true : false;
                model.Height = TxtHeight.Text;
                model.Weight = TxtWeight.Text;
                model.AddressForwarding = TxtForwardingAddress.Text;
                model.Race = TxtRace.Text;
                model.Language = TxtLanguage.Text;
                model.Religion = TxtReligion.Text;
                model.IsPoaSwitch = SwitchPOE.IsToggled;
                model.IsDoNotContact = SwitchContact.IsToggled;
                model.IsALW = SwitchALW.IsToggled;
                model.CINNo = TxtCIN.Text;
                model.TierLevel = TxtTierLevel.Text;
                model.CareCoordinatingAgency = TxtCareCoordinating.Text;
                model.SSSNo = TxtSSS.Text;
                if (DDlPharama.SelectedIndex >= 0)
                {
                    model.FacilityResidentPharmacyListId = ((FacilityResidentPharmacyList)DDlPharama.SelectedItem).FacilityResidentPharmacyListId;
                }


                // Starts empty, so a service that returns an empty string is read as success
                // below.
                var result = string.Empty;
                if (!string.IsNullOrEmpty(_imgLocation))
                {
                    // Opened read-only from the path saved by OnBtnActionClicked; a file that has
                    // since disappeared throws and produces the error alert.
                    var fs = new FileStream(_imgLocation, FileMode.Open, FileAccess.Read);
                    result = await Task.Run(() => _dataService.PostUpdateResidentProfileWithImage(model, fs));
                }
                else
                {
                    // Passing null for the stream sends the profile without a new image.
                    result = await Task.Run(() => _dataService.PostUpdateResidentProfileWithImage(model, null));
                }
                
                // On a string, Any is true when it has at least one character. For example, ""
                // leads to success and "Failed" leads to the error alert. A null result throws and
                // also shows the error alert.
                if (result.Any())
                {
                    await DisplayAlert("Error!", "Error updating profile", "Ok");
                }
                else
                {
                    await DisplayAlert("Success!", "Profile updated", "Ok");
                    await Navigation.PopAsync(true);
                }
            }
            catch (Exception ex)
            {

                await DisplayAlert("Error!", "Error updating profile", "Ok");
            }

            IsLoading(false);

        }

        private async void OnBtnActionClicked(object sender, EventArgs args)
        {
            try
            {
                // An initialization failure only shows an alert; execution still continues to the
                // permission checks.
                await CrossMedia.Current.Initialize();
            }
            catch (Exception ex)
            {
                await DisplayAlert("ERROR", "Error initializing camera!", "Ok");
            }

            var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

            // Requests both permissions together when either one is missing, then takes the
            // statuses from the request result.
            if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera, Permission.Storage });
                cameraStatus = results[Permission.Camera];
                storageStatus = results[Permission.Storage];
            }

            // Rechecks after the request, so a refusal of either permission stops the flow before
            // the picker opens.
            if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
            {
                await DisplayAlert("Error", "Camera and storage access is needed to get the image.", "Ok");
                return;
            }

            // Asks the media plugin for a medium-sized photo instead of the full-resolution
            // original.
            var options = new PickMediaOptions()
            {
                PhotoSize = PhotoSize.Medium
            };
            var selectedPhoto = await CrossMedia.Current.PickPhotoAsync(options);
            // A null result, for example when the user cancels the picker, leaves _imgLocation and
            // the current image unchanged.
            if (selectedPhoto == null)
            {
                await DisplayAlert("Error", "Could not get the image, please try again.", "Ok");
                return;
            }

            // Only the path is kept; BtnUpdate_OnClicked reopens the file from it when saving.
            _imgLocation = selectedPhoto.Path;
            // The lambda calls GetStream each time the image source loads, so every load gets a
            // fresh stream from the picked file.
            ImgAttached.Source = ImageSource.FromStream(() =>
            {
                return selectedPhoto.GetStream();
            });
        }
    }
}
