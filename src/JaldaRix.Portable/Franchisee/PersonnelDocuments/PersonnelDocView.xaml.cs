/*
 * A Xamarin.Forms page that shows one personnel document for a staff member and lets the user
 * upload a PDF or image for it, open the uploaded file, send or open a DocuSign envelope, or
 * remove the upload. The constructor fills the labels and sets which buttons are visible from the
 * passed document, then starts a load that looks up the generic personnel id. The upload and
 * DocuSign-send handlers pass that id. Each handler shows the busy indicator, runs its service
 * call on a background thread via Task.Run, shows an alert on failure, and closes the page after a
 * successful upload, send or removal. The current user's id is read from
 * Application.Current.Properties["UserId"].
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Telerik.XamarinForms.Primitives;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace JaldaRix.Portable.Franchisee.PersonnelDocuments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonnelDocView : ContentPage
    {
        FacilityPersonnelDataService _dataService = new FacilityPersonnelDataService();
        GenericPersonnelDataService _dataGenericPersonnelService = new GenericPersonnelDataService();
        int _facilityPersonnelId;
        /// <summary>
        /// Stays 0 until LoadData finishes; the upload and DocuSign-send handlers pass whatever
        /// value it holds when they are clicked.
        /// </summary>
        int _genericPersonnelId;
        GenericPersonnelDocument _perDoc;
        /// <summary>
        /// The constructor overwrites this from perDoc; the upload handler reads .Value, which
        /// throws on null, and its catch block then shows the generic upload error.
        /// </summary>
        int? _genericPersonnelDocumentNameId = 0;
        bool _firstLoad = true;

        public PersonnelDocView(int facilityPersonnelId, string fullName, string positionName, GenericPersonnelDocument perDoc)
        {
            InitializeComponent();
            _perDoc = perDoc;
            _facilityPersonnelId = facilityPersonnelId;
            // fullName and positionName must be non-null, because ToUpper is called on them
            // directly.
            lblName.Text = fullName.ToUpper();
            lblPosition.Text = positionName.ToUpper();
            _genericPersonnelDocumentNameId = perDoc.GenericPersonnelDocumentNameId;
            TxtName.Text = "Document Name: " + _perDoc.DocumentName;
            // Both DocuSign buttons appear only when a template id is set; download and remove
            // appear only when a file has been uploaded.
            BtnDocuSign.IsVisible = !String.IsNullOrEmpty(_perDoc.DocusignTemplateId);
            BtnDownload.IsVisible = _perDoc.HasFileUploaded;
            BtnRemove.IsVisible = _perDoc.HasFileUploaded;
            BtnDownloadDocuSign.IsVisible = !String.IsNullOrEmpty(_perDoc.DocusignTemplateId);
            // LoadData is async void, so the constructor returns before the personnel lookup
            // completes.
            LoadData();
        }

        private async void LoadData()
        {
            BusyIndicator.IsBusy = true;
            GenericPersonnel genericPersonnel = await Task.Run(()=> _dataService.GetGenericPersonnelByFacilityPersonnelId(_facilityPersonnelId));
            // A null lookup replaces the application's whole main page with Login, so this page is
            // discarded.
            if (genericPersonnel == null)
            {
                Application.Current.MainPage = new Login();
                return;
            }
            _genericPersonnelId = genericPersonnel.GenericPersonnelId;
            lblBirthDate.Text = genericPersonnel.StrBirthDate;
            lblAge.Text = genericPersonnel.Age;
            BusyIndicator.IsBusy = false;
        }

        private async void BtnUpload_OnClicked(object sender, EventArgs e)
        {
            string fileName;
            try
            {
                BusyIndicator.IsBusy = true;

                // iOS matches the PDF entry by its uniform type identifier and Android by its MIME
                // type; the image extensions are listed the same way for both.
                var customFileType =
                    new FilePickerFileType(
                        new Dictionary<DevicePlatform, IEnumerable<string>>
                        {
                            {DevicePlatform.iOS, new[] { "com.adobe.pdf", "jpg", "png","jpeg", }},
                            {DevicePlatform.Android, new[] { "application/pdf", "jpg", "png", "jpeg", }}

                        });

                var result = await Xamarin.Essentials.FilePicker.PickAsync(new PickOptions
                {
                    FileTypes = customFileType,
                    PickerTitle = "Select File"
                });

                // A null result means the picker was cancelled, so only the busy indicator is
                // cleared.
                if (result != null)
                {
                    fileName = result.FileName;
                    var path = result.FullPath;
                    // The using declaration keeps the stream open to the end of the if block,
                    // covering the upload, both alerts and the pop.
                    using var fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                    // Convert.ToInt32 on the stored UserId, or a missing key, can throw; that
                    // exception is handled by the catch below like any other failure.
                    var response = await Task.Run(() => _dataGenericPersonnelService.PostRequiredDoc(
                        _genericPersonnelId,
                        _genericPersonnelDocumentNameId.Value,
                        Convert.ToInt32(Application.Current.Properties["UserId"]), fileName, fs)
                    );

                    // The service reports success as null or empty. Any other text counts as
                    // failure but is not shown; the user sees a fixed message instead.
                    if (!String.IsNullOrEmpty(response))
                    {
                        await DisplayAlert("",
                            "Error uploading file, please try again later."
                            , "OK");
                        BusyIndicator.IsBusy = false;
                        return;
                    }

                    await DisplayAlert("",
                        "File uploaded", "OK");

                    await Navigation.PopAsync(true);
                }
                BusyIndicator.IsBusy = false;
            }
            catch (Exception exception)
            {
                BusyIndicator.IsBusy = false;
                await DisplayAlert("",
                    "Error uploading file, please try again later."
                    , "OK");
            }
         }

        private async void BtnDownload_OnClicked(object sender, EventArgs e)
        {
            try
            {
                BusyIndicator.IsBusy = true;
                // A null GenericPersonnelDocumentId makes .Value throw, which lands in the catch
                // block.
                var url = await Task.Run(() => _dataGenericPersonnelService.GetDownloadUploadedRequiredDoc(_perDoc.GenericPersonnelDocumentId.Value));

                if (url == null)
                {
                    await DisplayAlert("",
                        "error downloading file"
                        , "OK");
                    BusyIndicator.IsBusy = false;
                    return;
                }
                // The boolean from TryOpenAsync is ignored, so no alert appears when no app can
                // open the URL; a malformed URL makes the Uri constructor throw into the catch
                // block.
                await Launcher.TryOpenAsync(new System.Uri(url));
                BusyIndicator.IsBusy = false;
            }
            catch (Exception exception)
            {
                await DisplayAlert("", "error downloading file", "OK");
                BusyIndicator.IsBusy = false;
            }
        }

        private async void BtnDocuSign_OnClicked(object sender, EventArgs e)
        {
            try
            {
                BusyIndicator.IsBusy = true;
                var resultsDocuSign = await Task.Run(() => 
                    _dataGenericPersonnelService.SendDocuSign(_perDoc.GenericPersonnelDocumentId.Value, 
                    _perDoc.GenericPersonnelDocumentNameId.Value, _genericPersonnelId,Convert.ToInt32(Application.Current.Properties["UserId"])));
                // A non-empty returned string is an error message shown as is. A null return makes
                // Any throw, and the catch then shows the connection message.
                if (resultsDocuSign.Any())
                {
                    await DisplayAlert("",
                        resultsDocuSign, "OK");
                    BusyIndicator.IsBusy = false;
                    return;
                }

                // The busy indicator is cleared before the success alert, and the page is popped
                // once that alert is dismissed.
                BusyIndicator.IsBusy = false;
                await DisplayAlert("",
                    "DocuSign Sent", "OK");
                await Navigation.PopAsync(true);
            }
            catch (Exception exception)
            {
                await DisplayAlert("", "please check your internet connection and try again", "OK");
                BusyIndicator.IsBusy = false;
            }
        }

        private async void BtnDownloadDocuSign_OnClicked(object sender, EventArgs e)
        {
            try
            {
                BusyIndicator.IsBusy = true;
                // Unlike the plain download, this call also passes the current user's id.
                var url = await Task.Run(() => _dataGenericPersonnelService.GetDownloadDocusign(_perDoc.GenericPersonnelDocumentId.Value, Convert.ToInt32(Application.Current.Properties["UserId"])));

                if (url == null)
                {
                    await DisplayAlert("",
                        "error downloading DocuSign file"
                        , "OK");
                    BusyIndicator.IsBusy = false;
                    return;
                }
                await Launcher.TryOpenAsync(new System.Uri(url));
                BusyIndicator.IsBusy = false;
            }
            catch (Exception exception)
            {
                await DisplayAlert("", "error downloading DocuSign file", "OK");
                BusyIndicator.IsBusy = false;
            }
        }

        private async void BtnRemove_OnClicked(object sender, EventArgs e)
        {
            // The confirm-and-remove flow is queued onto the main thread, so the click handler
            // returns before the dialog appears.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // With two buttons, DisplayAlert returns true only for "Yes"; "No" skips the
                // removal entirely.
                if (await DisplayAlert("Alert!", "Do you want to remove uploaded file?", "Yes", "No"))
                {
                    try
                    {
                        BusyIndicator.IsBusy = true;
                        var response = await Task.Run(() => _dataGenericPersonnelService.PostRemoveUploadedFile(_perDoc.GenericPersonnelDocumentId.Value,
                            Convert.ToInt32(Xamarin.Forms.Application.Current.Properties["UserId"])));

                        // Here, unlike the upload handler, the service's non-empty error text is
                        // shown to the user directly.
                        if (!String.IsNullOrEmpty(response))
                        {
                            await DisplayAlert("",
                                response        , "OK");
                            BusyIndicator.IsBusy = false;
                            return;
                        }
                        BusyIndicator.IsBusy = false;
                        // On success the page is closed without a confirmation alert.
                        await Navigation.PopAsync();
                    }
                    catch (Exception exception)
                    {
                        await DisplayAlert("", "please check your internet connection and try again", "OK");
                        BusyIndicator.IsBusy = false;
                    }
                }
                return;
            });
        }
    }
}
