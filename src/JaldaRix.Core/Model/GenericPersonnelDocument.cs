/*
 * Describes one personnel document row and maps its upload and DocuSign fields to status words,
 * following the same rules as the resident document model.
 */
namespace JaldaRix.Core.Model
{
    public class GenericPersonnelDocument
    {
        public int? GenericPersonnelDocumentNameId { get; set; }
        public int? GenericPersonnelDocumentId { get; set; }
        public string DocusignEnvelopeId { get; set; }
        public string DocusignTemplateId { get; set; }
        public bool HasFileUploaded { get; set; }
        public string DocumentName { get; set; }
        public bool HasDownloadFile { get; set; }

        /// <summary>
        /// Returns "File Uploaded" when HasFileUploaded is true, otherwise "None".
        /// </summary>
        public string HasFileWord {
            get
            {
                if (this.HasFileUploaded)
                {
                    return "File Uploaded";
                }

                return "None";
            }
        }
        /// <summary>
        /// The envelope id takes precedence over the template id: an envelope gives "DocuSign
        /// Sent", a template alone gives "Not Applicable", and neither gives "None".
        /// </summary>
        public string DocuSignWord
        {
            get
            {
                if (!string.IsNullOrEmpty(this.DocusignEnvelopeId))
                {
                    return "DocuSign Sent";
                }

                if (!string.IsNullOrEmpty(this.DocusignTemplateId))
                {
                    return "Not Applicable";
                }

                return "None";
            }
        }
        public GenericPersonnelDocument()
        {

        }
    }
}
