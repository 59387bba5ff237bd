// Stand-in for E-iceblue's Spire.Doc, which no registry here serves. It keeps the document as
// WordprocessingML (Word 2007 XML) through DocumentFormat.OpenXml, saved even under a .doc name,
// which Word and LibreOffice open by their content. Only the members Report calls are here.
using DocumentFormat.OpenXml;
using Spire.Doc.Fields;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Spire.Doc.Documents
{
    public enum BreakType { LineBreak }

    public enum VerticalAlignment { Middle }

    public enum HorizontalAlignment { Center, Right }

    public class Paragraph : DocumentObject
    {
        internal Paragraph(OpenXmlElement element)
            : base(element)
        {
        }

        internal static Paragraph AppendTo(OpenXmlElement owner)
        {
            return new Paragraph(owner.AppendChild(new W.Paragraph()));
        }

        public DocumentObjectCollection Items => new DocumentObjectCollection(Element);

        public ParagraphFormat Format => new ParagraphFormat(Element);

        public TextRange AppendText(string text)
        {
            return new TextRange(Element.AppendChild(new W.Run(new W.Text(text) { Space = SpaceProcessingModeValues.Preserve })));
        }

        /// <summary>LineBreak, the one break there is here, is a line break within the paragraph.</summary>
        public void AppendBreak(BreakType breakType)
        {
            Element.AppendChild(new W.Run(new W.Break()));
        }

        /// <summary>
        /// A live field that Word and LibreOffice compute when they lay the document out;
        /// fieldName stands in its place until then.
        /// </summary>
        public void AppendField(string fieldName, FieldType fieldType)
        {
            string instruction = fieldType == FieldType.FieldPage ? " PAGE " : " NUMPAGES ";
            Element.AppendChild(new W.SimpleField(new W.Run(new W.Text(fieldName))) { Instruction = instruction });
        }
    }

    public class ParagraphFormat
    {
        private readonly OpenXmlElement paragraph;

        internal ParagraphFormat(OpenXmlElement paragraph)
        {
            this.paragraph = paragraph;
        }

        public HorizontalAlignment HorizontalAlignment
        {
            set
            {
                W.ParagraphProperties properties = paragraph.GetFirstChild<W.ParagraphProperties>() ?? paragraph.PrependChild(new W.ParagraphProperties());
                properties.Justification = new W.Justification { Val = value == HorizontalAlignment.Center ? W.JustificationValues.Center : W.JustificationValues.Right };
            }
        }
    }
}
