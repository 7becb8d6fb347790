/*
 * A Xamarin.Forms page for adding or editing one criminal record statement of a facility personnel
 * entry. The constructor fills the name and position headers, switches to add mode when the
 * statement id is 0, and starts an asynchronous load. That load reads the birth date and age from
 * the generic personnel record, fetches the statement and binds it as the page's BindingContext.
 * The page's edits therefore land directly on the object that the update handler validates, stamps
 * and saves. Delete asks for confirmation first, and both update and delete return to the previous
 * page afterwards.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.PersonnelCriminalRecord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageCriminalAddEdit : ContentPage
    {
        private int _facilityPersonnelId;
        private int _genericPersonnelId;
        private int _facilityPersonnelCriminalRecordStatementId;

        private static FacilityPersonnelCriminalRecordStatementDataService _dbFacilityPersonnelCriminalRecordStatement =
            new FacilityPersonnelCriminalRecordStatementDataService();

        private static GenericPersonnelDataService _genericPersonnelDataService = new GenericPersonnelDataService();

        private FacilityPersonnelDataService _dataService = new FacilityPersonnelDataService();

        private FacilityPersonnelCriminalRecordStatement _facilityPersonnelCriminalRecordStatement;

        private bool _firstLoad = true;

        public PageCriminalAddEdit(int facilityPersonnelId, string fullName, string positionName,
            int facilityPersonnelCriminalRecordStatementId)
        {
            InitializeComponent();
            _facilityPersonnelId = facilityPersonnelId;
            lblName.Text = fullName.ToUpper();
            lblPosition.Text = positionName.ToUpper();
            _facilityPersonnelCriminalRecordStatementId = facilityPersonnelCriminalRecordStatementId;


            // A statement id of 0 means no existing record, so the page shows "Add" and hides
            // Delete.
            if (facilityPersonnelCriminalRecordStatementId == 0)
            {
                BtnUpdate.Text = "Add";
                BtnDelete.IsVisible = false;
            }

            // LoadData is async void, so the constructor returns before any data arrives.
            LoadData();
        }

        /// <summary>
        /// Both service calls run on Task.Run off the UI thread, and each await resumes here before
        /// labels or BindingContext are touched. The busy indicator stays on until the statement is
        /// bound.
        /// </summary>
        private async void LoadData()
        {
            IsLoading(true);
            var genericPersonnel =
                await Task.Run(() => _dataService.GetGenericPersonnelByFacilityPersonnelId(_facilityPersonnelId));
            _genericPersonnelId = genericPersonnel.GenericPersonnelId;
            lblBirthDate.Text = genericPersonnel.StrBirthDate;
            lblAge.Text = genericPersonnel.Age;
            _facilityPersonnelCriminalRecordStatement = await Task.Run(() =>
                _dbFacilityPersonnelCriminalRecordStatement.GetById(_facilityPersonnelCriminalRecordStatementId,
                    _facilityPersonnelId));
            BindingContext = _facilityPersonnelCriminalRecordStatement;
            IsLoading(false);
        }

        /// <summary>
        /// The indicator is found by name rather than through a generated field, and it is both
        /// shown and set busy together.
        /// </summary>
        public void IsLoading(bool isloading)
        {
            var loader = (Telerik.XamarinForms.Primitives.RadBusyIndicator) FindByName("BusyIndicator");
            loader.IsBusy = isloading;
            loader.IsVisible = isloading;
        }

        private async void BtnUpdate_OnClicked(object sender, EventArgs e)
        {
            IsLoading(true);
            // An empty offense stops the save, and the busy indicator is cleared before returning
            // so the page is not left spinning.
            if (string.IsNullOrEmpty(_facilityPersonnelCriminalRecordStatement.TheOffense))
            {
                await DisplayAlert("Error!", "Please describe the offense committed", "Ok");
                IsLoading(false);
                return;
            }
            

            _facilityPersonnelCriminalRecordStatement.UpdatedById = Convert.ToInt32(App.Current.Properties["UserId"]);
            _facilityPersonnelCriminalRecordStatement.FacilityPersonnelId = _facilityPersonnelId;
            var data = await _dbFacilityPersonnelCriminalRecordStatement.SaveCriminalRecord(_facilityPersonnelCriminalRecordStatement);

            // A non-empty result from SaveCriminalRecord is treated as failure, and an empty one
            // as success.
            if (data.Any())
            {
                await DisplayAlert("Error!", "Error updating criminal record", "Ok");
            }
            else
            {
                await DisplayAlert("Success!", "criminal record statement updated", "Ok");
                await Navigation.PopAsync();
            }

            IsLoading(false);
        }

        private async void BtnDelete_OnClicked(object sender, EventArgs e)
        {
            if (await DisplayAlert("Delete", "Do you want to delete this record?", "Yes", "No"))
            {
                IsLoading(true);
                // The user id is read once here so the background delete receives it as a captured
                // value.
                var userId = Convert.ToInt32(Application.Current.Properties["UserId"]);
                await Task.Run(() =>
                    _dbFacilityPersonnelCriminalRecordStatement.Delete(_facilityPersonnelCriminalRecordStatementId,
                        userId));
                IsLoading(false);
                await Navigation.PopAsync();
            }
        }
    }
}
