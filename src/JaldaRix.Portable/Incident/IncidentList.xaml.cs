/*
 * Shows a facility's resident incidents and lets the user open, add, download as PDF or delete
 * them, running each data service call on a thread-pool thread through Task.Run and showing
 * BusyIndicator while it runs. Opening an incident fetches the full record and stores it in the
 * shared Application.Current.Properties["Incident"] entry before pushing IncidentAdd1, while the
 * add actions null that entry first. Every navigation casts Application.Current.MainPage to
 * MasterDetailPage and pushes onto its Detail, so the page must be hosted inside one. The list is
 * reloaded on construction, on each appearance, on pull to refresh and after a delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Incident
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncidentList : ContentPage
    {
        public Action<ContentPage> PushPage;

        /// <summary>
        /// One service instance is shared by every handler on this page for listing, fetching,
        /// downloading and deleting.
        /// </summary>
        FacilityResidentIncidentDataService _service = new FacilityResidentIncidentDataService();


        /// <summary>
        /// Facility whose incidents are listed; it is also passed to every IncidentAdd1 page opened
        /// from here.
        /// </summary>
        private int _facilityId;

        public IncidentList(int facilityId)
        {
            InitializeComponent();


            _facilityId = facilityId;
            // LoadData is async void, so the constructor returns before the list arrives.
            LoadData();
        }

        private async void LoadData()
        {
            BusyIndicator.IsBusy = true;

            var result = await Task.Run(() =>
            {
                return _service.GetAllByFacility(_facilityId);
            });

            // A null result from the service sends the app back to Login by replacing the whole
            // main page.
            if (result == null)
            {
                Application.Current.MainPage = new Login();
            }

            listView.ItemsSource = result;
            listView.BindingContext = result;



            // The no-data label shows only for a non-null empty list; a null result hides it.
            if (result != null && result.Count == 0)
            {
                lblNoData.IsVisible = true;
            }
            else
            {
                lblNoData.IsVisible = false;
            }

            BusyIndicator.IsBusy = false;
         

            
        }

        private async void BtnAdd_OnClicked(object sender, EventArgs e)
        {
            // The "Incident" entry is set to null only when the key already exists, so this
            // handler never creates it.
            if (Application.Current.Properties.ContainsKey("Incident"))
            {
                Application.Current.Properties["Incident"] = null;
            }
           

            // An empty resident id list and false as the third argument; imgAddAction_OnClicked
            // makes the same call but passes true.
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new IncidentAdd1(new List<int>(), _facilityId,false));
        }

        private async void ListView_ItemTapped(object sender, ItemTapEventArgs e)
        {

            BusyIndicator.IsBusy = true;
            // The as cast yields null when the tapped item is not a FacilityResidentIncident.
            var selectedIncident = e.Item as FacilityResidentIncident;

            var result = await Task.Run(() =>
            {
                // The full record is fetched by id instead of using the list item, and its
                // FacilityResidentIds go to the next page.
                return _service.GetById(selectedIncident.FacilityResidentIncidentId);
            });

            Application.Current.Properties["Incident"] = result;
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new IncidentAdd1(result.FacilityResidentIds, _facilityId,true));
        }

        private void RefreshRequested(object sender, PullToRefreshRequestedEventArgs e)
        {
            // LoadData is not awaited, so EndRefresh runs at once, before the reload has finished.
            LoadData();
            listView.EndRefresh(false);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Reloading here refreshes the list each time the page becomes visible again, such as
            // on return from IncidentAdd1.
            LoadData();
        }

        protected override async void OnDisappearing()
        {
           
        }

        private async void imgAddAction_OnClicked(object sender, EventArgs e)
        {
            var page = Application.Current.MainPage as MasterDetailPage;

        

            if (Application.Current.Properties.ContainsKey("Incident"))
            {
                Application.Current.Properties["Incident"] = null;
            }
            await page.Detail.Navigation.PushAsync(new IncidentAdd1(new List<int>(), _facilityId,true));
        }
        private async void View_OnTapped(object sender, EventArgs e)
        {
            BusyIndicator.IsBusy = true;
            // The tapped view is either a Label or a RadBorder; in both branches its
            // BindingContext must hold the incident id as an int, or the cast throws.
            if (sender is Label)
            {
                var view = sender as Label;

                var incidentId = (int) view.BindingContext;

                var result = await Task.Run(() =>
                {
                    return _service.GetById(incidentId);
                });

                Application.Current.Properties["Incident"] = result;

                var page = Application.Current.MainPage as MasterDetailPage;

                await page.Detail.Navigation.PushAsync(new IncidentAdd1(result.FacilityResidentIds, _facilityId,true));
            }
            else
            {
                var view = (RadBorder) sender;

                var incidentId = (int) view.BindingContext;

                var result = await Task.Run(() =>
                {
                    return _service.GetById(incidentId);
                });

                Application.Current.Properties["Incident"] = result;

                var page = Application.Current.MainPage as MasterDetailPage;

                await page.Detail.Navigation.PushAsync(new IncidentAdd1(result.FacilityResidentIds, _facilityId, true));
            }

            BusyIndicator.IsBusy = false;
        }

        private async void Download_OnTapped(object sender, EventArgs e)
        {
            // Any exception from the cast, the download or navigation lands in the catch, which
            // clears the busy indicator and shows the same alert as a null download.
            try
            {
                BusyIndicator.IsBusy = true;
                if (sender is Label)
                {
                    var v = sender as Label;

                    var incidentId = (int) v.BindingContext;

                    var result = await Task.Run(() =>
                    {
                        return _service.GetDownload(incidentId);
                    });


                    // A null download result shows an alert and returns early, so no PDFViewer is
                    // pushed.
                    if (result == null)
                    {
                        await DisplayAlert("", "error downloading file", "OK");
                        BusyIndicator.IsBusy = false;
                        return;
                    }
                    // The downloaded result is handed straight to PDFViewer for display.
                    await ((MasterDetailPage) Application.Current.MainPage).Detail.Navigation.PushAsync(new PDFViewer(result));
                }
                else
                {
                    var v = (RadBorder)sender;
                    var incidentId = (int)v.BindingContext;

                    var result = await Task.Run(() =>
                    {
                        return _service.GetDownload(incidentId);
                    });


                    if (result == null)
                    {
                        await DisplayAlert("", "error downloading file", "OK");
                        BusyIndicator.IsBusy = false;
                        return;
                    }


                    await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new PDFViewer(result));
                }
             
                BusyIndicator.IsBusy = false;
              
                BusyIndicator.IsBusy = false;
            }
            catch (Exception exception)
            {
                BusyIndicator.IsBusy = false;
                await DisplayAlert("", "error downloading file", "OK");
            }
        }


        private async void Delete_OnTapped(object sender, EventArgs e)
        {
            // DisplayAlert with accept and cancel buttons returns true only when "Yes" is chosen.
            if (await DisplayAlert("Delete", "Do you want to deleted selected incident?","Yes","No"))
            {
                BusyIndicator.IsBusy = true;

                // The current user's id is read from the app properties and converted to int for
                // the delete call.
                var userId = Convert.ToInt32(Application.Current.Properties["UserId"]);
                string message;

                if (sender is Label)
                {
                    var v = sender as Label;

                    var incidentId = (int) v.BindingContext;

                    message = await Task.Run(() =>
                    {
                        return _service.Delete(incidentId, userId);
                    });
                }
                else
                {
                    var v = (RadBorder)sender;

                    var incidentId = (int)v.BindingContext;

                    message = await Task.Run(() =>
                    {
                        return _service.Delete(incidentId, userId);
                    });

                  

                }
                // The delete call returns a string; any non-empty text is shown as an error, and
                // an empty string counts as success.
                if (message.Any())
                    await DisplayAlert("Error!", message, "Ok");
                // The list is reloaded after every delete attempt, whether or not an error message
                // came back.
                LoadData();
                BusyIndicator.IsBusy = false;
            }

        }
    }
}
