// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Telerik.XamarinForms.PdfViewer
{
    // Its items are logical children, so a bound item Command reads the page's BindingContext.
    [ContentProperty(nameof(Items))]
    public class RadPdfViewerToolbar : View
    {
        public static readonly BindableProperty PdfViewerProperty = BindableProperty.Create(nameof(PdfViewer), typeof(RadPdfViewer), typeof(RadPdfViewerToolbar));

        public RadPdfViewerToolbar()
        {
            Items = LogicalChild.Collection<PdfViewerToolbarItemBase>(this);
        }

        public RadPdfViewer PdfViewer
        {
            get => (RadPdfViewer)GetValue(PdfViewerProperty);
            set => SetValue(PdfViewerProperty, value);
        }

        public IList<PdfViewerToolbarItemBase> Items { get; }
    }
}
