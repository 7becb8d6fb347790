/*
 * The page that lists the current facility's holidays; a tap edits a holiday and a button adds
 * one. Each appearance and each pull-to-refresh builds a new ListViewModel for the facility. The
 * load fetches the first page off the UI thread into that model's Source. _viewModel marks the
 * newest model, so an overtaken load drops its result. Edit and add both open HolidayAddEdit.
 */
using System;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Portable.ViewModel;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.HolidayPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HolidayList : ContentPage
    {
        private ListViewModel _viewModel;

        public HolidayList()
        {
            InitializeComponent();
            // FacilityName must be in the application properties, or this throws.
            lblName.Text = Application.Current.Properties["FacilityName"].ToString();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            BindLoadOnDemand();
        }

        // A fresh model each time, so a holiday added or edited meanwhile shows: its first page is fetched
        // here, the list asks it for each further page.
        private async void BindLoadOnDemand()
        {
            var viewModel = new ListViewModel
            {
                FacilityId = Convert.ToInt32(Application.Current.Properties["FacilityId"])
            };
            _viewModel = viewModel;

            var holidays = await Task.Run(() => viewModel.GetData());

            if (viewModel != _viewModel)
            {
                // A later load has taken over.
                return;
            }

            if (holidays != null)
            {
                foreach (var holiday in holidays)
                {
                    viewModel.Source.Add(holiday);
                }
            }

            lblNoRecord.IsVisible = holidays == null;
            listView.ItemsSource = viewModel.Source;
            listView.EndRefresh(false);
        }

        private void RefreshRequested(object sender, PullToRefreshRequestedEventArgs e)
        {
            BindLoadOnDemand();
        }

        private async void ListView_ItemTapped(object sender, ItemTapEventArgs e)
        {
            // The item is cast with "as", so an item that is not a Holiday reaches HolidayAddEdit
            // as null.
            var holiday = e.Item as Holiday;
            await Navigation.PushAsync(new HolidayAddEdit(holiday));
        }

        private async void Button_OnClicked(object sender, EventArgs e)
        {
            // A new holiday keeps id 0 and facility 0 here; only its date is prefilled with today.
            var holiday = new Holiday { HolidayDate = DateTime.Today };
            await Navigation.PushAsync(new HolidayAddEdit(holiday));
        }
    }
}
