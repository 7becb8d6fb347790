// Stand-in for the JaldaRix backend (not the real one): a minimal PDF written by hand, one text line after another.
using System.Text;

namespace JaldaRix.Api.Web
{
    public static class Pdf
    {
        private const int LinesPerPage = 48;

        public static byte[] Make(string title, IEnumerable<string> lines)
        {
            var pages = lines.Select(Clean).Chunk(LinesPerPage).DefaultIfEmpty(Array.Empty<string>()).ToList();
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((_, i) => $"{4 + 2 * i} 0 R")) + $"] /Count {pages.Count} >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            for (var i = 0; i < pages.Count; i++)
            {
                var text = new StringBuilder("BT /F1 16 Tf 50 750 Td 16 TL (" + Clean(title) + ") Tj /F1 11 Tf T* T*");
                foreach (var line in pages[i])
                {
                    text.Append(" (").Append(line).Append(") Tj T*");
                }
                text.Append(" ET");
                objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 3 0 R >> >> /Contents {5 + 2 * i} 0 R >>");
                objects.Add($"<< /Length {text.Length} >>\nstream\n{text}\nendstream");
            }

            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            var xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
            {
                pdf.Append($"{offset:D10} 00000 n \n");
            }
            pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        // Plain ASCII with the string delimiters escaped, so that byte offsets are character offsets.
        private static string Clean(string line)
        {
            var text = new StringBuilder();
            foreach (var c in line ?? "")
            {
                if (c == '(' || c == ')' || c == '\\')
                {
                    text.Append('\\');
                }
                text.Append(c >= ' ' && c < 127 ? c : '?');
            }
            return text.ToString();
        }
    }
}
