/*
 * The franchisee's drawer page, whose menu offers Home and My Profile. My Profile is pushed over
 * the current detail page and keeps its back stack. Any other choice, here only Home, replaces the
 * detail with a new navigation stack rooted at PageHome and drops whatever was open. Either choice
 * closes the drawer.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MstrPageFranchisee : MasterDetailPage
    {
        public MstrPageFranchisee()
        {
            InitializeComponent();

            navigationDrawerList.ItemsSource = GetMasterPageLists();
        }

        async void OnMenuSelected(object sender, SelectedItemChangedEventArgs e)
        {
            MasterPageList nameTab = e.SelectedItem as MasterPageList;
            if (nameTab == null)
            {
                return;
            }

            // Unselect, so that the same item opens its page again next time.
            navigationDrawerList.SelectedItem = null;

            // The match is by title text, so a change to the title in GetMasterPageLists changes
            // which branch an entry takes.
            if (nameTab.Title == "My Profile")
            {
                this.IsPresented = false;
                await this.Detail.Navigation.PushAsync(new PageFranchiseeProfile());
                return;
            }

            this.Detail = new NavigationPage(new PageHome());
            this.IsPresented = false;
        }

        List<MasterPageList> GetMasterPageLists()
        {
            return new List<MasterPageList>
            {
                new MasterPageList() { Title = "Home", Icon = "users.png" },
                new MasterPageList() { Title = "My Profile", Icon = "users.png" },
            };
        }
    }
}
