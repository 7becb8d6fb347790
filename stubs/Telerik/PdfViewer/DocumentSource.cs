// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using System;

namespace Telerik.XamarinForms.PdfViewer
{
    public abstract class DocumentSource
    {
    }

    public class UriDocumentSource : DocumentSource
    {
        public UriDocumentSource(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; }
    }

    public class SourceExceptionEventArgs : EventArgs
    {
        public SourceExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }
}
