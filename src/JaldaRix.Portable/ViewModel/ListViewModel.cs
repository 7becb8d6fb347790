/*
 * Supplies a Telerik load-on-demand collection whose callback pulls the next batch from the
 * inherited Holiday.GetData. The callback returns null when isNoData is set, when GetData yields
 * null, or after an error. For an error it also posts an alert to the main thread.
 */
using JaldaRix.Core.Model;
using JaldaRix.Core.Service;
using System.Collections.Generic;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaldaRix.Portable.ViewModel
{
    public class ListViewModel : Holiday
    {
        public ListViewLoadOnDemandCollection Source { get; set; }

        private int lodTriggerCount = 0;
        private int prevlodTriggerCount = 0;

        private bool isNoData = false;

        private HolidayDataService _db = new HolidayDataService();

        private List<string> TestList = new List<string>();

        public ListViewModel()
        {
            Source = new ListViewLoadOnDemandCollection(
                   (token) =>
                   {
                       try
                       {
                           if (isNoData)
                               return null;

                           // .Result blocks the callback's thread until GetData finishes. A
                           // failure surfaces here as an AggregateException and lands in the catch
                           // below.
                           var result = base.GetData().Result;

                           if (result != null)
                           {
                               Device.BeginInvokeOnMainThread(() =>
                               {
                               });

                               return result;
                           }
                       }
                       catch
                       {
                           // The alert is queued on the main thread, and the callback returns null
                           // at once without waiting for the user to dismiss it.
                           Device.BeginInvokeOnMainThread(async () =>
                               await Application.Current.MainPage.DisplayAlert("Error", "please check your internet connection and try again", "Ok"));
                           return null;
                       }

                       return null;
                   });
        }
    }
}
