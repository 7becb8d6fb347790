// Stand-in for Telerik Document Processing (not the real product); see README.md.
namespace Telerik.Windows.Documents.Fixed.Model
{
    // Only an unused view model (PDFViewerModel) holds one.
    public class RadFixedDocument
    {
    }
}
