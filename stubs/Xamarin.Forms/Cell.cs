// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
namespace Xamarin.Forms
{
    // One row of a ListView, made from its ItemTemplate.
    public abstract class Cell : Element
    {
    }

    [ContentProperty(nameof(View))]
    public class ViewCell : Cell
    {
        View _view;

        public View View
        {
            get => _view;
            set
            {
                RemoveLogicalChild(_view);
                _view = value;
                AddLogicalChild(value);
            }
        }
    }
}
