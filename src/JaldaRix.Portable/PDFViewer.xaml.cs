/*
 * Shows a PDF loaded from a URL and offers a command that hands the same URL to the device. The
 * constructor stores the URL, builds the command, binds the page to itself, then points the viewer
 * at the document.
 */
using System;
using System.Windows.Input;
using Telerik.XamarinForms.PdfViewer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable
{
    [XamlFilePath("PDFViewer.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PDFViewer : ContentPage
    {
        public ICommand SavePdfDocumentCommand { get; set; }
        public string _pdfUrl { get; set; }

        public PDFViewer(string pdfUrl)
        {
            InitializeComponent();
            _pdfUrl = pdfUrl;
            this.SavePdfDocumentCommand = new Command(this.SavePdfDocumentCommandExecute);
            // The command must exist first, since this property raises no change notice and a
            // later assignment would go unseen by bindings.
            BindingContext = this;
            Uri source = new Uri(_pdfUrl);
            pdfViewer.Source = new UriDocumentSource(source);
        }
        protected async void SavePdfDocumentCommandExecute()
        {
            
            // Lets the platform open the URL in another app; the boolean result is not checked.
            await Launcher.TryOpenAsync(new Uri(_pdfUrl));


        }

        void PdfViewerSourceException(object sender, SourceExceptionEventArgs e)
        {
            var exceptionMessage = e.Exception.Message;
        }
    }
}
