/*
 * Fills the drawer list with three entries and handles a tap on one of them. The "Setting" entry
 * pushes a Residents page onto the current detail stack. Any other entry stores its title under
 * "MenuName" in the application properties and replaces the detail with a new navigation page
 * rooted at FrmHome. Both paths then close the drawer.
 */
using System.Collections.Generic;
using JaldaRix.Portable.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMasterDetailPage : MasterDetailPage
    {
        public MainMasterDetailPage()
        {
            InitializeComponent();

            navigationDrawerList.ItemsSource = GetMasterPageLists();
        }

        void OnMenuSelected(object sender, SelectedItemChangedEventArgs e)
        {
            MasterPageList nameTab = (MasterPageList)e.SelectedItem;
             if (nameTab.Title == "Setting")
            {
                this.Detail.Navigation.PushAsync(new Residents());

                this.IsPresented = false;
                return;
            }

            // This is set before FrmHome is built, so the title is already stored while that page
            // is being constructed.
            Application.Current.Properties["MenuName"] = nameTab.Title;
            this.Detail = new NavigationPage(new FrmHome());
            this.IsPresented = false;
        }
        List<MasterPageList> GetMasterPageLists()
        {
            List<MasterPageList> navigationDrawerList = new List<MasterPageList>
        {
            new MasterPageList () {Title = "Games", Icon="users.png"},
            new MasterPageList () {Title = "Movies", Icon="users.png"},
            new MasterPageList () {Title = "Setting", Icon="users.png"},
        };

            return navigationDrawerList;
        }
    }
    /// <summary>
    /// Title is the value OnMenuSelected compares against "Setting".
    /// </summary>
    public class MasterPageList
    {
        public string Title { get; set; }
        public string Icon { get; set; }
    }
}
