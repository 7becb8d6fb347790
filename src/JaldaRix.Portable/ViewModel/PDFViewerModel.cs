/*
 * Holds a Telerik RadFixedDocument and a DownloadPDF command. When a document is set, the command
 * exports it in PDF format into a memory stream.
 */
using System.IO;
using System.Windows.Input;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Windows.Documents.Fixed.Model;
using Xamarin.Forms;

namespace JaldaRix.Portable.ViewModel
{
    public class PDFViewerModel
    {
        public RadFixedDocument Document { get; set; }
        public ICommand DownloadPDF { get; set; }

        public PDFViewerModel()
        {
            DownloadPDF = new Command(DownloadPDFExecute);
        }


        /// <summary>
        /// The command parameter is not used. The document to export is read from the Document
        /// property.
        /// </summary>
        protected void DownloadPDFExecute(object para)
        {
            var document = this.Document;
            // With no document assigned, the command does nothing.
            if (document != null)
            {

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    PdfFormatProvider formatProvider = new PdfFormatProvider();
                    formatProvider.Export(document, memoryStream);
                }
            }
        }
    }
}
