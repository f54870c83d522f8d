/*
 * Turns a chosen Word document into one JPEG per page. The click handler asks for a file,
 * ConvertDocToXps has Word export it as XPS into the working folder, and XpsToImages renders each
 * XPS page to a bitmap and writes it to an Images subfolder. Both steps write under _path, which
 * is read once when the window is built. An empty string from the export step stops the chain
 * before any image work.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using System.IO;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

namespace WordToImage
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Taken from the current directory when the window is created, so later changes to the
        /// current directory do not move the XPS file or the Images folder.
        /// </summary>
        private string _path = Environment.CurrentDirectory;

        public MainWindow()
        {
            InitializeComponent();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new OpenFileDialog();
            var result = openFileDialog.ShowDialog();
            // ShowDialog returns a nullable bool, and only an explicit true (the user picked a
            // file) continues; cancelling gives false.
            if (result == true)
            {
                var fileName = openFileDialog.FileName;
                var xpsFile = ConvertDocToXps(fileName);
                if (string.IsNullOrEmpty(xpsFile))
                {
                    return;
                }

                // Page images end up in an Images folder beside the XPS file, for example
                // _path\Images\Page_1.jpg.
                XpsToImages(xpsFile, Path.Combine(_path, @"Images"));
            }
        }

        /// <summary>
        /// 将doc转换为xps
        /// </summary>
        /// <returns>返回xps的绝对路径</returns>
        public string ConvertDocToXps(string filePath)
        {
            // A separate Word instance is started for each conversion, and the finally block quits
            // it whether export succeeds or fails.
            var wordApplication = new Microsoft.Office.Interop.Word.ApplicationClass();
            var documents = wordApplication.Documents;
            // For example, C:\docs\report.docx gives report.xps, placed in _path rather than
            // beside the source file.
            var documentName = Path.GetFileNameWithoutExtension(filePath) + ".xps";
            var fullName = Path.Combine(_path, documentName);
            try
            {
                // The new document becomes ActiveDocument, which the export on the next line
                // reads.
                documents.Add(filePath,Missing.Value,Missing.Value,Missing.Value);
                //使用Word的ExportAsFixedFormat方法将Word文档转换为Xps对象
                wordApplication.ActiveDocument.ExportAsFixedFormat(OutputFileName: fullName, ExportFormat: WdExportFormat.wdExportFormatXPS,
                                                      OpenAfterExport: false, OptimizeFor: WdExportOptimizeFor.wdExportOptimizeForPrint,
                                                      Range: WdExportRange.wdExportAllDocument, From: 1, To: 1,
                                                      Item: WdExportItem.wdExportDocumentContent,
                                                      IncludeDocProps: false, KeepIRM: true,
                                                      CreateBookmarks: WdExportCreateBookmarks.wdExportCreateNoBookmarks,
                                                      DocStructureTags: true,
                                                      BitmapMissingFonts: true, UseISO19005_1: false, FixedFormatExtClassPtr: Missing.Value);

            }
            catch (System.Exception)
            {
                // An empty result tells the caller that opening or export failed and that no
                // image step should run.
                return string.Empty;
            }
            finally
            {
                //关闭文档和程序
                documents.Close(Missing.Value,Missing.Value,Missing.Value);
                // This runs before either return takes effect, so Word is shut down even when the
                // catch has already chosen the empty result.
                wordApplication.Quit(Missing.Value, Missing.Value, Missing.Value);
            }

            // Reached only when the export did not throw.
            return fullName;
        }

        /// <summary>
        /// xps转换为JPG格式图片
        /// </summary>
        /// <param name="path">xps.文档</param>
        /// <param name="dirPath">图片保存路径</param>
        public bool XpsToImages(string path, string dirPath)
        {
            if (string.IsNullOrEmpty(dirPath))
                return false;

            // A trailing backslash lets file names be appended directly, so C:\out\Images becomes
            // C:\out\Images\.
            if (dirPath[dirPath.Length - 1] != '\\')
                dirPath = dirPath + "\\";

            if (!Directory.Exists(dirPath))
                Directory.CreateDirectory(dirPath);

            // The package is opened outside the try, so a failure to open it throws to the caller
            // instead of returning false.
            XpsDocument xpsDoc = new XpsDocument(path, FileAccess.Read);
            FixedDocumentSequence fds = xpsDoc.GetFixedDocumentSequence();
            MemoryStream[] pageImageStream = null;
            try
            {
                // Every page is fetched first, then rendered in a second pass.
                int totalPageCount = fds.DocumentPaginator.PageCount;
                DocumentPage[] page = new DocumentPage[totalPageCount];
                for (int j = 0; j < totalPageCount; j++)
                {
                    page[j] = fds.DocumentPaginator.GetPage(j);
                }
                pageImageStream = new MemoryStream[page.Count()];

                for (int i = 0; i < page.Count(); i++)
                {
                    var instance = page[i];
                    pageImageStream[i] = new MemoryStream();
                    // The page size is in 96-per-inch units, so at 96 DPI one unit is one pixel;
                    // the cast truncates, so a 793.7-unit width gives 793 pixels.
                    RenderTargetBitmap bmp = new RenderTargetBitmap(
                          (int)instance.Size.Width,
                          (int)instance.Size.Height,
                          96,
                          96,
                          PixelFormats.Default);

                    bmp.Render(instance.Visual);

                    JpegBitmapEncoder jbe = new JpegBitmapEncoder();
                    jbe.QualityLevel = 100;
                    jbe.Frames.Add(BitmapFrame.Create(bmp));
                    jbe.Save(pageImageStream[i]);

                    // File names are 1-based: page index 0 is written as Page_1.jpg, and
                    // FileMode.Create overwrites an existing file.
                    var fs = new FileStream(dirPath + "Page_" + (i + 1) + ".jpg", FileMode.Create);
                    // GetBuffer can be longer than the encoded data, so Length limits the write to
                    // the bytes actually saved.
                    fs.Write(pageImageStream[i].GetBuffer(), 0, (int)pageImageStream[i].Length);
                    fs.Close();
                    pageImageStream[i].Position = 0;

                }
            }
            catch (Exception)
            {
                // Any rendering or writing failure returns false, and pages already written stay
                // on disk.
                return false;
            }
            finally
            {
                // The array stays null if paging fails before it is created, and its entries stay
                // null past a page that fails, so only the streams that exist are released.
                if (pageImageStream != null)
                {
                    foreach (MemoryStream ms in pageImageStream)
                    {
                        if (ms == null)
                            continue;
                        ms.Close();
                        ms.Dispose();
                    }
                }
                // Closing the XPS package releases its file, so a later export can overwrite it.
                xpsDoc.Close();
            }

            // Returned only after every page has been written.
            return true;
        }
    }
}
