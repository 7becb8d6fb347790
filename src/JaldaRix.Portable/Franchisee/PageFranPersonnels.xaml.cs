/*
 * Lists the personnel of one facility, using the facility id read from the application properties,
 * and lets the user open a person's detail page or phone them. The list is reloaded on every
 * appearance and on pull-to-refresh, with the service call run off the UI thread. Taps on the
 * list, or on a label or border inside an item, read the bound FacilityPersonnel and push the
 * detail page onto the Detail navigation of the MasterDetailPage. A null result from the data
 * service sends the app back to the Login page.
 */
using System;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using JaldaRix.Portable.Franchisee.PersonnelProfile;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Primitives;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Picker = Xamarin.Forms.Picker;

namespace JaldaRix.Portable.Franchisee
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageFranPersonnels : ContentPage
    {
        /// <summary>
        /// Invoked by NavigateToPage; if no handler is assigned, the null-conditional call does
        /// nothing.
        /// </summary>
        public Action<ContentPage> PushPage;
        public int _facilityId;
        FacilityPersonnelDataService _service = new FacilityPersonnelDataService();
        FacilityPersonnelDataService _dataService = new FacilityPersonnelDataService();

        public PageFranPersonnels()
        {
            InitializeComponent();
            // The "FacilityId" key must already be in Application.Current.Properties, because the
            // dictionary is read with its indexer; Convert.ToInt32 turns a stored value such as
            // the string "12" into 12.
            _facilityId = Convert.ToInt32(Application.Current.Properties["FacilityId"]);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Loading here, rather than only once, makes the list refresh after returning from the
            // detail page.
            await LoadData();
        }

        protected override async void OnDisappearing()
        {
        }


        /// <summary>
        /// Shows the busy indicator around the fetch, binds the result to the list, and shows the
        /// no-data label for an empty list.
        /// </summary>
        async Task LoadData()
        {
            BusyIndicator.IsBusy = true;
            var list = await Task.Run(() => _service.GetAllFacilityPersonnelByFacilityId(_facilityId));

            // A null list is taken to mean the data could not be fetched, so the whole main page
            // is replaced by Login.
            if (list == null)
            {
                Application.Current.MainPage = new Login();
            }

            listView.ItemsSource = list;

            // The null check keeps an empty list (Count 0, label shown) apart from a null list
            // (label untouched).
            if (list != null && list.Count == 0)
            {
                lblNoData.IsVisible = true;
            }
            BusyIndicator.IsBusy = false;
        }


        private async void RefreshRequested(object sender, PullToRefreshRequestedEventArgs e)
        {
            await LoadData();
            // Called after the reload finishes, so the pull-to-refresh indicator stays visible for
            // the whole fetch.
            listView.EndRefresh(false);
        }

        private void NavigateToPage(ContentPage page)
        {
            PushPage?.Invoke(page);
        }

        private async void ListView_ItemTapped(object sender, ItemTapEventArgs e)
        {
            var selectedItem = e.Item as FacilityPersonnel;
            // The main page must be a MasterDetailPage; the last two constructor arguments are
            // always passed as an empty string and 0.
            await (Application.Current.MainPage as MasterDetailPage)
                .Detail.Navigation.PushAsync(new PageFranPersonnelView(selectedItem.FacilityPersonnelId,
                    selectedItem.GenericPersonnelId, selectedItem.Position, selectedItem.PublicImagePath, selectedItem.FullName, string.Empty,
                    0));

        }

        private async void BtnAdd_OnClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The sender is either a Label or a RadBorder from the item template, and both carry the
        /// FacilityPersonnel as their BindingContext.
        /// </summary>
        private async void Call_OnTapped(object sender, EventArgs e)
        {
            var label = sender as Label;
            if (label == null)
            {
                var border = (RadBorder)sender;
                var selectedItem = (FacilityPersonnel)border.BindingContext;
                var personnel = await Task.Run(() =>
                    _dataService.GetGenericPersonnelByFacilityPersonnelId(selectedItem.FacilityPersonnelId));
                if (personnel == null)
                {
                    Application.Current.MainPage = new Login();
                    return;
                }
                // The phone number comes from a second lookup, not from the list item; a CellPhone
                // of "5551234" becomes the URI "tel:5551234", which the device's dialer handles.
                await Launcher.OpenAsync(new Uri($"tel:{personnel.CellPhone}"));
            }
            else
            {
                var selectedItem = (FacilityPersonnel)label.BindingContext;
                var personnel = await Task.Run(() =>
                    _dataService.GetGenericPersonnelByFacilityPersonnelId(selectedItem.FacilityPersonnelId));
                if (personnel == null)
                {
                    Application.Current.MainPage = new Login();
                    return;
                }
                await Launcher.OpenAsync(new Uri($"tel:{personnel.CellPhone}"));
            }
                
        }

        /// <summary>
        /// Does the same push as ListView_ItemTapped, but it is raised by a Label or RadBorder
        /// inside an item.
        /// </summary>
        private async void View_OnTapped(object sender, EventArgs e)
        {
            var label = sender as Label;
            if (label == null)
            {
                var border = (RadBorder)sender;
                var selectedItem = (FacilityPersonnel)border.BindingContext;
                await (Application.Current.MainPage as MasterDetailPage)
                    .Detail.Navigation.PushAsync(new PageFranPersonnelView(selectedItem.FacilityPersonnelId,
                        selectedItem.GenericPersonnelId, selectedItem.Position, selectedItem.PublicImagePath, selectedItem.FullName,
                        string.Empty,
                        0));
            }
            else
            {
                var selectedItem = (FacilityPersonnel)label.BindingContext;
                await (Application.Current.MainPage as MasterDetailPage)
                    .Detail.Navigation.PushAsync(new PageFranPersonnelView(selectedItem.FacilityPersonnelId,
                        selectedItem.GenericPersonnelId, selectedItem.Position, selectedItem.PublicImagePath, selectedItem.FullName,
                        string.Empty,
                        0));
            }
        }
    }
}
