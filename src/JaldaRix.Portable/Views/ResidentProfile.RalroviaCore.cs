/*
 * Shows a resident's profile page: the constructor fills the header from a ResidentList, and
 * OnAppearing loads the resident's plan-of-care notes, staff progress notes and the full doctor
 * list from the services into the page's collections and fields. Tap handlers then push detail
 * pages for the chosen note, or the registration page in edit mode, passing the held resident
 * along. The doctor list loaded on appearing is what the edit handler marks and hands to the
 * registration page, so editing relies on OnAppearing having finished its doctor request.
 */
using Ralrovia.Core.Common;
using Ralrovia.Core.Models;
using Ralrovia.Core.Services.Doctor;
using Ralrovia.Core.Services.FileUpload;
using Ralrovia.Core.Services.Resident;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Primitives;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Views
{
    public partial class ResidentProfile : ContentPage
    {
        #region Collections
        /// <summary>
        /// Bound list of plan-of-care notes; it is cleared and refilled on the main thread each
        /// time the page appears.
        /// </summary>
        public ObservableCollection<ResidentPlanOfCareNote> PlanofCares { get; set; } = new ObservableCollection<ResidentPlanOfCareNote>();
        public List<ResidentProgress> ProgressNotes { get; set; } = new List<ResidentProgress>();
        #endregion

        #region Service References
        private IResidentService residentService = new ResidentService();
        private IUploadFileService uploadFileService = new UploadFileService();
        private IDoctorService doctorService = new DoctorService();
        private List<Doctor> doctorList = new List<Doctor>();
        #endregion

        #region Private fields
        private ResidentList resident = new ResidentList();
        /// <summary>
        /// Filled by OnAppearing only when the doctor request returns 200; until then it is the
        /// empty list created here, so editing passes no doctors.
        /// </summary>
        private List<Doctor> Doctors = new List<Doctor>();
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves resident as a new empty ResidentList, so the service calls in OnAppearing use
        /// that object's Id.
        /// </summary>
        public ResidentProfile()
        {
            InitializeComponent();
            SetBusyContentTemplate();
        }

        /// <summary>
        /// Text shown as-is by popMenu_Opened; empty when the caller passes none.
        /// </summary>
        string key = "";
        public ResidentProfile(ResidentList resident, string key = "")
        {
            InitializeComponent();
            SetBusyContentTemplate();

            this.key = key;
            this.resident = resident;
            // Caching is disabled so the image is fetched again each time the page is built. A
            // non-empty ProfileImage must be an absolute URI, or the Uri constructor throws.
            imgProfile.Source = !string.IsNullOrEmpty(resident.ProfileImage) ? new UriImageSource
            {
                Uri = new Uri(resident.ProfileImage),
                CachingEnabled = false
            } : "default_avatar2.png";
            lblName.Text = resident.FirstName + " " + resident.LastName;
            lblBirthDate.Text = resident.BirthDate.ToString("MMM dd, yyyy");
            lblAge.Text = "Age: " + resident.Age;
            lblDateAdmitted.Text = resident.DateAdmitted.ToString("MMM dd, yyyy");
        }

        /// <summary>
        /// Replaces the busy indicator's template with a grid pushed 120 units down: row 0 shows
        /// AnimationContent, row 1 shows BusyContent centred, and the star row takes the remaining
        /// height.
        /// </summary>
        private void SetBusyContentTemplate()
        {
            BusyIndicator.BusyContentTemplate = new ControlTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = new Thickness(0, 120, 0, 0),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                    }
                };

                var animationPresenter = new ContentPresenter();
                animationPresenter.SetBinding(ContentPresenter.ContentProperty, new TemplateBinding("AnimationContent"));
                grid.Children.Add(animationPresenter);

                var busyPresenter = new ContentPresenter();
                busyPresenter.SetValue(Grid.RowProperty, 1);
                busyPresenter.SetBinding(ContentPresenter.ContentProperty, new TemplateBinding("BusyContent"));
                busyPresenter.HorizontalOptions = LayoutOptions.Center;
                grid.Children.Add(busyPresenter);

                return grid;
            });
        }
        #endregion

        #region OnAppearing
        /// <summary>
        /// Runs on every appearance, so each list is cleared before refilling to avoid duplicates
        /// after returning from a pushed page. The three requests are awaited one after another.
        /// </summary>
        protected override async void OnAppearing()
        {
            StatusBar.SetStatusBarColor(Helpers.HelperMethod.GetColor("#9DC4E1"), StatusBarTheme.LIGHT_CONTENT);
            var response = await residentService.GetPlanOfCareNote(resident.Id);
            // A null body ends the method here, so progress notes and doctors are not requested
            // either.
            if (response.Content == null) return;

            if (response.Meta.Code == StatusCodes.Status200OK)
            {
                var json = response.Content.ToString();
                var data = JsonConvert.DeserializeObject<List<ResidentPlanOfCareNote>>(json);

                // The collections feed the page's lists, so they are changed on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    PlanofCares.Clear();
                    data.ForEach(i => PlanofCares.Add(i));
                });
            }

            var responseProgress = await residentService.GetStaffProgressNote(resident.Id);
            // As above, a null body here skips the doctor request.
            if (responseProgress.Content == null) return;

            if (responseProgress.Meta.Code == StatusCodes.Status200OK)
            {
                var json = responseProgress.Content.ToString();
                var data = JsonConvert.DeserializeObject<List<ResidentProgress>>(json);

                Device.BeginInvokeOnMainThread(() =>
                {
                    ProgressNotes.Clear();
                    data.ForEach(i => ProgressNotes.Add(i));
                });
            }

            var doctorResponse = await doctorService.GetDoctors();
            // The list is replaced, not cleared and refilled, so earlier IsSelected flags do not
            // carry over to a new load.
            if (doctorResponse.Meta.Code == StatusCodes.Status200OK) Doctors = JsonConvert.DeserializeObject<List<Doctor>>(doctorResponse.Content.ToString());
        }
        #endregion

        #region Events
        private async void imgEditResident_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (resident != null)
                {
                    if (resident.DoctorsAssigned0 != null)
                    {
                        
                        // Marks as selected each loaded doctor whose Id is contained in
                        // DoctorsAssigned0.Id. Flags are only set to true here, never cleared, and
                        // the whole Doctors list, selected or not, becomes DoctorsAssigned.
                        foreach (var item in Doctors)
                        {
                          if(resident.DoctorsAssigned0.Id.Contains(item.Id))
                            item.IsSelected = true;
                        }
                        resident.DoctorsAssigned = Doctors;

                    }
                  
                    var resPage = new RegisterResident(resident);
                    await Navigation.PushAsync(resPage);
                    // The header text and App.isUpdating are set only after PushAsync returns, on
                    // the page instance already pushed.
                    resPage.lbl_header.Text = "Edit Form";
                   App.isUpdating = true;

                }

            }
            catch (Exception)
            {

                throw;
            }
        }

        private async void popMenu_Opened(object sender, EventArgs e)
        {
            // Shows the key given to the constructor, or an empty message when none was passed.
            await DisplayAlert("Note", $"{key}", "OK");
        }

        private void tabData_TabTapped(object sender, TabTapEventArgs e)
        {
           
        }

        private void imgAddNote_Tapped(object sender, EventArgs e)
        {
          
        }

        private async void listProgressNote_ItemTapped(object sender, ItemTapEventArgs e)
        {
            // The tapped item is cast directly, so the list must be bound to ResidentProgress
            // objects. The resident and the note go to the progress note page.
            var selectedItem = (ResidentProgress)e.DataItem;
            var progressNote = new ProgressNote(resident, selectedItem);
            await Navigation.PushAsync(progressNote);
        }

        private async void listTodo_ItemTapped(object sender, ItemTapEventArgs e)
        {
            try
            {
                var item = (ResidentPlanOfCareNote)e.DataItem;
                // Items tapped in the to-do list open PlanOfCareNote, while those from the done
                // list open PlanOfCareNoteNew.
                var note = new PlanOfCareNote(item);
                await Navigation.PushAsync(note);
            }
            catch (Exception)
            {

                throw;
            }
        }

        private async void listDone_ItemTapped(object sender, ItemTapEventArgs e)
        {
            var item = (ResidentPlanOfCareNote)e.DataItem;
            var note = new PlanOfCareNoteNew(item);
            await Navigation.PushAsync(note);
        }

        private async void imgNote_Tapped(object sender, EventArgs e)
        {
            // Passes the same resident object this page holds, not a copy made here.
            var note = new CreepNeeds(resident);
            await Navigation.PushAsync(note);
        }
        #endregion
    }
}
