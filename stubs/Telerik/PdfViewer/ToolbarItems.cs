// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using System.Windows.Input;
using Xamarin.Forms;

namespace Telerik.XamarinForms.PdfViewer
{
    // Not abstract: the app's XAML uses it for a toolbar item of its own (Text + Command).
    public class PdfViewerToolbarItemBase : Element
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(PdfViewerToolbarItemBase));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(PdfViewerToolbarItemBase));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        // The user taps the item: its Command runs if it can.
        public void SendClicked()
        {
            if (Command?.CanExecute(null) == true)
                Command.Execute(null);
        }
    }

    // The viewer's own items: they act on the shown document only, which is not drawn here.
    public class ZoomInToolbarItem : PdfViewerToolbarItemBase
    {
    }

    public class ZoomOutToolbarItem : PdfViewerToolbarItemBase
    {
    }

    public class NavigateToNextPageToolbarItem : PdfViewerToolbarItemBase
    {
    }

    public class NavigateToPreviousPageToolbarItem : PdfViewerToolbarItemBase
    {
    }

    public class NavigateToPageToolbarItem : PdfViewerToolbarItemBase
    {
    }

    public class FitToWidthToolbarItem : PdfViewerToolbarItemBase
    {
    }

    public class ToggleLayoutModeToolbarItem : PdfViewerToolbarItemBase
    {
    }
}
