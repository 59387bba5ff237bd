// Stand-in for E-iceblue's Spire.Doc, which no registry here serves. It keeps the document as
// WordprocessingML (Word 2007 XML) through DocumentFormat.OpenXml, saved even under a .doc name,
// which Word and LibreOffice open by their content. Only the members Report calls are here.
using System.Drawing;
using DocumentFormat.OpenXml;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Spire.Doc.Fields
{
    public class TextRange : DocumentObject
    {
        internal TextRange(OpenXmlElement element)
            : base(element)
        {
        }

        public CharacterFormat CharacterFormat => new CharacterFormat((W.Run)Element);
    }

    public class CharacterFormat
    {
        private readonly W.Run run;

        internal CharacterFormat(W.Run run)
        {
            this.run = run;
        }

        private W.RunProperties Properties => run.RunProperties ?? run.PrependChild(new W.RunProperties());

        /// <summary>The size in points.</summary>
        public float FontSize
        {
            set { Properties.FontSize = new W.FontSize { Val = ((int)(value * 2)).ToString() }; }
        }

        public string FontName
        {
            set { Properties.RunFonts = new W.RunFonts { Ascii = value, HighAnsi = value, EastAsia = value }; }
        }

        public Color TextColor
        {
            set { Properties.Color = new W.Color { Val = DocumentObject.Hex(value) }; }
        }

        public bool Bold
        {
            set { Properties.Bold = value ? new W.Bold() : null; }
        }
    }
}
