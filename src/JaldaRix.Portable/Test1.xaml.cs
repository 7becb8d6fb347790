/*
 * Page whose XAML bindings read from a new ListViewModel, assigned as binding context after the
 * markup has loaded.
 */
using JaldaRix.Portable.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable
{
    [XamlFilePath("Test1.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Test1 : ContentPage
    {
      
        public Test1()
        {
            InitializeComponent();

            this.BindingContext = new ListViewModel();
        }
    }
}
