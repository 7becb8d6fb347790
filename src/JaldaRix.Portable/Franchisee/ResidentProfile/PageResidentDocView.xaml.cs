/*
 * Shows one required document for a resident and lets the user upload a file for it, open the
 * uploaded file, send or open a DocuSign envelope, or remove the upload. The constructor fills the
 * header labels and shows or hides each button from the document's DocuSign template id and upload
 * flag. Each handler follows the same steps. It turns on BusyIndicator, runs a
 * FacilityResidentDataService call through Task.Run, and takes the user id from
 * Application.Current.Properties["UserId"]. It then reports the result in an alert and pops the
 * page after a successful upload, send or removal.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using JaldaRix.Core.Service;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System.Linq;
using System.Collections.Generic;
using Telerik.XamarinForms.DataControls.ListView;

namespace JaldaRix.Portable.Franchisee.ResidentProfile
{
    public partial class PageResidentDocView : ContentPage
    {
        private int _residentId;
        private string _residentName;

        private string _strBirthDate;
        private int _age;
        private string _strAdmittedDate;
        public string _publicImagePath;
        private string _fileLocation;

        /// <summary>
        /// The constructor overwrites this starting 0 with the document's own id, which may be
        /// null. If it is null, the upload handler's .Value throws and its catch shows the upload
        /// error.
        /// </summary>
        private int? _residentDocumentNameId = 0;

        private Core.Model.FacilityResidentDocument _facDoc;

        public Action<ContentPage> PushPage;

        FacilityResidentDataService _residentDataService = new FacilityResidentDataService();
        public PageResidentDocView(int residentId, string strBirthDate, int age, string strAdmittedDate,
            string publicImagePath, string residentName, Core.Model.FacilityResidentDocument facDoc)
        {
            InitializeComponent();

            _residentName = residentName;
            // facDoc, residentName and facDoc.DocumentName must not be null, because they are
            // dereferenced here and in the ToUpper calls below.
            _residentDocumentNameId = facDoc.FacilityResidentDocumentNameId;

            lblName.Text = residentName.ToUpper();
            lblBirthDate.Text = strBirthDate;
            lblAge.Text = age.ToString();

            _residentId = residentId;
            _strBirthDate = strBirthDate;
            _age = age;
            _strAdmittedDate = strAdmittedDate;
            _publicImagePath = publicImagePath;
            _facDoc = facDoc;

            TxtName.Text = "Document Name: " + facDoc.DocumentName.ToUpper();
            // Both DocuSign buttons depend on a non-empty template id. Download and Remove show
            // only when HasFileUploaded is true, so a document with no file offers just Upload.
            BtnDocuSign.IsVisible = !string.IsNullOrEmpty(facDoc.DocusignTemplateId);
            BtnDownload.IsVisible = facDoc.HasFileUploaded;
            BtnRemove.IsVisible = facDoc.HasFileUploaded;
            BtnDownloadDocuSign.IsVisible = !string.IsNullOrEmpty(facDoc.DocusignTemplateId);
        }

        bool isInitialized;

        private bool isFirstLoad = true; 

        private async void BtnUpload_OnClicked(object sender, EventArgs e)
        {
            try
            {
                BusyIndicator.IsBusy = true;

                var fileTypes = new Dictionary<DevicePlatform, IEnumerable<string>>();
                // iOS filters by type identifier ("com.adobe.pdf") and Android by MIME type
                // ("application/pdf"). Both lists also carry the image extensions.
                fileTypes.Add(DevicePlatform.iOS, new[] { "com.adobe.pdf", "jpg", "png", "jpeg" });
                fileTypes.Add(DevicePlatform.Android, new[] { "application/pdf", "jpg", "png", "jpeg" });
                var option = new FilePickerFileType(fileTypes);
                var fileData = await FilePicker.PickAsync(new PickOptions { FileTypes = option, PickerTitle = "Select File" });

                // PickAsync returns null when the user cancels. The handler then only clears the
                // busy indicator and shows no alert.
                if (fileData != null)
                {
                    string fileName = fileData.FileName;
                    string filePath = fileData.FullPath;
                    // The using declaration keeps the stream open until the end of this block, so
                    // it stays open while the awaited upload reads it.
                    using var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read); 
                    // PostRequiredDoc returns an error text. A non-empty string means failure, and
                    // null or "" means success. For example, "Timeout" shows the error alert and
                    // keeps the page open.
                    if (!string.IsNullOrEmpty(await Task.Run(() =>
                    _residentDataService.PostRequiredDoc(_residentId, _residentDocumentNameId.Value, Convert.ToInt32(Application.Current.Properties["UserId"]), fileName, fs))))
                    {
                        await DisplayAlert("", "Error uploading file, please try again later.", "OK");
                        BusyIndicator.IsBusy = false; 
                        return;
                    }
                    await DisplayAlert("", "File uploaded", "OK");
                    await Navigation.PopAsync(true);
                }
                BusyIndicator.IsBusy = false; 
            }
            catch (Exception exp)
            {
                await DisplayAlert("", "Error uploading file, please try again later.", "OK");
                BusyIndicator.IsBusy = false; 
            }

        }

        private async void BtnDownload_OnClicked(object sender, EventArgs e)
        {
            try
            {
                BusyIndicator.IsBusy = true;
                // FacilityResidentDocumentId.Value throws when the id is null. The catch below
                // then shows the same download error.
                var path = await Task.Run(() => _residentDataService.GetDownloadUploadedRequiredDoc(_facDoc.FacilityResidentDocumentId.Value));

                if (path == null)
                {
                    await DisplayAlert("", "error downloading file", "OK");
                    BusyIndicator.IsBusy = false; 
                    return;
                }

                // new Uri throws on a malformed path, which the catch reports. The bool from
                // TryOpenAsync is ignored, so when no app can open the link the user sees nothing.
                await Launcher.TryOpenAsync(new Uri(path));
                BusyIndicator.IsBusy = false; 
            }
            catch (Exception exp)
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

                var response = await Task.Run(() => _residentDataService.SendDocuSign(_facDoc.FacilityResidentDocumentId.Value, _facDoc.FacilityResidentDocumentNameId.Value, _residentId, Convert.ToInt32(Application.Current.Properties["UserId"])));

                // Any() on the returned string is true when it has characters. A server message
                // such as "Template missing" is shown as is. A null response throws here and falls
                // into the connection alert.
                if(response.Any())
                {
                    await DisplayAlert("", response, "OK");
                    BusyIndicator.IsBusy = false; 
                    return; 
                } 

                // The busy indicator is cleared before the success alert, so the page is usable
                // while the alert is shown.
                BusyIndicator.IsBusy = false;
                await DisplayAlert("", "DocuSign Sent", "OK");
                await Navigation.PopAsync(true);
            }
            catch (Exception exp)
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
                // This works like the upload download above, but also passes the user id and opens
                // the signed DocuSign file's link.
                var path = await Task.Run(() => _residentDataService.GetDownloadDocusign(_facDoc.FacilityResidentDocumentId.Value, Convert.ToInt32(Application.Current.Properties["UserId"])));

                if (path == null)
                {
                    await DisplayAlert("", "error downloading DocuSign file", "OK");
                    BusyIndicator.IsBusy = false;
                    return;
                }

                await Launcher.TryOpenAsync(new Uri(path));
                BusyIndicator.IsBusy = false; 
            }
            catch (Exception exp)
            {
                await DisplayAlert("", "error downloading DocuSign file", "OK");
                BusyIndicator.IsBusy = false;
            }
        }

        private async void BtnRemove_OnClicked(object sender, EventArgs e)
        {
            // The lambda is queued on the UI thread and the handler returns at once. The
            // confirmation and removal then run inside that queued call.
            Device.BeginInvokeOnMainThread(async() => 
            {
                // Only "Yes" goes on to removal. "No" leaves the file and the page unchanged.
                if (await DisplayAlert("Alert!", "Do you want to remove uploaded file?", "Yes", "No"))
                {
                    try
                    {
                        BusyIndicator.IsBusy = true;
                        var response = await Task.Run(() => _residentDataService.PostRemoveUploadedFile(_facDoc.FacilityResidentDocumentId.Value, Convert.ToInt32(Application.Current.Properties["UserId"])));

                        // This uses the same rule as the DocuSign send: any returned text is an
                        // error message and keeps the page open.
                        if (response.Any())
                        {
                            await DisplayAlert("", response, "OK");
                            BusyIndicator.IsBusy = false;
                            return;
                        }
                        BusyIndicator.IsBusy = false;
                        // No success alert is shown, and the page pops back as soon as the removal
                        // returns an empty response.
                        await Navigation.PopAsync();
                    }
                    catch (Exception exp)
                    {
                        await DisplayAlert("", "please check your internet connection and try again", "OK");
                        BusyIndicator.IsBusy = false;
                    }
                }
            });
        }
    }
}
