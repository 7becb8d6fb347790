// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
namespace Xamarin.Forms
{
    public class FlyoutPage : Page
    {
        Page _flyout;
        Page _detail;

        public Page Flyout
        {
            get => _flyout;
            // Xamarin.Forms throws InvalidOperationException when the Flyout page has no Title;
            // this stub takes any page, null included.
            set => _flyout = Swap(_flyout, value);
        }

        public Page Detail
        {
            get => _detail;
            set => _detail = Swap(_detail, value);
        }

        public bool IsPresented { get; set; }

        Page Swap(Page old, Page value)
        {
            if (IsShown)
                old?.SendDisappearing();
            RemoveLogicalChild(old);
            AddLogicalChild(value);
            if (IsShown)
                value?.SendAppearing();
            return value;
        }

        internal override void SendAppearing()
        {
            base.SendAppearing();
            _flyout?.SendAppearing();
            _detail?.SendAppearing();
        }

        internal override void SendDisappearing()
        {
            _detail?.SendDisappearing();
            _flyout?.SendDisappearing();
            base.SendDisappearing();
        }
    }

    public class MasterDetailPage : FlyoutPage
    {
        public Page Master
        {
            get => Flyout;
            set => Flyout = value;
        }
    }
}
