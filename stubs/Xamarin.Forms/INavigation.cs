// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    /// <summary>
    /// Xamarin.Forms' INavigation also declares InsertPageBefore and animated overloads of
    /// PushModalAsync and PopToRootAsync.
    /// </summary>
    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        IReadOnlyList<Page> ModalStack { get; }
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task PopToRootAsync();
        Task PushModalAsync(Page page);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
        void RemovePage(Page page);
    }
}
