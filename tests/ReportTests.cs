/*
 * Runs Report.exe end to end under Mono and checks what it writes. Each test gets a temporary
 * folder holding a copy of the program, fills it through WriteWjm, then drives the program through
 * Report, which clicks the named controls in turn through Click and waits for the process to exit.
 * The Word and PDF tests read calc.doc with the Open XML SDK or calc.pdf with pdftotext, and
 * AssertWorkFilesGone checks that the program removed its work files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Xunit;

namespace Report.Tests
{
    /// <summary>
    /// Each test starts a copy of Report.exe under Mono on the X display, with wjm.dat beside it,
    /// and makes its choices by clicking with xdotool, as a user would.
    /// </summary>
    public class ReportTests : IDisposable
    {
        // A 3-column table with a header row, a table cut short by an early kkkk, and a
        // 2-column table that has no header styling.
        const string Data = "kkkk\n3.0\n3\n表一 荷载\n名称\n文件\n值\nA\nD:\\x\\load.dat\n1\nB\nE\n2\n"
            + "kkkk\n2\n3\n表二 截短\nx1\nx2\nx3\ny1\n"
            + "kkkk\n2\n2\n表三 参数\nk1\nv1\nk2\nv2\n";

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder and its own
        /// copy of the program.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "report-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Compared on the day the test runs: fixed text, two spaces, then today's date.
        /// </summary>
        readonly string header = "设计计算书  " + DateTime.Now.ToString("yyyy-MM-dd");

        public ReportTests()
        {
            Directory.CreateDirectory(dir);
            // Copies the assemblies and every file named after Report.exe from the test's output
            // folder, so the program runs in dir.
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory).Where(f => f.EndsWith(".dll") || Path.GetFileName(f).StartsWith("Report.exe")))
            {
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            }
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        string In(string name)
        {
            return Path.Combine(dir, name);
        }

        void WriteWjm(string dataFile)
        {
            // The extension of lines 2 and 3 is swapped for the chosen format's.
            File.WriteAllText(In("wjm.dat"), dataFile + "\n" + In("app.xxx") + "\n" + In("calc.dat") + "\n");
            // data.dat is written even when wjm.dat names another file, as in the missing-file
            // test, so only wjm.dat's first line decides which data is read.
            File.WriteAllText(In("data.dat"), Data);
        }

        static string Run(string command)
        {
            // The command goes inside single quotes for bash -c, so commands passed here must not
            // contain a single quote.
            Process process = Process.Start(new ProcessStartInfo("bash", "-c '" + command + "'") { UseShellExecute = false, RedirectStandardOutput = true });
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }

        /// <summary>Clicks the window named name once it shows; xdotool matches no Chinese names, so every window's name is compared.</summary>
        static void Click(string name)
        {
            // Up to 60 tries 500 ms apart give a window about 30 seconds to appear before
            // TimeoutException.
            for (int i = 0; i < 60; i++)
            {
                // Each line is an id, a space and a window name; the id on the first line that
                // ends in a space and the name is taken.
                string window = Run("for w in $(xdotool search --name .); do echo \"$w $(xdotool getwindowname $w)\"; done")
                    .Split('\n').Where(l => l.EndsWith(" " + name)).Select(l => l.Split(' ')[0]).FirstOrDefault();
                if (window != null)
                {
                    Run("xdotool mousemove --window " + window + " 5 5 click 1");
                    return;
                }
                Thread.Sleep(500);
            }
            throw new TimeoutException("no window " + name);
        }

        /// <summary>Starts Report, clicks the windows named in turn and returns its exit code.</summary>
        int Report(params string[] clicks)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "Report.exe") { WorkingDirectory = dir, UseShellExecute = false };
            // MONO_IOMAP=all lets Mono open Windows-style paths, with backslashes and any letter
            // case.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(start))
            {
                // Each click waits for its window, so a dialog that the previous click opens is
                // found once it shows.
                foreach (string name in clicks)
                {
                    Click(name);
                }
                Assert.True(process.WaitForExit(60000));
                return process.ExitCode;
            }
        }

        void AssertWorkFilesGone(string extension)
        {
            Assert.False(File.Exists(In("calcjj.dat")));
            Assert.False(File.Exists(In("calchb." + extension)));
            Assert.False(File.Exists(In("calczw1ab." + extension)));
        }

        [Fact]
        public void WithoutWjmTheButtonEndsTheProgramWithNoOutput()
        {
            // Only the button is clicked, so the program must exit without a dialog, and the same
            // listing afterwards shows it created and deleted nothing.
            string[] before = Directory.GetFiles(dir);
            Assert.Equal(0, Report("输出计算书"));
            Assert.Equal(before, Directory.GetFiles(dir));
        }

        [Fact]
        public void WordReportHoldsTablesAppendedTextHeaderAndPageFields()
        {
            WriteWjm(In("data.dat"));
            using (WordprocessingDocument appended = WordprocessingDocument.Create(In("app.doc"), DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                // The text expected last in the report, after all three tables.
                appended.AddMainDocumentPart().Document = new Document(new Body(new Paragraph(new Run(new Text("附加内容")))));
            }
            // Word is checked at start: only the button is clicked.
            Assert.Equal(0, Report("输出计算书", "OK"));

            using (WordprocessingDocument report = WordprocessingDocument.Open(In("calc.doc"), false))
            {
                Body body = report.MainDocumentPart.Document.Body;
                // The path D:\x\load.dat is expected as just load.dat, and the cut-short table
                // contributes only x1 to y1.
                Assert.Equal("表一 荷载|名称|文件|值|A|load.dat|1|B|E|2|表二 截短|x1|x2|x3|y1|表三 参数|k1|v1|k2|v2|附加内容",
                    string.Join("|", body.Descendants<Text>().Select(t => t.Text)));
                Table[] tables = body.Elements<Table>().ToArray();
                Assert.Equal(3, tables.Length);
                TableRow first = tables[0].Elements<TableRow>().First();
                // Only the first table's first row is marked to repeat, shaded 808080 and set in
                // white bold; table three gets none of these.
                Assert.NotNull(first.TableRowProperties.GetFirstChild<TableHeader>());
                Assert.All(first.Elements<TableCell>(), c => Assert.Equal("808080", c.TableCellProperties.Shading.Fill.Value));
                Assert.All(first.Descendants<RunProperties>(), p => Assert.True(p.Color.Val == "FFFFFF" && p.Bold != null));
                Assert.Empty(tables[2].Descendants<Shading>());
                Assert.Empty(tables[2].Descendants<TableHeader>());
                // The cut-short table keeps its full grid, with the unfilled cells blank.
                Assert.Equal(new[] { "x1|x2|x3", "y1||" }, tables[1].Elements<TableRow>().Select(r => string.Join("|", r.Elements<TableCell>().Select(c => c.InnerText))));
                Assert.Equal(header, report.MainDocumentPart.HeaderParts.Single().Header.InnerText);
                // Live PAGE and NUMPAGES fields, in that order, rather than fixed numbers.
                Assert.Equal(new[] { " PAGE ", " NUMPAGES " }, report.MainDocumentPart.FooterParts.Single().Footer.Descendants<SimpleField>().Select(f => f.Instruction.Value));
            }
            AssertWorkFilesGone("doc");
        }

        [Fact]
        public void MissingDataFileShowsTheErrorAndWritesNoReport()
        {
            WriteWjm(In("missing.dat"));
            File.WriteAllText(In("app.doc"), "");
            // The OK click dismisses the error box, and the program still exits with 0.
            Assert.Equal(0, Report("输出计算书", "OK"));
            Assert.False(File.Exists(In("calc.doc")));
        }

        [Fact]
        public void PdfReportHasTablePagesThenAppendedPageEachWithHeaderAndPageNumbers()
        {
            WriteWjm(In("data.dat"));
            iTextSharp.text.Document appended = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4);
            iTextSharp.text.pdf.PdfWriter.GetInstance(appended, new FileStream(In("app.pdf"), FileMode.Create));
            appended.Open();
            appended.Add(new iTextSharp.text.Paragraph("Appended page"));
            appended.Close();
            // PDF is clicked first, because the Word button is checked at start.
            Assert.Equal(0, Report("PDF", "输出计算书", "OK"));

            string text = Run("pdftotext " + In("calc.pdf") + " -");
            // pdftotext ends each page with a form feed; empty pieces are dropped and all
            // whitespace is removed, so spacing in the extracted Chinese text does not matter.
            string[] pages = text.Split('\f').Where(p => p.Trim().Length > 0).Select(p => string.Concat(p.Where(c => !char.IsWhiteSpace(c)))).ToArray();
            Assert.Equal(2, pages.Length);
            Assert.Contains("表一荷载", pages[0]);
            Assert.Contains("load.dat", pages[0]);
            Assert.DoesNotContain("D:", pages[0]);
            Assert.Contains("y1", pages[0]);
            Assert.Contains("Appendedpage", pages[1]);
            for (int n = 1; n <= pages.Length; n++)
            {
                Assert.Contains(header.Replace(" ", ""), pages[n - 1]);
                // With 2 pages, page 1 must show 第1页/共2页 and the header, and so must the appended
                // page with 第2页/共2页.
                Assert.Contains("第" + n + "页/共" + pages.Length + "页", pages[n - 1]);
            }
            AssertWorkFilesGone("pdf");
        }
    }
}
