// Stand-in for Telerik Document Processing (not the real product); see README.md.
using System;
using System.IO;
using Telerik.Windows.Documents.Fixed.Model;

namespace Telerik.Windows.Documents.Fixed.FormatProviders.Pdf
{
    // Only an unused view model (PDFViewerModel) calls it; the stand-in cannot write a document.
    public class PdfFormatProvider
    {
        public void Export(RadFixedDocument document, Stream output)
        {
            throw new NotSupportedException("The Telerik stand-in does not export PDF documents.");
        }
    }
}
