/*
 * Builds a measurement report from a title, company, person, calibration unit, list of results and
 * optional image, and writes it through Office interop either as a Word document or, through the
 * ExcelExport subclass, as an Excel workbook. Export first draws each result shape onto the image
 * when asked and saves a JPEG copy, then calls the virtual Save, which the Word version fills with
 * header lines, a three-column table and the picture. ExcelExport overrides only Save and lays the
 * same content into worksheet cells. The Results list is read as IShape for drawing and as IResult
 * for the table, so its elements must fit whichever casts are reached. WordApp exposes one shared
 * Word.Application instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Drawing;
using Word = Microsoft.Office.Interop.Word;
using System.Drawing.Imaging;
using System.Reflection;
using XResult;
using XShape;
using XCalibration;
using System.ComponentModel;
using System.IO;
using MultiLanguge;

namespace OfficeExport
{
    /// <summary>
    /// 给Excel和Word提供数据。
    /// </summary>
    public class WordExport : MultiLanguge.GlobalizedPropertyGrid.GlobalizedObject, IExport
    {
        #region fields
        /// <summary>
        /// The default title is looked up from the string resources once, when the object is
        /// created; setting Title replaces it.
        /// </summary>
        private string title = StringManager.Instance.GetString("strMeauResults");
        private string subTitle;
        private string company;
        private Image image;
        private ArrayList results = new ArrayList();
        private bool drawResult = true;
        /// <summary>
        /// Both exporters print this unit's ValueX followed by its Unit in the calibration line, so
        /// it must be non-null when Save runs.
        /// </summary>
        protected ICalibration unit = UnitCalibration.UnitCalibrationU;

        private string imagepath;

        #endregion

        #region Constructors

        /// <summary>
        /// 初始化WordExport
        /// </summary>
        public WordExport()
        {
            // The name is chosen once here, so it is a temp file that did not exist at
            // construction; later exports reuse the same path.
            imagepath = GetTempPathFileName("mp.jpg");
        }

        #endregion

        #region properties

        /// <summary>
        /// 报告显示图片
        /// </summary>
        [Browsable(false)]
        public Image Image
        {
            get { return image; }
            set { image = value; }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        /// <summary>
        /// 单位
        /// </summary>
        public string Company
        {
            get { return company; }
            set { company = value; }
        }

        /// <summary>
        /// Write-only property; Save reads the protected unit field instead.
        /// </summary>
        [Browsable(false)]
        public ICalibration Unit
        {
            set { unit = value; }
        }
        /// <summary>
        /// 副标题
        /// </summary>
        [Browsable(false)]
        public string SubTitle
        {
            get { return subTitle; }
            set { subTitle = value; }
        }

        /// <summary>
        /// 人员
        /// </summary>
        public string People { get; set; }

        /// <summary>
        /// 包含的结果
        /// </summary>
        [Browsable(false)]
        public ArrayList Results
        {
            get { return results; }
            set { results = value; }
        }

        /// <summary>
        /// 是否绘制结果图形
        /// </summary>
        public bool DrawResult
        {
            get { return drawResult; }
            set { drawResult = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public void Export(string filePath)
        {
            // Removing the old file first means no stale JPEG from an earlier export remains when
            // Image is now null.
            if (File.Exists(imagepath))
                File.Delete(imagepath);
            if (Image != null)
            {
                if (drawResult)
                {
                    // Shapes are drawn directly into the caller's Image, so the pictures inserted
                    // later by Save already contain them; each Export call draws them again onto
                    // the same bitmap.
                    using (Graphics g = Graphics.FromImage(image))
                    {
                        // The foreach casts each element to IShape, so an element that does not
                        // implement it throws InvalidCastException here.
                        foreach (IShape s in results)
                        {
                            s.Draw(g);
                        }
                    }
                }

                image.Save(imagepath, ImageFormat.Jpeg);
            }

            Save(filePath);
        }

        /// <summary>
        /// 获得ImagePath
        /// </summary>
        public static string GetTempPathFileName(string fileName)
        {
            // Only the file-name part of the argument is kept and placed in the temp folder; if
            // that name exists, a counter is added until a free name is found, e.g. mp.jpg, then
            // mp(1).jpg, then mp(2).jpg.
            string path = Path.GetTempPath();
            fileName = path + Path.GetFileName(fileName);
            string tmpFileName = Path.GetFileNameWithoutExtension(fileName);

            string extension = Path.GetExtension(fileName);
            int i = 0;
            while (System.IO.File.Exists(fileName))
            {
                fileName = path +
                    tmpFileName + string.Format("({0})", ++i) + extension;
            }

            return fileName;
        }

        /// <summary>
        /// 保存数据。
        /// </summary>
        /// <param name="filePath">导出的文件路径。</param>
        protected virtual void Save(string filePath)
        {
            // Export has already prepared the image before this runs; subclasses replace only the
            // output format.
            ExportWord(filePath);
        }

        private void ExportWord(string filePath)
        {
            object missing = System.Reflection.Missing.Value;
            // Each call starts its own Word instance and adds a document from the default
            // template.
            Word.Application app = new Word.ApplicationClass();
            Word.Document doc = app.Documents.Add(
                ref missing, ref missing, ref missing, ref missing);
            // Insert a paragraph at the beginning of the document.
            doc.Paragraphs.Last.Range.Text = Title;
            doc.Paragraphs.Last.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;

            // Each header line follows one pattern: write into the last paragraph, then add an
            // empty paragraph that becomes Last for the next write. The left alignment set here
            // carries forward to the added paragraphs.
            doc.Paragraphs.Add(ref missing);
            doc.Paragraphs.Last.Alignment = Word.WdParagraphAlignment.wdAlignParagraphLeft;
            // A null Company or People skips its line entirely, while an empty string still writes
            // the label and colon.
            if (Company != null)
            {
                doc.Paragraphs.Last.Range.Text = StringManager.Instance.GetString("Company") +
                    ":" + Company;
                doc.Paragraphs.Add(ref missing);
            }

            if (People != null)
            {
                doc.Paragraphs.Last.Range.Text = StringManager.Instance.GetString("People") + ":" +
                    People;
                doc.Paragraphs.Add(ref missing);
            }

            doc.Paragraphs.Last.Range.Text =
                String.Format(StringManager.Instance.GetString("strCaliData") + "：{0}{1}", unit.ValueX, unit.Unit);
            doc.Paragraphs.Add(ref missing);
            doc.Paragraphs.Last.Range.Text =
                String.Format(StringManager.Instance.GetString("strTime") + "：{0}", DateTime.Now);
            doc.Paragraphs.Add(ref missing);
            // The table is placed in this centered trailing paragraph.
            doc.Paragraphs.Last.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;

            // One row more than the number of results, for the header; e.g. 3 results give a 4 by
            // 3 table. Word cell indexes start at 1.
            Word.Table table = doc.Tables.Add(doc.Paragraphs.Last.Range,
                results.Count + 1, 3, ref missing, ref missing);
            table.Borders.OutsideLineStyle = Word.WdLineStyle.wdLineStyleSingle;
            table.Borders.InsideLineStyle = Word.WdLineStyle.wdLineStyleSingle;
            //设置表头
            int i = 1;
            table.Cell(i, 1).Range.Text = StringManager.Instance.GetString("strNumber");
            table.Cell(i, 2).Range.Text = StringManager.Instance.GetString("strContent");
            table.Cell(i, 3).Range.Text = StringManager.Instance.GetString("strMeaData");

            //填充数据
            StringBuilder sb;
            // i starts on the header row and is incremented before each write, so the first result
            // goes to row 2 and is numbered 1.
            foreach (IResult r in results)
            {
                sb = new StringBuilder();
                List<IResultData> l = r.getData();
                if (l != null)
                {
                    foreach (IResultData li in l)
                    {
                        // Each data entry becomes "Description:DataDescription, ", including a
                        // trailing separator; a null data list leaves the third cell empty.
                        sb.Append(li.Description);
                        sb.Append(":");
                        sb.Append(li.DataDescription);
                        sb.Append(", ");
                    }
                }
                //endrow
                i++;
                table.Cell(i, 1).Range.Text = (i - 1).ToString();
                table.Cell(i, 2).Range.Text = r.getDescription();
                table.Cell(i, 3).Range.Text = sb.ToString();
                sb.Remove(0, sb.Length);
            }

            if (Image != null)
            {
                // The picture goes into a new paragraph after the table, using a separate fresh
                // temp file rather than imagepath.
                doc.Paragraphs.Add(ref missing);
                object range = doc.Paragraphs.Last.Range;

                string p = GetTempPathFileName("ht.jpg");
                Image.Save(p);

                doc.InlineShapes.AddPicture(p, ref missing, ref missing, ref range);
            }

            // SaveAs takes its arguments by ref as objects, so the path is boxed first.
            object target = filePath;


            doc.SaveAs(ref target, ref missing, ref missing,
                ref missing, ref missing, ref missing, ref missing, ref missing,
                ref missing, ref missing, ref missing);
            // Closing the document and quitting the application ends the Word instance started
            // above.
            doc.Close(ref missing, ref missing, ref missing);
            app.Quit(ref missing, ref missing, ref missing);
        }

        #endregion
    }

    /// <summary>
    /// Export is inherited unchanged, so shapes are drawn and the JPEG written before this Save
    /// runs.
    /// </summary>
    public class ExcelExport : WordExport
    {
        /// <summary>
        /// 保存数据。
        /// </summary>
        /// <param name="filePath">导出的文件路径。</param>
        protected override void Save(string filePath)
        {
            Microsoft.Office.Interop.Excel.Application excelApp = new Microsoft.Office.Interop.Excel.ApplicationClass();
            excelApp.Visible = false;

            object objTemp = System.Type.Missing;
            Microsoft.Office.Interop.Excel.Workbook wb = excelApp.Workbooks.Add(objTemp);
            // Only the first worksheet of the new workbook is used.
            Microsoft.Office.Interop.Excel.Worksheet ws = wb.Worksheets[1] as Microsoft.Office.Interop.Excel.Worksheet;
            int row = 1;
            // The title goes in column 2 of row 1, and row then moves to 2.
            ws.Cells[row++, 2] = Title;
            if (Company != null)
            {
                // Company shares its row with People. The row is advanced after People, or after
                // Company alone when People is null.
                ws.Cells[row, 1] = StringManager.Instance.GetString("Company") + ":" + Company;
            }
            if (People != null)
            {
                ws.Cells[row++, 3] = StringManager.Instance.GetString("People") + ":" + People;
            }
            else if (Company != null)
            {
                row++;
            }
            // Calibration goes in column 1 and time in column 3 of the same row; the two
            // increments leave one blank row before the table header. With Company and People set:
            // title row 1, company/people row 2, calibration/time row 3, blank row 4, header row
            // 5, results from row 6.
            ws.Cells[row, 1] = string.Format(StringManager.Instance.GetString("strCaliData") + "：{0}{1}",
                    unit.ValueX, unit.Unit);
            ws.Cells[row++, 3] = string.Format(StringManager.Instance.GetString("strTime") + "：{0}", DateTime.Now);
            row++;
            #region table
            ws.Cells[row, 1] = StringManager.Instance.GetString("strNumber");
            ws.Cells[row, 2] = StringManager.Instance.GetString("strContent");
            ws.Cells[row, 3] = StringManager.Instance.GetString("strMeaData");
            //填充数据
            int num = 1;
            StringBuilder sb;
            // num counts results from 1 independently of row, which is moved down before each
            // write.
            foreach (IResult r in Results)
            {
                sb = new StringBuilder();
                List<IResultData> l = r.getData();
                if (l != null)
                {
                    foreach (IResultData li in l)
                    {
                        sb.Append(li.Description);
                        sb.Append(":");
                        sb.Append(li.DataDescription);
                        sb.Append(", ");
                    }
                }
                //endrow
                row++;
                ws.Cells[row, 1] = num.ToString();
                ws.Cells[row, 2] = r.getDescription();
                ws.Cells[row, 3] = sb.ToString();
                sb.Remove(0, sb.Length);
                num++;
            }
            #endregion

            row++;
            // row is the last result row here; the two increments leave one blank row and anchor
            // the picture at the next one, e.g. results on rows 6 and 7 put the picture at row 9.
            Microsoft.Office.Interop.Excel.Range range = (Microsoft.Office.Interop.Excel.Range)ws.Cells[++row, 1];
            range.Select();
            // The cell's Left and Top positions, in points, become the picture's position.
            float imgLeft = System.Convert.ToSingle(range.Left);
            float imgTop = System.Convert.ToSingle(range.Top);

            if (Image != null)
            {
                string p = WordExport.GetTempPathFileName("mp.jpg");
                Image.Save(p);
                // The picture is embedded rather than linked, 450 points wide with height scaled
                // by integer arithmetic from the image's aspect ratio; e.g. 800 by 600 gives 600 *
                // 450 / 800 = 337.
                ws.Shapes.AddPicture(p, Microsoft.Office.Core.MsoTriState.msoFalse,
                    Microsoft.Office.Core.MsoTriState.msoTrue, imgLeft, imgTop, 450, Image.Height * 450 / Image.Width);
            }
            // Any existing file at the target path is deleted first, so SaveAs writes a new file.
            if (File.Exists(filePath))
                File.Delete(filePath);
            wb.SaveAs(filePath, objTemp, objTemp, objTemp,
                objTemp, objTemp, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange,
                objTemp, objTemp, objTemp, objTemp, objTemp);

            // Quitting ends the hidden Excel instance after the workbook is saved.
            excelApp.Quit();
        }

        /// <summary>
        /// 初始化ExcelExport
        /// </summary>
        public ExcelExport()
        {
        }
    }

    /// <summary>
    /// Word.Application
    /// </summary>
    public class WordApp
    {
        /// <summary>
        /// The private constructor and the static wa field allow only one instance.
        /// </summary>
        private WordApp() { }

        private static WordApp wa = new WordApp();

        private System.ComponentModel.BackgroundWorker bw;//背景辅助

        Word.Application app = new Word.ApplicationClass();

        private void bw_RunWorkerCompleted(object sender,
            System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            bw = null;
        }

        private void bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            app = new Word.ApplicationClass();
        }

        /// <summary>
        /// Returns the Word.Application that the single instance's field initializer created.
        /// </summary>
        public static Word.Application Application
        {
            get
            {
                return wa.app;
            }
        }
    }

    /// <summary>
    /// 给导出数据提供接口
    /// </summary>
    public interface IExport
    {
        /// <summary>
        /// Callers can fill the report data and call Export without knowing whether Word or Excel
        /// output is produced; Unit can only be set.
        /// </summary>
        string Title { get; set; }
        string Company { get; set; }
        ICalibration Unit { set; }
        string SubTitle { get; set; }
        string People { get; set; }
        ArrayList Results { get; set; }
        Image Image { get; set; }
        void Export(string filePath);
    }
}
