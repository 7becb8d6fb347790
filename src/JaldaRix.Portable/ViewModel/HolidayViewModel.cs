/*
 * Subclass of Holiday that adds only an empty constructor, so all its data and behaviour come from
 * Holiday.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace JaldaRix.Portable.ViewModel
{
    public class HolidayViewModel : Holiday
    {
        public HolidayViewModel()
        {

        }
    }
}
