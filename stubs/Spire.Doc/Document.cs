// Stand-in for E-iceblue's Spire.Doc, which no registry here serves. It keeps the document as
// WordprocessingML (Word 2007 XML) through DocumentFormat.OpenXml, saved even under a .doc name,
// which Word and LibreOffice open by their content. Only the members Report calls are here.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Spire.Doc
{
    /// <summary>Every format is saved as WordprocessingML.</summary>
    public enum FileFormat { Doc }

    public enum FieldType { FieldPage, FieldNumPages }

    public class Document
    {
        private readonly List<Section> sections = new List<Section>();

        public Document()
        {
        }

        /// <summary>
        /// Reads a WordprocessingML package whatever its name. Its body becomes one section;
        /// section breaks are dropped, as the headers and footers they name stay in that package.
        /// </summary>
        public Document(string fileName)
        {
            using (WordprocessingDocument package = WordprocessingDocument.Open(fileName, false))
            {
                W.Body body = AddSection().Body.Element;
                // Only the body's elements are copied, so images, styles and numbering that the
                // package keeps in other parts and refers to by id are not carried over, whereas
                // Spire.Doc loads them with the document.
                body.Append(package.MainDocumentPart.Document.Body.ChildElements.Select(e => e.CloneNode(true)));
                foreach (W.SectionProperties properties in body.Descendants<W.SectionProperties>().ToList())
                {
                    properties.Remove();
                }
            }
        }

        public IReadOnlyList<Section> Sections => sections;

        public Section LastSection => sections.LastOrDefault();

        public Section AddSection()
        {
            Section section = new Section();
            sections.Add(section);
            return section;
        }

        public void SaveToFile(string fileName)
        {
            SaveToFile(fileName, FileFormat.Doc);
        }

        public void SaveToFile(string fileName, FileFormat fileFormat)
        {
            using (WordprocessingDocument package = WordprocessingDocument.Create(fileName, WordprocessingDocumentType.Document))
            {
                MainDocumentPart main = package.AddMainDocumentPart();
                W.Body body = new W.Body();
                foreach (Section section in sections)
                {
                    body.Append(section.Body.Element.ChildElements.Select(e => e.CloneNode(true)));
                    // A4 with 2 cm margins.
                    W.SectionProperties properties = new W.SectionProperties(
                        new W.PageSize { Width = 11906U, Height = 16838U },
                        new W.PageMargin { Top = 1134, Bottom = 1134, Left = 1134U, Right = 1134U, Header = 567U, Footer = 567U, Gutter = 0U });
                    if (section.HeadersFooters.Footer.Element.HasChildren)
                    {
                        FooterPart part = main.AddNewPart<FooterPart>();
                        part.Footer = (W.Footer)section.HeadersFooters.Footer.Element.CloneNode(true);
                        properties.PrependChild(new W.FooterReference { Type = W.HeaderFooterValues.Default, Id = main.GetIdOfPart(part) });
                    }
                    if (section.HeadersFooters.Header.Element.HasChildren)
                    {
                        HeaderPart part = main.AddNewPart<HeaderPart>();
                        part.Header = (W.Header)section.HeadersFooters.Header.Element.CloneNode(true);
                        properties.PrependChild(new W.HeaderReference { Type = W.HeaderFooterValues.Default, Id = main.GetIdOfPart(part) });
                    }
                    if (section == sections.Last())
                    {
                        body.Append(properties);
                    }
                    else
                    {
                        body.Append(new W.Paragraph(new W.ParagraphProperties(properties)));
                    }
                }
                // Word opens no cell without a paragraph, so a cell left blank gets an empty one.
                foreach (W.TableCell cell in body.Descendants<W.TableCell>().Where(c => !c.Elements<W.Paragraph>().Any()))
                {
                    cell.Append(new W.Paragraph());
                }
                main.Document = new W.Document(body);
            }
        }

        public void Close()
        {
            sections.Clear();
        }
    }

    public class Section
    {
        public Body Body { get; } = new Body();

        public HeadersFooters HeadersFooters { get; } = new HeadersFooters();

        public Paragraph AddParagraph()
        {
            return Paragraph.AppendTo(Body.Element);
        }

        public Table AddTable(bool showBorder)
        {
            Table table = new Table();
            if (showBorder)
            {
                table.Element.GetFirstChild<W.TableProperties>().TableBorders = new W.TableBorders(
                    new W.TopBorder { Val = W.BorderValues.Single, Size = 4U },
                    new W.LeftBorder { Val = W.BorderValues.Single, Size = 4U },
                    new W.BottomBorder { Val = W.BorderValues.Single, Size = 4U },
                    new W.RightBorder { Val = W.BorderValues.Single, Size = 4U },
                    new W.InsideHorizontalBorder { Val = W.BorderValues.Single, Size = 4U },
                    new W.InsideVerticalBorder { Val = W.BorderValues.Single, Size = 4U });
            }
            Body.ChildObjects.Add(table);
            return table;
        }
    }

    public class Body
    {
        internal readonly W.Body Element = new W.Body();

        public DocumentObjectCollection ChildObjects => new DocumentObjectCollection(Element);
    }

    public class HeadersFooters
    {
        public HeaderFooter Header { get; } = new HeaderFooter(new W.Header());

        public HeaderFooter Footer { get; } = new HeaderFooter(new W.Footer());
    }

    public class HeaderFooter
    {
        internal readonly OpenXmlElement Element;

        internal HeaderFooter(OpenXmlElement element)
        {
            Element = element;
        }

        public Paragraph AddParagraph()
        {
            return Paragraph.AppendTo(Element);
        }
    }

    public class DocumentObject
    {
        internal readonly OpenXmlElement Element;

        internal DocumentObject(OpenXmlElement element)
        {
            Element = element;
        }

        public DocumentObject Clone()
        {
            return Wrap(Element.CloneNode(true));
        }

        internal static DocumentObject Wrap(OpenXmlElement element)
        {
            if (element is W.Paragraph)
            {
                return new Paragraph(element);
            }
            if (element is W.Table)
            {
                return new Table(element);
            }
            if (element is W.Run)
            {
                return new TextRange(element);
            }
            return new DocumentObject(element);
        }

        internal static string Hex(Color color)
        {
            return color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
        }
    }

    /// <summary>The child elements of a body or paragraph, each wrapped as its kind.</summary>
    public class DocumentObjectCollection : IEnumerable<DocumentObject>
    {
        private readonly OpenXmlElement owner;

        internal DocumentObjectCollection(OpenXmlElement owner)
        {
            this.owner = owner;
        }

        public void Add(DocumentObject entity)
        {
            owner.AppendChild(entity.Element);
        }

        public IEnumerator<DocumentObject> GetEnumerator()
        {
            return owner.ChildElements.Select(DocumentObject.Wrap).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Table : DocumentObject
    {
        internal Table()
            : this(new W.Table(new W.TableProperties { TableWidth = new W.TableWidth { Width = "5000", Type = W.TableWidthUnitValues.Pct } }))
        {
        }

        internal Table(OpenXmlElement element)
            : base(element)
        {
        }

        public IReadOnlyList<TableRow> Rows => Element.Elements<W.TableRow>().Select(r => new TableRow(r)).ToList();

        /// <summary>Replaces the table's grid with rowsNum rows of columnsNum empty cells of equal width.</summary>
        public void ResetCells(int rowsNum, int columnsNum)
        {
            Element.RemoveAllChildren<W.TableGrid>();
            Element.RemoveAllChildren<W.TableRow>();
            // The columns share the 9638 twips between A4's margins.
            Element.Append(new W.TableGrid(Enumerable.Range(0, columnsNum).Select(j => new W.GridColumn { Width = (9638 / columnsNum).ToString() })));
            for (int i = 0; i < rowsNum; i++)
            {
                Element.Append(new W.TableRow(Enumerable.Range(0, columnsNum).Select(j => new W.TableCell())));
            }
        }
    }

    public class TableRow : DocumentObject
    {
        internal TableRow(OpenXmlElement element)
            : base(element)
        {
        }

        private W.TableRowProperties Properties => Element.GetFirstChild<W.TableRowProperties>() ?? Element.PrependChild(new W.TableRowProperties());

        /// <summary>The least height in points.</summary>
        public float Height
        {
            set
            {
                Properties.RemoveAllChildren<W.TableRowHeight>();
                Properties.Append(new W.TableRowHeight { Val = (uint)(value * 20), HeightType = W.HeightRuleValues.AtLeast });
            }
        }

        /// <summary>A header row repeats at the top of each page the table runs onto.</summary>
        public bool IsHeader
        {
            set
            {
                Properties.RemoveAllChildren<W.TableHeader>();
                if (value)
                {
                    Properties.Append(new W.TableHeader());
                }
            }
        }

        public IReadOnlyList<TableCell> Cells => Element.Elements<W.TableCell>().Select(c => new TableCell(c)).ToList();
    }

    public class TableCell : DocumentObject
    {
        internal TableCell(OpenXmlElement element)
            : base(element)
        {
        }

        public CellFormat CellFormat => new CellFormat(Element.GetFirstChild<W.TableCellProperties>() ?? Element.PrependChild(new W.TableCellProperties()));

        public Paragraph AddParagraph()
        {
            return Paragraph.AppendTo(Element);
        }
    }

    public class CellFormat
    {
        private readonly W.TableCellProperties properties;

        internal CellFormat(W.TableCellProperties properties)
        {
            this.properties = properties;
        }

        /// <summary>Middle, the one alignment there is here, centres the cell's text vertically.</summary>
        public VerticalAlignment VerticalAlignment
        {
            set { properties.TableCellVerticalAlignment = new W.TableCellVerticalAlignment { Val = W.TableVerticalAlignmentValues.Center }; }
        }

        public Color BackColor
        {
            set { properties.Shading = new W.Shading { Val = W.ShadingPatternValues.Clear, Color = "auto", Fill = DocumentObject.Hex(value) }; }
        }
    }
}
