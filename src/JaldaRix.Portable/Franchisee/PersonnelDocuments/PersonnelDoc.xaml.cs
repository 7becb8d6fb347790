/*
 * Shows one facility staff member's name, position, birth date, age and list of required
 * documents. Each time the page appears, and on pull-to-refresh, LoadData first fetches the linked
 * generic personnel record off the UI thread and then uses its id to fetch the document list. A
 * null from either fetch replaces the main page with the login page. Tapping a document pushes a
 * detail page onto the master-detail navigation stack, passing the constructor's id, name and
 * position along with it.
 */
using System;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telerik.XamarinForms.DataControls;

namespace JaldaRix.Portable.Franchisee.PersonnelDocuments
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PersonnelDoc : ContentPage
	{
        int _facilityPersonnelId;
        string _fullName;
        string _positionName;
        /// <summary>
        /// Set only in LoadData from the first fetch, and the second fetch depends on it, so the
        /// two calls must run in that order.
        /// </summary>
        int _genericPersonnelId;
        FacilityPersonnelDataService _dataService = new FacilityPersonnelDataService();
        GenericPersonnelDataService _dataGenericPersonnelService = new GenericPersonnelDataService();

		public PersonnelDoc(int facilityPersonnelId, string fullName, string positionName)
		{
			InitializeComponent ();
            _fullName = fullName;
            _positionName = positionName;
            _facilityPersonnelId = facilityPersonnelId;

            lblName.Text = fullName.ToUpper();
            lblPosition.Text = positionName.ToUpper();

        }


        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await LoadData();
        }

        async Task LoadData()
        {
            BusyIndicator.IsBusy = true;

            // Task.Run moves the blocking service call off the UI thread, and the await resumes on
            // the UI context so the labels can be updated.
            var result = await Task.Run(() =>
            {
                return _dataService.GetGenericPersonnelByFacilityPersonnelId(_facilityPersonnelId);
            });

            if (result == null)
            {
                // Returning here skips the document fetch and leaves the busy indicator on.
                Application.Current.MainPage = new Portable.Login();
                return;
            }

            _genericPersonnelId = result.GenericPersonnelId;
            lblBirthDate.Text = result.StrBirthDate;
            lblAge.Text = result.Age;



            var listResult = await Task.Run(() =>
            {
                return _dataGenericPersonnelService.GetAllRequiredDocByPersonnelId(_genericPersonnelId);
            });

            if(listResult == null)
            {
                Application.Current.MainPage = new Portable.Login();

            }


            listView.ItemsSource = listResult;

            // The label is hidden first, then shown only when the list is non-null and empty, so a
            // null list leaves it hidden.
            lblNoData.IsVisible = false;
            if(listResult != null)
            {
                if (listResult.Count == 0)
                {
                    lblNoData.IsVisible = true;
                }
            }
           



            BusyIndicator.IsBusy = false;

        }

        async void RefreshRequested(object sender, Telerik.XamarinForms.DataControls.ListView.PullToRefreshRequestedEventArgs e)
        {
            await LoadData();

            // Ends the pull-to-refresh animation once the reload has finished.
            listView.EndRefresh(false);

        }

        async void ListView_ItemTapped(object sender, Telerik.XamarinForms.DataControls.ListView.ItemTapEventArgs e)
        {
            var itemSelect = e.Item as GenericPersonnelDocument;

            await (Xamarin.Forms.Application.Current.MainPage as Xamarin.Forms.MasterDetailPage).Detail.Navigation
                                   .PushAsync(new Portable.Franchisee.PersonnelDocuments.PersonnelDocView(_facilityPersonnelId, _fullName, _positionName, itemSelect));
        }
    }
}
