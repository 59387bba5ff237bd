/*
 * Shows a small progress window that turns a plain-text data file into a report in Word or PDF
 * format, adds a second document after the generated tables, and opens the result. Form1_Load
 * picks the format from formmain's radioButton1 and starts timer1. The first tick calls SpireWord
 * (Spire.Doc) or Pdf (iTextSharp). Both follow the same path: read three paths from wjm.dat beside
 * the program, copy the data and append files next to the output, build one titled table per data
 * block while moving the progress bar, combine the result with the append copy, open the report,
 * and delete the work files. Pdf does the combining in mergePDFFiles, which shares static state
 * with HeaderAndFooterEvent. Both methods end the process with Environment.Exit after success and
 * after caught errors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace Report
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Output format chosen in Form1_Load: 0 runs SpireWord and 1 runs Pdf.
        /// </summary>
        public int intFormat;
        /// <summary>
        /// Must be assigned before the form loads, because Form1_Load reads its radioButton1. It is
        /// disposed after the output method returns to timer1_Tick.
        /// </summary>
        public Form1main formmain;

        public Form1()
        {            
            InitializeComponent();            
        }
        public String GetPathNow()
        {
            // The path comes from the file of the executing assembly's first module, so wjm.dat is
            // looked up beside the program and not in the working directory.
            System.Reflection.Module modCurrent = System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0];
            string strPathNow = modCurrent.FullyQualifiedName;
            // This keeps the directory of the running module without a trailing separator, so
            // callers add "\\" themselves.
            strPathNow = strPathNow.Substring(0, strPathNow.LastIndexOf(Path.DirectorySeparatorChar));
            return strPathNow;
        }

        /// <summary>
        /// A checked radioButton1 selects Word (0). Any other state selects PDF (1).
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            if (formmain.radioButton1.Checked)
            {
                intFormat = 0;                
            }
            else
            {
                intFormat = 1;                
            }            
            // The work runs on the first tick, not in Load, so Load can return and the window can
            // appear first. The designer leaves Interval unset, so the WinForms default applies.
            timer1.Start();
        }
        /// <summary>
        /// The output methods run on the UI thread. Each path through them either stops the timer
        /// or ends the process, so the work is not started again by a later tick.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                if (intFormat == 0)
                {
                    SpireWord();
                }
                else
                {
                    Pdf();
                }
                // Reached only when the output method returns instead of ending the process.
                if (formmain != null)
                {
                    formmain.Dispose();                     
                }                
            }
            catch
            {
                // Any exception that escapes the output method ends the process with code 0 and no
                // message.
                System.Environment.Exit(0);
            }
        }
        /// <summary>
        /// Produces the Word report. The three paths are read and the work copies are made first.
        /// The tables are then built in document1 from the data copy and saved to an intermediate
        /// file. That file is reopened and the append copy's content is added to it. A header and
        /// footer are set, and the whole is saved as strReport.
        /// </summary>
        public void SpireWord()
        {
            string strDataFile = null;
            string strAppendFile = null;
            string strOutputFile = null;
            string strShujujihe = null;
            string strAppendCopy = null;
            // The bar runs from 0 to 100 and is set at fixed points: 3 to 15 during setup, one
            // step per outer data line up to 95, then 100 around the final save.
            progressBar1.Minimum = 0;
            progressBar1.Maximum = 100;
            progressBar1.Value = 1;
            label1.Text = "0%";
            // Only zero versus nonzero matters here: it decides whether a table title needs a new
            // paragraph of its own.
            int intTables = 0;
            try
            {
                // wjm.dat holds three lines: the data file, the append file and the output file.
                // If wjm.dat is missing, the process ends with no message.
                if (File.Exists(GetPathNow() + "\\wjm.dat"))
               {
                    // Encoding.Default is the system ANSI code page, so the paths must be written
                    // in it. The data file's copy is read the same way.
                    StreamReader sr = new StreamReader((GetPathNow() + "\\wjm.dat"), Encoding.Default, false);
                    // A wjm.dat with fewer than three lines makes ReadLine return null and Trim
                    // throw, which lands in the catch below.
                    strDataFile = sr.ReadLine().Trim();
                    strAppendFile = sr.ReadLine().Trim();
                    if (!String.IsNullOrEmpty(strAppendFile))
                    {
                        // The last three characters are replaced, so the extension on the line
                        // must be three letters long. For example, "tail.pdf" becomes "tail.doc".
                        strAppendFile = strAppendFile.Substring(0, strAppendFile.Length - 3) + "doc";
                    }
                    strOutputFile = sr.ReadLine().Trim();
                    if (!String.IsNullOrEmpty(strOutputFile))
                    {
                        strOutputFile = strOutputFile.Substring(0, strOutputFile.Length - 3) + "doc";
                    }
                    sr.Close();
                    // The work files are named from the output base. Example: a third line
                    // "C:\a\calc.dat" becomes "C:\a\calc.doc" above, and cutting the last 4
                    // characters gives "C:\a\calcjj.dat" here and "C:\a\calchb.doc" next. An empty
                    // third line makes this Substring throw, which the catch below turns into a
                    // message and exit.
                    strShujujihe = strOutputFile.Substring(0, strOutputFile.Length - 4) + "jj.dat";
                    strAppendCopy = strOutputFile.Substring(0, strOutputFile.Length - 4) + "hb.doc";
                    // Both copies are overwritten if they exist. The data is read afterwards from
                    // strShujujihe and not from strDataFile.
                    System.IO.File.Copy(strAppendFile, strAppendCopy, true);
                    System.IO.File.Copy(strDataFile, strShujujihe, true);
               }
               else
               {
                    timer1.Stop();
                    progressBar1.Value = 0;
                    label1.Text = "0%";
                    System.Environment.Exit(0);
                    return;
               }
            }
            catch (Exception e)
            {
                // Errors while reading the paths or copying show the exception message and end the
                // process.
                timer1.Stop();
                progressBar1.Value = 0;
                label1.Text = "0%";                
                MessageBox.Show(e.Message);
                System.Environment.Exit(0);
                return;
            }
            // If a path is empty, the method stops the timer and returns without ending the
            // process, so control goes back to timer1_Tick.
            if (String.IsNullOrEmpty(strDataFile) || String.IsNullOrEmpty(strAppendFile) || String.IsNullOrEmpty(strOutputFile))
            {
                timer1.Stop();
                progressBar1.Value = 0;
                label1.Text = "0%";
                return;
            }
            try
            {
                // Both names are derived from the output path minus ".doc". For example,
                // "C:\a\calc.doc" gives the intermediate "C:\a\calczw1ab.doc" and the report
                // "C:\a\calc.doc".
                string strIntermediate = strOutputFile.Substring(0, strOutputFile.Length - 4) + "zw1ab.doc";
                string strReport = strOutputFile.Substring(0, strOutputFile.Length - 4) + ".doc";
                if (File.Exists(strIntermediate))
                {
                    File.Delete(strIntermediate);
                }
                progressBar1.Value = 3;
                label1.Text = "1%";
                try
                {
                    // document1 starts with one section and one paragraph. That paragraph receives
                    // the first table's title.
                    Spire.Doc.Document document1 = new Spire.Doc.Document();
                    Spire.Doc.Section section1 = document1.AddSection();
                    Spire.Doc.Documents.Paragraph paragraph1 = section1.AddParagraph();
                    progressBar1.Value = 5;
                    label1.Text = "3%";
                    // Refresh repaints the control at once. The work runs on the UI thread, so
                    // without it the window would not redraw until the method returns.
                    label1.Refresh();
                    progressBar1.Refresh();
                    progressBar1.Value = 10;
                    label1.Text = "5%";
                    label1.Refresh();
                    progressBar1.Refresh();                    
                    progressBar1.Value = 15;
                    label1.Text = "10%";
                    label1.Refresh();
                    progressBar1.Refresh();
                    // The data copy is read in the same system ANSI code page as wjm.dat.
                    StreamReader SR = new StreamReader(strShujujihe, Encoding.Default);
                    string strLine = "";
                    string strProgress = "10%";
                    int intProgress = 15;
                    Spire.Doc.Table table1 = null;
                    // Each pass handles one line of the data copy. The loop ends when Peek reports
                    // no further character.
                    while (SR.Peek() > 0)
                    {
                        // A "kkkk" met inside a table is kept in strLine, so no new line is read
                        // here; that marker starts the next table. Lines outside a table that are
                        // not "kkkk" are read and skipped.
                        if (strLine != "kkkk")
                        {
                            strLine = SR.ReadLine();
                        }
                        // Progress rises by one per outer line, from 15 and capped at 95. strProgress
                        // lags one step behind intProgress: on the first pass the label gets "15%"
                        // while the bar gets 16.
                        if (intProgress != 95)
                        {
                            strProgress = intProgress.ToString() + "%";
                            intProgress = intProgress + 1;
                        }
                        // A table block is "kkkk", then a row count, a column count and a title,
                        // each on its own line. These are followed by up to rows × columns cell
                        // lines, row by row.
                        if (strLine == "kkkk")
                        {
                            strLine = "";
                            // Parsing through double and Floor accepts counts written as decimals:
                            // "3.0" and "3.7" both give 3. double.Parse uses the current culture's
                            // decimal separator.
                            int intR = (int)(Math.Floor(double.Parse(SR.ReadLine())));
                            int intC = (int)(Math.Floor(double.Parse(SR.ReadLine())));
                            string strTitle = SR.ReadLine();
                            // The first title reuses the paragraph made with the section. Later titles get a
                            // new paragraph and a line break to separate them from the previous
                            // table.
                            if (intTables != 0)
                            {
                                paragraph1 = section1.AddParagraph();
                                paragraph1.AppendBreak(Spire.Doc.Documents.BreakType.LineBreak);                                
                            }
                            paragraph1.AppendText(strTitle);
                            intTables = intTables + 1;
                            // This sets the font on the title paragraph only. Cell text gets its
                            // font where each cell is filled.
                            foreach (var item in paragraph1.Items)
                            {
                                if (item is Spire.Doc.Fields.TextRange)
                                {
                                    (item as Spire.Doc.Fields.TextRange).CharacterFormat.FontSize = 12f;
                                    (item as Spire.Doc.Fields.TextRange).CharacterFormat.FontName = "等线";
                                }
                            }
                            table1 = section1.AddTable(true);
                            // ResetCells creates the full intR by intC grid up front. Cells left
                            // unfilled, because the stream ended or a marker came early, stay
                            // empty.
                            table1.ResetCells(intR, intC);
                            int i, j;
                            // The loops count from 1, so the Rows and Cells indexes subtract one.
                            for (i = 1; i <= intR; i++)
                            {
                                Spire.Doc.TableRow row = table1.Rows[i - 1];
                                row.Height = 20f;
                                for (j = 1; j <= intC; j++)
                                {
                                    // If the stream ends mid-table, the remaining iterations read
                                    // nothing.
                                    if (SR.Peek() > 0)
                                    {
                                        string strCell = SR.ReadLine();
                                        // A marker inside a table ends that table early. It is
                                        // saved in strLine for the outer loop. Pushing i and j
                                        // past their limits, together with break, also stops the
                                        // row loop.
                                        if (strCell == "kkkk")
                                        {
                                            strLine = strCell;
                                            j = intC + 1;
                                            i = intR + 1;
                                            break;
                                        }
                                        // A cell containing ".dat" shows only the text after its
                                        // last backslash: "D:\x\beam.dat" becomes "beam.dat".
                                        if (strCell.Contains(".dat"))
                                        {
                                            string[] strsz = strCell.Split('\\');
                                            strCell = strsz[strsz.Length - 1];
                                        }
                                        // paragraph1 now points into the cell. The next title gets
                                        // a fresh section paragraph because intTables is then
                                        // nonzero.
                                        paragraph1 = row.Cells[j - 1].AddParagraph();
                                        Spire.Doc.Fields.TextRange txtRange1 = paragraph1.AppendText(strCell);
                                        txtRange1.CharacterFormat.FontSize = 12;
                                        row.Cells[j - 1].CellFormat.VerticalAlignment = Spire.Doc.Documents.VerticalAlignment.Middle;                                        
                                        paragraph1.Format.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Center;
                                        txtRange1.CharacterFormat.FontName = "等线";
                                        // The first row of a table with other than two columns is
                                        // styled as a header: gray background, white bold text,
                                        // and the row marked as a header row. Two-column tables
                                        // get no header styling.
                                        if (intC != 2 && i == 1)
                                        {
                                            row.Cells[j - 1].CellFormat.BackColor = Color.Gray;
                                            txtRange1.CharacterFormat.TextColor = Color.White;
                                            txtRange1.CharacterFormat.Bold = true;
                                            row.IsHeader = true;
                                        }
                                    }
                                }
                            }
                            // The bar advances once per completed table, using the values prepared
                            // by the outer loop.
                            progressBar1.Value = intProgress;
                            label1.Text = strProgress;
                            label1.Refresh();
                            progressBar1.Refresh();
                        }
                    }
                    // After the data ends, the bar sits at 95 while the label keeps the last
                    // strProgress text.
                    progressBar1.Value = 95;
                    label1.Text = strProgress;
                    label1.Refresh();
                    progressBar1.Refresh();
                    SR.Close();                    
                    // The tables are saved and closed, then reopened from the file as document21
                    // so the append copy can be added after them.
                    document1.SaveToFile(strIntermediate);                    
                    document1.Close();
                    Spire.Doc.Document document21 = new Spire.Doc.Document(strIntermediate);
                    Spire.Doc.Document document2 = new Spire.Doc.Document(strAppendCopy);
                    Spire.Doc.Section section2 = document21.LastSection;
                    // Every body object from each section of the append copy is cloned and added
                    // to the last section of document21. The originals stay in document2.
                    foreach (Spire.Doc.Section s in document2.Sections)
                    {
                        foreach (Spire.Doc.DocumentObject obj in s.Body.ChildObjects)
                        {
                            section2.Body.ChildObjects.Add(obj.Clone());
                        }
                    }
                    if (document21.Sections != null && document21.Sections.Count > 0)
                    {
                        // The intermediate has the single section created with document1, and appended
                        // content goes into that same section, so this header and footer cover
                        // every page.
                        Spire.Doc.Section sect = document21.Sections[0];
                        Spire.Doc.HeaderFooter header = sect.HeadersFooters.Header;
                        Spire.Doc.Documents.Paragraph paragraph3 = header.AddParagraph();
                        // The header carries a fixed label followed by today's date in yyyy-MM-dd
                        // form, right-aligned at 10 pt.
                        Spire.Doc.Fields.TextRange text1 = paragraph3.AppendText("设计计算书  " + DateTime.Now.ToString("yyyy-MM-dd"));
                        text1.CharacterFormat.FontSize = 10f;
                        paragraph3.Format.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Right;
                        Spire.Doc.HeaderFooter footer = sect.HeadersFooters.Footer;
                        Spire.Doc.Documents.Paragraph paragraph2 = footer.AddParagraph();
                        // The footer reads as "page X of Y". A current-page field and a
                        // total-pages field sit between three text runs. Only the text runs are
                        // set to 10 pt.
                        Spire.Doc.Fields.TextRange text2 = paragraph2.AppendText("第 ");
                        text2.CharacterFormat.FontSize = 10f;
                        paragraph2.AppendField("页码", Spire.Doc.FieldType.FieldPage);
                        text2 = paragraph2.AppendText(" 页 / 共 ");
                        text2.CharacterFormat.FontSize = 10f;
                        paragraph2.AppendField("总页数", Spire.Doc.FieldType.FieldNumPages);
                        text2 = paragraph2.AppendText(" 页");
                        text2.CharacterFormat.FontSize = 10f;
                        paragraph2.Format.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Center;
                    } 
                    // During the final save the bar shows 100 while the label shows 95%. The label
                    // reaches 100% after the save.
                    progressBar1.Value = 100;
                    label1.Text = "95%";
                    label1.Refresh();
                    progressBar1.Refresh(); 
                    document21.SaveToFile(strReport, Spire.Doc.FileFormat.Doc);
                    document21.Close();
                    progressBar1.Value = 100;
                    label1.Text = "100%";
                    label1.Refresh();
                    progressBar1.Refresh();
                    // The timer is disabled before any message box. A modal box keeps pumping
                    // messages, so an enabled timer could tick again while it is open.
                    timer1.Enabled = false;
                    try
                    {
                        if (File.Exists(strReport))
                        {
                            // The finished file is handed to Process.Start. A failure to open it
                            // is caught separately and reported as output done but not opened.
                            Process.Start(strReport);
                        }                        
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show("文件已输出成功，未能成功打开。");
                        timer1.Enabled = false;
                        progressBar1.Value = 0;
                        label1.Text = "0%";
                        System.Windows.Forms.Application.Exit();
                    }                                     
                    GC.Collect();
                    // Application.Exit asks the forms to close and then returns, so the deletions
                    // below still run before Environment.Exit at the end of the method.
                    System.Windows.Forms.Application.Exit();
                    // Only the finished report strReport is kept. The intermediate file and the
                    // copies made at the start are removed.
                    if (File.Exists(strIntermediate))
                    {
                        File.Delete(strIntermediate);
                    }
                    if (File.Exists(strAppendCopy))
                    {
                        File.Delete(strAppendCopy);
                    }
                    if (File.Exists(strShujujihe))
                    {
                        File.Delete(strShujujihe);
                    }
                }                
                catch (Exception p)
                {                    
                    // Errors while building, combining or saving show the message. The
                    // Environment.Exit at the end of the method still ends the process.
                    timer1.Enabled = false;
                    System.Windows.Forms.MessageBox.Show(p.Message);
                    progressBar1.Value = 0;
                    label1.Text = "0%";                    
                    System.Windows.Forms.Application.Exit();
                }
            }                
            catch (Exception e)
            {                
                timer1.Enabled = false;
                System.Windows.Forms.MessageBox.Show(e.Message);                
                progressBar1.Value = 0;
                label1.Text = "0%";
                System.Windows.Forms.Application.Exit();
            }
            // Reached after success and after either catch below the path checks. The process ends
            // with code 0.
            System.Environment.Exit(0);
        }
        /// <summary>
        /// Produces the PDF report by the same steps as SpireWord, with ".pdf" names. The tables
        /// are written through iTextSharp into an intermediate file. mergePDFFiles then joins the
        /// intermediate and the append copy into strReport, drawing a header and footer on each
        /// page.
        /// </summary>
        public void Pdf()
        {
            string strDataFile = null;
            string strAppendFile = null;
            string strOutputFile = null;
            string strShujujihe = null;
            string strAppendCopy = null;
            progressBar1.Minimum = 0;
            progressBar1.Maximum = 100;
            progressBar1.Value = 1;
            label1.Text = "0%";
            try
            {
                if (File.Exists(GetPathNow() + "\\wjm.dat"))
                {
                    StreamReader sr = new StreamReader(GetPathNow() + "\\wjm.dat", Encoding.Default, false);
                    strDataFile = sr.ReadLine().Trim();
                    strAppendFile = sr.ReadLine().Trim();
                    if (!String.IsNullOrEmpty(strAppendFile))
                    {
                        // The same three-character replacement as in SpireWord, here giving "pdf".
                        strAppendFile = strAppendFile.Substring(0, strAppendFile.Length - 3) + "pdf";
                    }
                    strOutputFile = sr.ReadLine().Trim();
                    if (!String.IsNullOrEmpty(strOutputFile))
                    {
                        strOutputFile = strOutputFile.Substring(0, strOutputFile.Length - 3) + "pdf";
                    }
                    sr.Close();
                    strShujujihe = strOutputFile.Substring(0, strOutputFile.Length - 4) + "jj.dat";
                    strAppendCopy = strOutputFile.Substring(0, strOutputFile.Length - 4) + "hb.pdf";
                    System.IO.File.Copy(strAppendFile, strAppendCopy, true);
                    System.IO.File.Copy(strDataFile, strShujujihe, true);
                }
                else
                {
                    timer1.Stop();
                    progressBar1.Value = 0;
                    label1.Text = "0%";
                    System.Environment.Exit(0);
                    return;
                }
            }
            catch (Exception e)
            {
                timer1.Stop();
                progressBar1.Value = 0;
                label1.Text = "0%";
                MessageBox.Show(e.Message);                
                System.Environment.Exit(0);
                return;
            }
            if (String.IsNullOrEmpty(strDataFile) || String.IsNullOrEmpty(strAppendFile) || String.IsNullOrEmpty(strOutputFile))
            {
                timer1.Stop();
                progressBar1.Value = 0;
                label1.Text = "0%";                
                return;
            }
            try
            {
                // Names follow SpireWord: "C:\a\calc.pdf" gives "C:\a\calczw1ab.pdf" for the
                // tables alone and "C:\a\calc.pdf" for the report.
                string strIntermediate = strOutputFile.Substring(0, strOutputFile.Length - 4) + "zw1ab.pdf";
                string strReport = strOutputFile.Substring(0, strOutputFile.Length - 4) + ".pdf";
                if (File.Exists(strIntermediate))
                {
                    File.Delete(strIntermediate);
                }
                progressBar1.Value = 3;
                label1.Text = "1%";
                try
                {
                    // The page size comes from HeaderAndFooterEvent.rect. The writer sends the
                    // document into a FileStream on strIntermediate and is given
                    // HeaderAndFooterEvent as its page event.
                    iTextSharp.text.Document document = new iTextSharp.text.Document(HeaderAndFooterEvent.rect);
                    FileStream stream = new FileStream(strIntermediate, FileMode.Create);
                    iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, stream);
                    document.Open();
                    writer.PageEvent = new HeaderAndFooterEvent();
                    progressBar1.Value = 5;
                    label1.Text = "3%";
                    label1.Refresh();
                    progressBar1.Refresh();
                    progressBar1.Value = 10;
                    label1.Text = "5%";
                    label1.Refresh();
                    progressBar1.Refresh();
                    // This template belongs to this writer. mergePDFFiles later replaces it with
                    // one made on its own writer.
                    HeaderAndFooterEvent.tpl = writer.DirectContent.CreateTemplate(500, 500);
                    progressBar1.Value = 15;
                    label1.Text = "10%";
                    label1.Refresh();
                    progressBar1.Refresh();                    
                    StreamReader SR = new StreamReader(strShujujihe, Encoding.Default);
                    string strLine = "";
                    string strProgress = "10%";
                    int intProgress = 15;
                    // Black 12 pt normal is set before any title or cell is made. Only header
                    // cells change it, and only briefly.
                    HeaderAndFooterEvent.SetFont(iTextSharp.text.BaseColor.Black, 12, iTextSharp.text.Font.NORMAL);                    
                    iTextSharp.text.pdf.PdfPTable table = null;
                    while (SR.Peek() > 0)
                    {
                        if (strLine != "kkkk")
                        {
                            strLine = SR.ReadLine();
                        }
                        if (intProgress != 95)
                        {
                            strProgress = intProgress.ToString() + "%";
                            intProgress = intProgress + 1;
                        }                        
                        if (strLine == "kkkk")
                        {
                            strLine = "";
                            int intR = (int)(Math.Floor(double.Parse(SR.ReadLine())));
                            int intC = (int)(Math.Floor(double.Parse(SR.ReadLine())));
                            string strTitle = SR.ReadLine();                            
                            // The title goes in as its own paragraph, indented by eight spaces. A
                            // paragraph of spaces follows as a gap before the table.
                            document.Add(HeaderAndFooterEvent.AddParagraph("        " + strTitle, 0, 0, 0, 1.5f));
                            document.Add(HeaderAndFooterEvent.AddParagraph("     ", 0, 0, 0, 0.5f));                            
                            // The table has intC columns. Cells fill left to right and wrap to a
                            // new row every intC cells, so rows are not addressed directly.
                            table = new iTextSharp.text.pdf.PdfPTable(intC);
                            // With SplitLate false and SplitRows true, a row that does not fit the
                            // rest of a page is split there instead of being moved whole to the
                            // next page.
                            table.SplitLate = false;
                            table.SplitRows = true;
                            int i, j;
                            for (i = 1; i <= intR; i++)
                            {
                                for (j = 1; j <= intC; j++)
                                {
                                    if (SR.Peek() > 0)
                                    {
                                        string strCell = SR.ReadLine();
                                        if (strCell=="kkkk")
                                        {
                                            strLine = strCell;
                                            // iText leaves out a row that has too few cells, so a
                                            // row cut short by the marker is padded with empty
                                            // white cells. For example, with intC = 4 and the
                                            // marker at j = 3, cells 3 and 4 are added empty. At j
                                            // = 1 the previous row is already complete.
                                            if (j != 1)
                                            {
                                                for (int x = j; x <= intC; x++)
                                                {
                                                    table.AddCell(PdfCell("", 1, 1, 4f, 6f, iTextSharp.text.BaseColor.White, 1, 1));
                                                }
                                            }
                                            j = intC + 1;
                                            i = intR + 1;
                                            break;
                                        }
                                        if (strCell.Contains(".dat"))
                                        {
                                            string[] strsz = strCell.Split('\\');
                                            strCell = strsz[strsz.Length - 1];
                                        }                                        
                                        if (intC != 2 && i == 1)
                                        {
                                            // The header cell is built between the two SetFont
                                            // calls. White applies to its text, and black is
                                            // restored for the cells after it.
                                            HeaderAndFooterEvent.SetFont(iTextSharp.text.BaseColor.White, 12, iTextSharp.text.Font.NORMAL);
                                            iTextSharp.text.pdf.PdfPCell cell = PdfCell(strCell, 1, 1, 4f, 6f, iTextSharp.text.BaseColor.Gray, 1, 1);                                            
                                            HeaderAndFooterEvent.SetFont(iTextSharp.text.BaseColor.Black, 12, iTextSharp.text.Font.NORMAL);
                                            table.AddCell(cell);
                                        }
                                        else
                                        {
                                            table.AddCell(PdfCell(strCell, 1, 1, 4f, 6f, iTextSharp.text.BaseColor.White, 1, 1));
                                        }
                                    }
                                }
                            }
                            // With HeaderRows = 1, the first row repeats at the top of each page
                            // the table spans. A table with only one completed row gets no header
                            // row.
                            table.HeadersInEvent = false;
                            if (table.Rows.Count != 1)
                            {
                                table.HeaderRows = 1;
                            }                            
                            document.Add(table);
                            // The table is cleared after it is added, so each block starts a new
                            // one.
                            table = null;
                            progressBar1.Value = intProgress;
                            label1.Text = strProgress;
                            label1.Refresh();
                            progressBar1.Refresh();
                        }
                    }                    
                    if (table != null && table.Rows.Count > 0)
                    {
                        document.Add(table);
                    }                    
                    SR.Close();
                    SR.Dispose();
                    // CloseStream makes document.Close close the underlying stream too. The
                    // intermediate must be complete on disk before mergePDFFiles reads it.
                    writer.Flush();
                    writer.CloseStream = true;
                    document.Close();
                    stream.Close();
                    // The array order is the page order of the report: generated tables first,
                    // then the append copy.
                    string[] fileList = new string[2] { strIntermediate, strAppendCopy };
                    mergePDFFiles(fileList, strReport);
                    progressBar1.Value = 95;
                    label1.Text = strProgress;
                    label1.Refresh();
                    progressBar1.Refresh();
                    progressBar1.Value = 100;
                    label1.Text = "100%";
                    label1.Refresh();
                    progressBar1.Refresh();
                    timer1.Enabled = false;
                    try
                    {
                        if (File.Exists(strReport))
                        {
                             Process.Start(strReport);
                        }
                        
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show("文件已输出成功，未能成功打开。");
                        timer1.Enabled = false;
                        progressBar1.Value = 0;
                        label1.Text = "0%";
                        System.Windows.Forms.Application.Exit();
                    }                                     
                    GC.Collect();
                    // As in SpireWord, Application.Exit returns, so the deletions run before
                    // Environment.Exit ends the process.
                    System.Windows.Forms.Application.Exit();                    
                    if (File.Exists(strAppendCopy))
                    {
                        File.Delete(strAppendCopy);
                    }
                    if (File.Exists(strShujujihe))
                    {
                        File.Delete(strShujujihe);
                    }
                    if (File.Exists(strIntermediate))
                    {
                        File.Delete(strIntermediate);
                    }
                }
                catch (Exception p)
                {
                    timer1.Enabled = false;
                    System.Windows.Forms.MessageBox.Show(p.Message);
                    progressBar1.Value = 0;
                    label1.Text = "0%";
                    System.Windows.Forms.Application.Exit();
                }
            }
            catch (Exception e)
            {
                timer1.Enabled = false;
                System.Windows.Forms.MessageBox.Show(e.Message);
                progressBar1.Value = 0;
                label1.Text = "0%";
                System.Windows.Forms.Application.Exit();
            }
            // Reached after success and after either catch below the path checks. The process ends
            // with code 0.
            System.Environment.Exit(0);
        }
        /// <summary>
        /// Writes outMergeFile from every page of each file in fileList, in array order. Each
        /// source page is imported and drawn on a fresh page after the footer and header. For
        /// example, a 3-page intermediate and a 2-page append file give 5 pages in that order.
        /// </summary>
        public void mergePDFFiles(string[] fileList, string outMergeFile)
        {
            iTextSharp.text.pdf.PdfReader reader;
            iTextSharp.text.Document document = new iTextSharp.text.Document(HeaderAndFooterEvent.rect);
            // FileMode.Create overwrites any existing report.
            FileStream stream = new FileStream(outMergeFile, FileMode.Create);
            iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, stream);
            document.Open();
            iTextSharp.text.pdf.PdfContentByte cb = writer.DirectContent;
            // The template is made on this writer, replacing the one Pdf created on the
            // intermediate's writer.
            HeaderAndFooterEvent.tpl = writer.DirectContent.CreateTemplate(500, 500);
            // PAGE_NUMBER and HeaderRight are set before any page is drawn. The header text is a
            // fixed label followed by today's date in yyyy-MM-dd form.
            HeaderAndFooterEvent.PAGE_NUMBER = true;
            HeaderAndFooterEvent.HeaderRight = "设计计算书  " + DateTime.Now.ToString("yyyy-MM-dd");
            List<iTextSharp.text.pdf.PdfImportedPage> newPages = new List<iTextSharp.text.pdf.PdfImportedPage>();
            // The readers stay open until after document.Close, because the writer copies imported
            // page content from its reader when it writes out the pages.
            List<iTextSharp.text.pdf.PdfReader> readers = new List<iTextSharp.text.pdf.PdfReader>();
            int totalPage;
            for (int i = 0; i < fileList.Length; i++)
            {
                reader = new iTextSharp.text.pdf.PdfReader(fileList[i]);
                readers.Add(reader);
                totalPage = reader.NumberOfPages;
                for (int p = 1; p <= totalPage; p++)
                {
                    newPages.Add(writer.GetImportedPage(reader, p));
                }
            }
            HeaderAndFooterEvent.SetFont(iTextSharp.text.BaseColor.Black, 12, iTextSharp.text.Font.NORMAL);
            // document.NewPage starts the page. Footer and header are drawn before the imported
            // page, which is placed at the origin without scaling on a page sized by
            // HeaderAndFooterEvent.rect.
            for (int p = 0; p < newPages.Count; p++)
            {
                document.NewPage();
                HeaderAndFooterEvent.DrawFooter(writer, document);
                HeaderAndFooterEvent.DrawHeader(writer, document);                
                cb.AddTemplate(newPages[p], 0, 0);
            }
            // Called once, after the last page has been added.
            HeaderAndFooterEvent.DrawPageTotal(writer, document);
            document.Close();
            stream.Close();
            foreach (iTextSharp.text.pdf.PdfReader r in readers)
            {
                // Each reader is closed only after the merged document and its stream are closed.
                r.Close();
            }
        }        
        /// <summary>
        /// Arguments pass straight through. Note that rowspan comes before colspan.
        /// </summary>
        private iTextSharp.text.pdf.PdfPCell PdfCell(string text, int verticalalignment, int horizontalalignment, float padding, float paddingbottom, iTextSharp.text.BaseColor color, int rowspan,int colspan)
        {
            // The cell's content is built by HeaderAndFooterEvent.AddParagraph. Callers call
            // SetFont around this method to change the text color of header cells.
            iTextSharp.text.pdf.PdfPCell cell = new iTextSharp.text.pdf.PdfPCell(HeaderAndFooterEvent.AddParagraph(text));
            cell.VerticalAlignment = verticalalignment;
            // A horizontal value of 1 is iTextSharp's Element.ALIGN_CENTER. Callers in this form
            // pass 1 for both alignments.
            cell.HorizontalAlignment = horizontalalignment;
            cell.Padding = padding;
            cell.PaddingBottom = paddingbottom;
            cell.BackgroundColor = color;
            cell.Colspan = colspan;
            cell.Rowspan = rowspan;
            return cell;
        }
        /// <summary>
        /// Builds a fixed four-column table and returns it without adding it to any document. Its
        /// fonts come from the font file simkai.ttf in the Windows fonts folder, using IDENTITY_H
        /// encoding and no embedding.
        /// </summary>
        private iTextSharp.text.pdf.PdfPTable PDFTable2()
        {
            iTextSharp.text.pdf.BaseFont zh_cn_baseFont = iTextSharp.text.pdf.BaseFont.CreateFont("c:\\windows\\fonts\\simkai.ttf", iTextSharp.text.pdf.BaseFont.IDENTITY_H, iTextSharp.text.pdf.BaseFont.NOT_EMBEDDED);
            iTextSharp.text.Font normal = new iTextSharp.text.Font(zh_cn_baseFont, 12);
            iTextSharp.text.Font mediumfont = new iTextSharp.text.Font(zh_cn_baseFont, 10);
            iTextSharp.text.Font smallfont = new iTextSharp.text.Font(zh_cn_baseFont, 8);
            // Four fonts from the same base: 12 pt, 10 pt, 8 pt, and 12 pt italic red.
            iTextSharp.text.Font fontred = new iTextSharp.text.Font(zh_cn_baseFont, 12, iTextSharp.text.Font.ITALIC, iTextSharp.text.BaseColor.Red);
            iTextSharp.text.pdf.PdfPTable table = new iTextSharp.text.pdf.PdfPTable(4);
            iTextSharp.text.pdf.PdfPCell cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(Convert.ToString(1), mediumfont));
            cell.HorizontalAlignment = 1;
            // The first row holds a two-column cell, a cell spanning two rows, and a gray cell.
            // The red italic cell goes on the next row.
            cell.Colspan = 2;
            table.AddCell(cell);
            cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(Convert.ToString(2), smallfont));
            cell.HorizontalAlignment = 1;
            cell.Rowspan = 2;
            table.AddCell(cell);
            cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(Convert.ToString(3), mediumfont));
            cell.BackgroundColor = iTextSharp.text.BaseColor.Gray;
            table.AddCell(cell);
            cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(Convert.ToString(4), fontred));
            table.AddCell(cell);
            // Sixteen more cells, numbered 1 to 16, are added through AddCell(string), which uses
            // the table's default cell font.
            for (int i = 0; i < 16; i++)
            {
                table.AddCell((i + 1).ToString());
            }
            return table;
        }        
    }
}
