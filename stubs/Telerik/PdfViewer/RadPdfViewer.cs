// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using System;
using Xamarin.Forms;

namespace Telerik.XamarinForms.PdfViewer
{
    // Keeps its Source (a test reads ((UriDocumentSource)Source).Uri); it loads and shows nothing,
    // so SourceException is never raised.
    public class RadPdfViewer : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(DocumentSource), typeof(RadPdfViewer));

        public DocumentSource Source
        {
            get => (DocumentSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public DataTemplate SourceExceptionTemplate { get; set; }
        public double PageSpacing { get; set; }
        public double MinZoomLevel { get; set; }
        public double MaxZoomLevel { get; set; }

#pragma warning disable CS0067 // raised only when a document fails to load, which never happens here
        public event EventHandler<SourceExceptionEventArgs> SourceException;
#pragma warning restore CS0067
    }
}
