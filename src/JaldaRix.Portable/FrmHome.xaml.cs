/*
 * Builds the home screen as four tabs and gives each tab page a PushPage delegate that pushes new
 * pages, without animation, onto this TabbedPage's own navigation stack rather than onto a tab's.
 * AddTab sets each tab's title and a font-glyph icon, first turning a logical font name into the
 * name the running platform resolves. Tabs appear in the order AddTab is called, and only the
 * first is wrapped in a NavigationPage.
 */
using JaldaRix.Portable.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrmHome : TabbedPage
    {
        public FrmHome()
        {
            InitializeComponent();

            // Every PushPage uses FrmHome's Navigation, so even the Residents tab, though wrapped
            // in a NavigationPage below, pushes onto the stack that holds the tab host.
            var frmResident = new Residents
            {
                PushPage = page => Navigation.PushAsync(page, false)
            };
            var frmEvent = new CalendarEvent
            {
                PushPage = page => Navigation.PushAsync(page, false)
            };

            var frmProfile = new MyProfile
            {
                PushPage = page => Navigation.PushAsync(page, false)
            };

            var facilityActivity = new FacilityActivity
            {
                PushPage = page =>Navigation.PushAsync(page,false)
            };

            // Call order fixes tab order; Residents is the only tab passed inNav true.
            AddTab(frmResident, "Residents", true, "\uf0c0","FontAwesomeSolid");
            AddTab(frmEvent, "Calendar", false, "\uf133", "FontAwesomeSolid");
            AddTab(facilityActivity, "Facility", false, "\uf015", "FontAwesomeSolid");
            AddTab(frmProfile, "Me", false, "\uf0f0", "FontAwesomeSolid");
        }

        private void AddTab(Page page, string title, bool inNav, string? icon = null, string? fontFamily = null)
        {

            page.Title = title;
            // With a null icon no name mapping runs, yet a FontImageSource with a null glyph is
            // still assigned below.
            if (icon != null)
            {
                // iOS looks fonts up by their registered font name, Android by asset file plus a
                // #style suffix; a name matching no case, or any other platform, keeps the name
                // given.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    switch (fontFamily)
                    {
                        case "FontAwesomeSolid":
                            fontFamily = "FontAwesome5Free-Solid";
                            break;
                        case "FontAwesomeRegular":
                            fontFamily = "FontAwesome5Free-Regular";
                            break;
                        case "FontAwesomeBrands":
                            fontFamily = "FontAwesome5Brands-Regular";
                            break;
                    }
                }
                if (Device.RuntimePlatform == Device.Android)
                {
                    switch (fontFamily)
                    {
                        case "FontAwesomeSolid":
                            fontFamily = "FontAwesome5Solid.otf#Regular";
                            break;
                        case "FontAwesomeRegular":
                            fontFamily = "FontAwesome5Regular.otf#Regular";
                            break;
                        case "FontAwesomeBrands":
                            fontFamily = "FontAwesome5Brands.otf#Regular";
                            break;
                    }
                }
            }

            if (inNav)
            {
                // The tab bar reads title and icon from its direct child, so they go on the
                // wrapper, not on the wrapped page.
                var navPage = new NavigationPage(page)
                {
                    IconImageSource = new FontImageSource
                    {
                        FontFamily = fontFamily,
                        Glyph = icon,
                        Color = Color.FromHex("#FF000000")
                    },
                    Title = title
                };
                Children.Add(navPage);
            }
            else
            {
                page.IconImageSource = new FontImageSource
                {
                    FontFamily = fontFamily,
                    Glyph = icon,
                    Color = Color.FromHex("#FF000000")
                };
                page.Title = title;
                Children.Add(page);
            }

        }
    }
}
