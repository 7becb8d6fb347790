/*
 * The callback waits on getData's task through Result, which blocks whichever thread the list
 * calls it on. Any exception becomes a null page instead of escaping into the list. A null first
 * page is allowed and leaves the list empty until the list asks for more.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telerik.XamarinForms.DataControls.ListView;

namespace JaldaRix.Portable.ViewModel
{
    // A load-on-demand list that starts with the page already fetched and asks getData for each further page.
    public static class LoadOnDemand
    {
        public static ListViewLoadOnDemandCollection Create<T>(List<T> firstPage, Func<Task<List<T>>> getData)
        {
            var source = new ListViewLoadOnDemandCollection(token =>
            {
                try
                {
                    return getData().Result;
                }
                catch
                {
                    return null;
                }
            });

            if (firstPage != null)
            {
                foreach (var item in firstPage)
                {
                    source.Add(item);
                }
            }

            return source;
        }
    }
}
