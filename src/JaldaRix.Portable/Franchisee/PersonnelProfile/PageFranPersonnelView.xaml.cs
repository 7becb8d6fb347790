/*
 * Shows one facility personnel member's name and position, and turns taps on its images into
 * navigation to that person's detail pages. The constructor keeps the values passed in by the
 * caller and fills the two labels at once. Each tap handler pushes a new page onto the Detail
 * navigation stack of the application's master-detail main page. Every handler passes the same
 * three values (facility personnel id, name and position), so each detail page is tied to the same
 * person.
 */
using System;
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee.PersonnelProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageFranPersonnelView : ContentPage
    {
        private int _facilityPersonnelId;
        private string _facilityPersonnelName;
        private string _strBirthDate;
        private int _age;
        public string _publicImagePath;
        public string _position;
        private int _genericPersonnelId;

        private bool _firstLoad = true;
        FacilityPersonnelDataService _dataService = new FacilityPersonnelDataService();

        public PageFranPersonnelView(int facilityPersonnelId, int genericPersonnelId, string position, string publicImagePath, string facilityPersonnelName, string strBirthDate, int age)
        {
            // InitializeComponent must run first, since lblName and lblPosition are created by the
            // compiled XAML and are null until it has run.
            InitializeComponent();

            _facilityPersonnelId = facilityPersonnelId;
            _facilityPersonnelName = facilityPersonnelName;
            _genericPersonnelId = genericPersonnelId;
            lblName.Text = _facilityPersonnelName;
            lblPosition.Text = position;

            _facilityPersonnelId = facilityPersonnelId;
            _position = position;
            _publicImagePath = publicImagePath;
            _strBirthDate = strBirthDate;
            _age = age;
        }

        private async void imgFacilityRelatedInfo_OnTapped(object sender, EventArgs e)
        {
            // The cast needs the application's MainPage to be a MasterDetailPage. Pushing onto its
            // Detail keeps the master menu in place, and back navigation returns to this page.
            await (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(
                new PageFranPersonnelFacilityInfo(_facilityPersonnelId, _facilityPersonnelName, _position));
        }

        private async void imgFacilityOthers_OnTapped(object sender, EventArgs e)
        {
            await (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(
                new PageFranPersonnelOtherInfo(_facilityPersonnelId, _facilityPersonnelName, _position));
        }

        private async void imgCriminal_OnTapped(object sender, EventArgs e)
        {
            // The criminal record, document and health screening pages sit in sibling namespaces
            // and are named relative to this one.
            await (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(
                new PersonnelCriminalRecord.PageCriminalList(_facilityPersonnelId, _facilityPersonnelName, _position));
        }

        private async void imgEdit_OnTapped(object sender, EventArgs e)
        {
            await (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(
                new PageFranPersonnelPersonalInfo(_facilityPersonnelId, _facilityPersonnelName, _position));
        }

        private async void imgDocuments_OnTapped(object sender, EventArgs e)
        {
            await (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(
                new PersonnelDocuments.PersonnelDoc(_facilityPersonnelId, _facilityPersonnelName, _position));
        }

        private async void imgScreening_OnTapped(object sender, EventArgs e)
        {
            // A new page instance is built on every tap, so repeated taps stack separate copies of
            // the page.
            await (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(
                new PersonnelHealthScreening.HealthScreeningList(_facilityPersonnelId, _facilityPersonnelName, _position));
        }
    }
}
