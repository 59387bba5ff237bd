using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Report
{
    /// <summary>
    /// The PDF report's font, paragraphs, header and "第 N 页 / 共 M 页" footer. Header and footer
    /// are drawn only while PAGE_NUMBER is true, which mergePDFFiles sets for the merged report.
    /// </summary>
    public class HeaderAndFooterEvent : PdfPageEventHelper
    {
        public static Rectangle rect = PageSize.A4;
        public static PdfTemplate tpl;
        public static bool PAGE_NUMBER;
        public static string HeaderRight = "";
        // iText's built-in Chinese font: no font file is needed on any system.
        private static readonly BaseFont baseFont = BaseFont.CreateFont("STSong-Light", "UniGB-UCS2-H", BaseFont.NOT_EMBEDDED);
        private static Font font = new Font(baseFont, 12);

        public static void SetFont(BaseColor color, int size, int style)
        {
            font = new Font(baseFont, size, style, color);
        }

        public static Paragraph AddParagraph(string text)
        {
            return new Paragraph(text, font);
        }

        public static Paragraph AddParagraph(string text, int alignment, int spacingBefore, int spacingAfter, float multipliedLeading)
        {
            Paragraph paragraph = new Paragraph(text, font);
            paragraph.Alignment = alignment;
            paragraph.SpacingBefore = spacingBefore;
            paragraph.SpacingAfter = spacingAfter;
            paragraph.SetLeading(0, multipliedLeading);
            return paragraph;
        }

        public static void DrawHeader(PdfWriter writer, Document document)
        {
            if (PAGE_NUMBER)
            {
                ShowText(writer, HeaderRight, Element.ALIGN_RIGHT, rect.Right - document.RightMargin, rect.Top - document.TopMargin / 2);
            }
        }

        /// <summary>
        /// The footer's text ends at the centre of the page and tpl, which gets the total and
        /// " 页" when the document closes, begins there.
        /// </summary>
        public static void DrawFooter(PdfWriter writer, Document document)
        {
            if (PAGE_NUMBER)
            {
                float y = document.BottomMargin / 2;
                ShowText(writer, "第 " + writer.PageNumber + " 页 / 共 ", Element.ALIGN_RIGHT, rect.Width / 2, y);
                writer.DirectContent.AddTemplate(tpl, rect.Width / 2, y);
            }
        }

        public static void DrawPageTotal(PdfWriter writer, Document document)
        {
            if (PAGE_NUMBER)
            {
                tpl.BeginText();
                tpl.SetFontAndSize(baseFont, 10);
                tpl.ShowText(writer.PageNumber + " 页");
                tpl.EndText();
            }
        }

        private static void ShowText(PdfWriter writer, string text, int alignment, float x, float y)
        {
            PdfContentByte cb = writer.DirectContent;
            cb.BeginText();
            cb.SetFontAndSize(baseFont, 10);
            cb.ShowTextAligned(alignment, text, x, y, 0);
            cb.EndText();
        }

        public override void OnStartPage(PdfWriter writer, Document document)
        {
            DrawHeader(writer, document);
        }

        public override void OnEndPage(PdfWriter writer, Document document)
        {
            DrawFooter(writer, document);
        }

        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
            DrawPageTotal(writer, document);
        }
    }
}
