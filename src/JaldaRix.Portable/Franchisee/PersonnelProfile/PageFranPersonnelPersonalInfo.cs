/*
 * A Xamarin.Forms page that shows one facility staff member's personal record in editable fields
 * and lets the user attach a photo from the device gallery. The constructor fills the header
 * labels and starts an async load. The load fetches the record on a background thread, copies it
 * into the controls, then loads the position and state lists and preselects the entries that match
 * the record, with a busy indicator shown throughout. The upload handler sets up the media plugin,
 * secures camera and storage permission, picks a photo and previews it.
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
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee.PersonnelProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageFranPersonnelPersonalInfo : ContentPage
    {
        private readonly FacilityPersonnelDataService _dataService = new FacilityPersonnelDataService();

        /// <summary>
        /// Set to false by the first Toggled event, which is then ignored, so the colour change
        /// applies only to later toggles.
        /// </summary>
        private bool _firstLoad = true;
        private int _facilityPersonnelId;
        /// <summary>
        /// Copied from the loaded record, which links this facility-level id to its generic
        /// personnel record.
        /// </summary>
        private int _genericPersonnelId;
        public string _publicImagePath;
        /// <summary>
        /// File path of the most recently picked photo.
        /// </summary>
        private string _imgLocation;

        public PageFranPersonnelPersonalInfo(int facilityPersonnelId, string fullName, string positionName)
        {
            InitializeComponent();

            _facilityPersonnelId = facilityPersonnelId;
            // Both the name and position arguments must be non-null, or ToUpper throws.
            lblName.Text = fullName.ToUpper();
            lblPosition.Text = positionName.ToUpper();
            // LoadData is async void, so the constructor returns before any data arrives, and the
            // caller never sees exceptions from the load.
            LoadData();
        }

        private async void LoadData()
        {
            IsLoading(true);

            // The blocking service call runs on the thread pool, and the code after the await
            // resumes on the UI context, so the control assignments below are allowed.
            var personnel = await Task.Run(() => _dataService.GetGenericPersonnelByFacilityPersonnelId(_facilityPersonnelId));
            if (personnel == null)
            {
                // With no record, the whole app root is replaced by the login page, dropping the
                // current navigation stack.
                Application.Current.MainPage = new Login();
                return;
            }
            if (!string.IsNullOrEmpty(personnel.PublicImagePath))
            {
                // The Uri constructor throws unless the path is an absolute URI.
                ImgAttached.Source = ImageSource.FromUri(new Uri(personnel.PublicImagePath));
            }
            _genericPersonnelId = personnel.GenericPersonnelId;
            lblBirthDate.Text = personnel.StrBirthDate;
            lblAge.Text = personnel.Age;
            TxtFirstName.Text = personnel.FirstName;
            TxtMiddleName.Text = personnel.MiddleName;
            TxtLastName.Text = personnel.LastName;
            TxtEmail.Text = personnel.Email;
            // Nullable dates are assigned only when present; otherwise the pickers keep their
            // defaults.
            if (personnel.BirthDate != null)
                dtpDateOfBirth.Date = personnel.BirthDate.Value;
            TxtCellPhoneNo.Text = personnel.CellPhone;
            TxtStreetAddress.Text = personnel.Address;
            TxtCity.Text = personnel.City;
            TxtZip.Text = personnel.ZipCode;
            SwitchCriminal.IsToggled = personnel.IsSubjectToCriminalRecordCheck;
            TxtSSS.Text = personnel.SSSNo;
            TxtTaxId.Text = personnel.Tin;
            TxtDriverNo.Text = personnel.DriversLicenseNo;
            TxtAnyIdNo.Text = personnel.OtherIdNo;

            dtpPhysicalDate.DefaultHighlightedDate = DateTime.Now;
            dtpTBTestDate.DefaultHighlightedDate = DateTime.Now;

            if (personnel.PhysicalExamDate != null)
                dtpPhysicalDate.Date = personnel.PhysicalExamDate.Value;
            if (personnel.TBTestDate != null)
                dtpTBTestDate.Date = personnel.TBTestDate.Value;
            
            // position
            var positions = await Task.Run(() => _dataService.GetAllPositions());
            DdlPosition.ItemsSource = positions;
            // SingleOrDefault returns null when no position has the record's id, which leaves the
            // picker empty, and it throws if two positions share the id.
            DdlPosition.SelectedItem = positions.SingleOrDefault(i => i.GenericPersonnelPositionId == personnel.GenericPersonnelPositionId);

            var states = await Task.Run(() => _facilityDataService.GetAllStates());
            DdlState.ItemsSource = states;
            // The state is matched on its long name, so a record holding "Texas" selects the entry
            // whose LongName is "Texas".
            DdlState.SelectedItem = states.SingleOrDefault(i => i.LongName == personnel.State);

            IsLoading(false);
        }

        public void IsLoading(bool isloading)
        {
            // Visibility is toggled as well as IsBusy, so the indicator is removed from view once
            // loading ends.
            BusyIndicator.IsBusy = isloading;
            BusyIndicator.IsVisible = isloading;
        }

        private void SwitchCriminal_OnToggled(object sender, ToggledEventArgs e)
        {
            if (_firstLoad)
            {
                _firstLoad = false;
                return;
            }

            // Green marks the check as required and red marks it as not required, applied to both
            // the track and the thumb.
            if (SwitchCriminal.IsToggled == true)
            {
                SwitchCriminal.OnColor = Color.Green;
                SwitchCriminal.ThumbColor = Color.Green;
            }
            else
            {
                SwitchCriminal.OnColor = Color.Red;
                SwitchCriminal.ThumbColor = Color.Red;
            }
        }

        private async void OnBtnUploadClicked(object sender, EventArgs args)
        {
            try
            {
                await CrossMedia.Current.Initialize();
            }
            catch (Exception)
            {
                // A failed initialization only shows this alert; execution continues to the
                // permission checks.
                await DisplayAlert("ERROR", "Error initializing camera!", "Ok");
            }

            var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

            // Permissions are requested only when either is missing, and the returned dictionary
            // replaces both statuses.
            if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera, Permission.Storage });
                cameraStatus = results[Permission.Camera];
                storageStatus = results[Permission.Storage];  
            }

            if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
            {
                await DisplayAlert("Error", "Camera and storage access is needed to get the image.", "Ok");
                return;
            }

            // Medium asks the plugin to downscale the picked photo rather than keep its full
            // resolution.
            var pickMediaOption = new PickMediaOptions
            {
                PhotoSize = PhotoSize.Medium,
            };

            var file = await CrossMedia.Current.PickPhotoAsync(pickMediaOption);

            // A null file means picking was cancelled or failed.
            if (file == null)
            {
                await DisplayAlert("Error", "Could not get the image, please try again.", "Ok");
                return;
            }

            _imgLocation = file.Path;

            // The stream factory opens a fresh stream from the picked file each time the image
            // source is loaded.
            ImgAttached.Source = ImageSource.FromStream(() =>
            {
                return file.GetStream();
            });
        }
    }
}
