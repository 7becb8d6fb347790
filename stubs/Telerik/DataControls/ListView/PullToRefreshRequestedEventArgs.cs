// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using System;

namespace Telerik.XamarinForms.DataControls.ListView
{
    public class PullToRefreshRequestedEventArgs : EventArgs
    {
    }
}
