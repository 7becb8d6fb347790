// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

namespace Telerik.XamarinForms.DataControls.ListView
{
    // Starts empty and loads one page each time its RadListView asks (RadListView.SendLoadMore, the user
    // scrolling to the end). The app's loader runs off the calling thread, as on a phone, and returns the
    // page's items, or null when there are no more; after null the collection asks no more.
    public class ListViewLoadOnDemandCollection : ObservableCollection<object>
    {
        readonly Func<CancellationToken, IEnumerable> _loadMore;
        bool _done;

        public ListViewLoadOnDemandCollection(Func<CancellationToken, IEnumerable> loadMore)
        {
            _loadMore = loadMore;
        }

        internal async Task<bool> LoadMoreAsync()
        {
            if (_done)
                return false;
            var page = await Task.Run(() => _loadMore(CancellationToken.None));
            if (page == null)
            {
                _done = true;
                return false;
            }
            foreach (var item in page)
                Add(item);
            return true;
        }
    }
}
