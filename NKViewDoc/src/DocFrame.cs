/*
 * Shows one image in a docking document window, runs the measuring command the user picks from its
 * tool strip, keeps the shapes those commands return, and exports the image with its results. A
 * toolbar click makes one command current and subscribes to its Processed event. Each result is
 * stored, given the document's calibration, and may feed the correction calibrator. A returned
 * image replaces the current one. Setting Calibration pushes the unit to stored results, the ruler
 * and every command. The image setter, tool clicks and exports all lock on the document. The
 * factory and opener classes build picture or device documents from dialogs, and DocumentInfo
 * exposes a document to a property grid.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

using WeifenLuo.WinFormsUI.Docking;
using XShape;
using XResult;
using XCommand;
using TorraRix;
using TorraRix.Forms;
using AForge.Imaging;
using UITool;
using FileBrowse;
using XCalibration;
using OfficeExport;
using MultiLanguge;
using MultiLanguge.GlobalizedPropertyGrid;
using System.Collections;


namespace NKViewDoc
{
    /// <summary>
    /// 文档视图通用类（IDocument源）
    /// </summary>
    public class DocFrame : DockContent,IDocument,IChangeLanguge
    {
        /// <summary>
        /// 当前的二进图
        /// </summary>
        protected System.Drawing.Image _curImage;
        /// <summary>
        /// 注意ShapeResult一定要由XCommand的Process产生，XShape自己加入的不会刷新标定系数
        /// </summary>
        private ArrayList _shapeResults = new ArrayList();
       
        /// <summary>
        /// 文档被更新
        /// </summary>
        public event EventHandler DocumentUpdated;

        /// <summary>
        /// Field default only: the constructor overwrites it with the static default_calibration,
        /// which is public and may hold a different object by then.
        /// </summary>
        private ICalibration _calibration = UnitCalibration.UnitCalibrationU;
        /// <summary>
        /// Calibration samples; emptied whenever IsCalibrating actually changes, and read by
        /// GetAverage.
        /// </summary>
        private List<CalibrationData> _calibrationDatas = new List<CalibrationData>();
        /// <summary>
        /// Correction calibrator whose InValue is set from any processed result that implements
        /// ICalibrator; exposed through Calibrator.
        /// </summary>
        private XCalibrationA _calibrationCor = new XCalibrationA("",CalibrationUint.CAMERA, 1);

        private IContainer components;
        private ToolStripButton zoomIntoolStripButton;
        private ToolStripButton zoomOuttoolStripButton;
        private ToolStripSeparator toolStripSeparator1;
        protected ToolStrip calibratortoolStrip;
        private View view1;
        private ToolStripButton calibratortoolStripButton;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton wordtoolStripButton;
        private ToolStripButton exceltoolStripButton;
        private ToolStripButton picturetoolStripButton;

        /// <summary>
        /// Hidden from the property grid; hands out the live list rather than a copy.
        /// </summary>
        [Browsable(false)]
        public List<CalibrationData> CalibrationDatas
        {
            get { return _calibrationDatas; }
        }
        private DocumentType docType;

        /// <summary>
        /// DocType and DocumentType both read the same docType field.
        /// </summary>
        public DocumentType DocType
        {
            get { return docType; }
            set { docType = value; }
        }
        /// <summary>
        /// 文档本身的校准系数
        /// </summary>
        public ICalibration Calibration
        {
            get { return _calibration; }
            // Replacing the calibration walks every stored result, the ruler and every command of
            // every registered manager, including commands not currently selected, and calls
            // SetUnit on those that accept it. Only after that are listeners told and the view
            // repainted, so both see values already in the new unit.
            set
            {
                _calibration = value;
                foreach (object result in _shapeResults)
                {
                    #region 改变shape的校准系数

                    if (result is ICalibrated)
                    {
                        ICalibrated c = result as ICalibrated;

                        c.SetUnit(_calibration);
                    }

                    #endregion
                }

                #region 改变ruler的校准系数

                // The ruler exists only once an image has been set, so a document without an image
                // skips this step.
                if (ruler != null)
                {
                    ruler.SetUnit(_calibration);
                }

                #endregion

                foreach (ICommandToolManager manager in commandToolManagers)
                {
                    foreach (ICommandTool t in manager.Commands)
                    {
                        if (t.Command is ICalibrated)
                            ((ICalibrated)t.Command).SetUnit(_calibration);
                    }
                }

                DoUpdated();
                view1.Refresh();
            }
        }
        /// <summary>
        /// 校准标定系数
        /// </summary>     
        public ICalibration Calibrator
        {
            // Returned as ICalibration, though the object is the XCalibrationA that processed
            // ICalibrator results update.
            get { return _calibrationCor; }
        }

        public static string defaultCalibrationName
        {
            // Reads the shared static default, so the name reflects whatever default_calibration
            // holds now, not any one document's calibration.
            get { return default_calibration.Name; }
        }

        public float Zoom
        {
            // Read-only here; the zoom buttons change it in steps of 0.2.
            get { return view1.Zoom; }
        }

        /// <summary>
        /// 当前的二进图
        /// </summary>
        public System.Drawing.Image CurImage
        {
            get { return _curImage; }
            set
            {
                // The same lock guards tool clicks and the three exports, so they never clone or
                // draw while the image and ruler are being swapped.
                lock (this)
                {
                    // A null value leaves the current image, ruler and command untouched.
                    if (value != null)
                    {
                        // Clone the caller's bitmap so the document owns its copy, so a caller may
                        // dispose or reuse the bitmap it passed in. The old image is disposed only
                        // once the view shows the new one (nothing else releases it): a capture
                        // thread aborted in between (HQDlaPro.StopSnap) must not leave the view
                        // painting a disposed image.
                        System.Drawing.Image old = _curImage;
                        _curImage = AForge.Imaging.Image.Clone((Bitmap)(Bitmap)value);
                        view1.DImage = _curImage;
                        if (old != null)
                            old.Dispose();

                        // A new ruler is built for every image so its extent matches the new width
                        // and height, and it gets the current calibration before becoming the
                        // view's background shape.
                        if (CurImage != null)
                        {
                            ruler = new XRuler(CurImage.Width, CurImage.Height);
                            ruler.SetUnit(_calibration);
                            view1.BKShape = ruler;
                        }

                        // The active command is pointed at the new copy so its next run works on
                        // this image.
                        if (view1.CurCommand != null)
                            view1.CurCommand.SetSourceImage(_curImage);
                    }
                }
            }
        }

        public IDocumentInfo DocInfo
        {
            // Builds a fresh info object on each read through the overridable GetDocInfo.
            get { return GetDocInfo(); }
        }

        /// <summary>
        /// Shared counter: the first document built gets ID 0, the next 1, and so on.
        /// </summary>
        private static int sid = 0;
        private int id;

        public int ID
        {
            get { return id; }
        }

        /// <summary>
        /// Handed to the view's ShapeComposite in the constructor; command results are added here.
        /// </summary>
        public ArrayList ShapeResults
        {
            get { return _shapeResults; }
        }

        private bool _isCalibrating;

        public bool IsCalibrating
        {
            get { return _isCalibrating; }
            // Setting the current value does nothing, so the sample list is cleared and listeners
            // told only on a real toggle; the calibrator button's checked state follows the flag.
            set
            {
                if (_isCalibrating == value) return;

                _isCalibrating = value;
                calibratortoolStripButton.Checked = _isCalibrating;
                _calibrationDatas.Clear();
                DoUpdated();
            }
        }

        public ToolStrip ToolBar
        {
            // The strip that AddTool fills with command buttons; it starts hidden.
            get { return calibratortoolStrip; }
        }

        public DocumentType DocumentType
        {
            get { return docType; }
        }

        protected XRuler ruler;

        protected bool bVideo;

        public bool BVIDEO
        {
            get { return bVideo; }
        }
        protected string saveImagePath;

        public string SaveImagePath
        {
            set { saveImagePath = value; }
        }

        /// <summary>
        /// InitializeComponent must run first because every later step uses view1.
        /// </summary>
        public DocFrame()
        {
            InitializeComponent();
            this.DockAreas = DockAreas.Document;

            view1.Parent = this;
            view1.Dock = DockStyle.Fill;

            ShapeComposite sc = new ShapeComposite();

            // The view draws result shapes through this composite over the ruler background.
            sc.Shapes = ShapeResults;

            view1.CurShape = sc;
            id = sid++;

            // Every document starts with the default command set; subclasses may add more through
            // AddTool.
            AddTool(XCommandCreator.CreateCommandToolManager());
            // Assigned to the field, not through the setter, so nothing is propagated or raised
            // here; commands receive the unit when they are selected.
            _calibration = default_calibration;
        }

        /// <summary>
        /// Copied into each document at construction; changing it later does not affect existing
        /// documents.
        /// </summary>
        public static ICalibration default_calibration = UnitCalibration.UnitCalibrationU;

        public void RefreshView()
        {
            view1.Refresh();
        }

        /// <summary>
        /// The manager is kept so clicks can find its commands and calibration changes can reach
        /// them.
        /// </summary>
        public void AddTool(ICommandToolManager commandToolManager)
        {
            commandToolManagers.Add(commandToolManager);
            ToolStrip t = UICreator.CreateToolBar(commandToolManager);
            // Each item is cast to ToolStripButton, so the foreach throws InvalidCastException on
            // any other item type in the generated strip.
            foreach (ToolStripButton b in t.Items)
            {
                b.Click += new EventHandler(toolCommandStripButton_Click);
            }
            // The items move into this document's tool strip. (ToolStripManager.Merge would do the
            // same, but Mono merges only one tool strip into a target, and every manager adds one.)
            ToolStripItem[] items = new ToolStripItem[t.Items.Count];
            // A ToolStripItem belongs to one strip, so adding it to ToolBar removes it from
            // t.Items; copying to an array first keeps that shrinking collection out of the
            // enumeration. Click handlers wired above stay attached after the move.
            t.Items.CopyTo(items, 0);
            ToolBar.Items.AddRange(items);
        }

        protected List<ICommandToolManager> commandToolManagers = new List<ICommandToolManager>();
        #region 事件定义

        public event stringEventHandler CaptureImageEvent;

        /// <summary>
        /// Lets subclasses report a saved capture path to subscribers.
        /// </summary>
        protected void CaptureImageDone(string _path)
        {
            if (CaptureImageEvent != null)
            {
                CaptureImageEvent(this, new stringEventArgs(_path));
            }
        }
        #endregion

        public event EventHandler VideoStateEvent;

        /// <summary>
        /// Raised with null event args.
        /// </summary>
        protected void VideoStateDo()
        {
            if (VideoStateEvent != null)
            {
                VideoStateEvent(this, null);
            }

        }

        public virtual void KeyDown(KeyEventArgs e)
        {
        }

        #region 接口函数

        public virtual IDocumentInfo GetDocInfo()
        {
            IDocumentInfo di = new DocumentInfo(this);
            return di;
        }

        /// <summary>
        /// The base document throws for Modified and Save; only overrides support them.
        /// </summary>
        public virtual bool Modified()
        {
            throw new NotSupportedException();
        }

        public virtual void Save()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region 接受UI发出的命令，为CommandManager.Commands填好funcs

        /// <summary>
        /// Makes the command buttons behave like one radio group across all managers: the clicked
        /// button toggles, every other button is unchecked. For example, with A checked, clicking B
        /// checks B, unchecks A and makes B's command current; clicking B again unchecks it and
        /// leaves no current command.
        /// </summary>
        protected void toolCommandStripButton_Click(object sender, EventArgs e)
        {
            lock (this)
            {
                ToolStripButton toolbutton = sender as ToolStripButton;

                if (toolbutton != null)
                {
                    foreach (ICommandToolManager commandToolManager in commandToolManagers)
                    {
                        foreach (ICommandTool commandTool in commandToolManager.Commands)
                        {
                            // Each tool's Tag holds the button created for it, which is how a
                            // click is matched to its command.
                            if (commandTool.Tag.Equals(toolbutton))
                            {
                                toolbutton.Checked = !toolbutton.Checked;
                                if (toolbutton.Checked)
                                {
                                    view1.CurCommand = commandTool.Command;

                                    view1.CurCommand.Reset();

                                    if (view1.CurCommand != null)
                                    {
                                        // The command gets the current image, which may be null if
                                        // none has been set yet.
                                        view1.CurCommand.SetSourceImage(_curImage);
                                        view1.CurCommand.Reset();
                                        // Removing before adding keeps exactly one subscription
                                        // when the same command is selected again and again.
                                        view1.CurCommand.Processed -= new ProcessedEventHandler(_curCommand_Processed);
                                        view1.CurCommand.Processed += new ProcessedEventHandler(_curCommand_Processed);

                                        // The selected command gets this document's unit, since
                                        // the constructor did not pass it down.
                                        if (view1.CurCommand is ICalibrated)
                                        {
                                            var c = view1.CurCommand as ICalibrated;
                                            c.SetUnit(Calibration);
                                        }

                                    }
                                }
                                else
                                {
                                    view1.CurCommand = null;
                                }
                            }
                            else
                            {
                                ((ToolStripButton)commandTool.Tag).Checked = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raised with null event args.
        /// </summary>
        protected void DoUpdated()
        {
            if (DocumentUpdated != null)
                DocumentUpdated(this, null);
        }

        #endregion
        /// <summary>
        /// A result object and a result image are handled independently, and one event may carry
        /// both. Results that implement IResult are stored. Calibrated results get the document
        /// unit, and calibrator results set the correction calibrator's input value. The repaint
        /// and update notice happen only when a result object is present. An image goes through
        /// CurImage, which clones it, rebuilds the ruler and resets the command's source.
        /// </summary>
        private void _curCommand_Processed(object sender, ProcessedEventArgs args)
        {
            if (args.Result != null)
            {
                IResult r = args.Result as IResult;
                if (r != null)
                {
                    _shapeResults.Add(r);
                }

                if (args.Result is ICalibrated)
                {
                    ICalibrated c = args.Result as ICalibrated;
                    c.SetUnit(Calibration);
                }

                if (args.Result is ICalibrator)
                {
                    ICalibrator c = args.Result as ICalibrator;
                    _calibrationCor.InValue = c.getValue();
                }

                RefreshView();
                DoUpdated();
            }

            if (args.ResultImage != null)
            {
                CurImage = args.ResultImage;
            }

        }
        /// <summary>
        /// Mean ratio of actual to measured value over the samples: actual 10 measured 5 gives 2,
        /// actual 9 measured 3 gives 3, average 2.5. With no samples, 0f divided by 0 yields NaN
        /// rather than an exception.
        /// </summary>
        private float GetAverage()
        {
            float sum = 0;
            for (int i = 0; i < _calibrationDatas.Count; i++)
            {
                sum += _calibrationDatas[i].getActValue() / _calibrationDatas[i].getCalibrator().getValue();
            }
            sum /= _calibrationDatas.Count;
            return sum;
        }
        private void zoomtoolStripButton_Click(object sender, EventArgs e)
        {
            // One handler serves both buttons, and the sender decides the sign: from 1.0, zoom in
            // gives 1.2 and zoom out gives 0.8.
            view1.Zoom += (zoomIntoolStripButton.Equals(sender) ? 0.2f : -0.2f);
        }
        private void calibratortoolStripButton_Click(object sender, EventArgs e)
        {
            // Leaving calibration asks for confirmation, and answering No keeps it on; entering
            // needs no confirmation. Either toggle clears the collected samples.
            if (IsCalibrating && MessageBox.Show(this, "是否退出标定", "退出标定", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }
            IsCalibrating = !IsCalibrating;
        }

        /// <summary>
        /// The results are copied into a new list so later additions do not reach the export.
        /// </summary>
        private void wordtoolStripButton_Click(object sender, EventArgs e)
        {
            WordExport wordExport = new WordExport();
            ArrayList resultList = new ArrayList();
            resultList.AddRange(ShapeResults);
            wordExport.Results = resultList;
            wordExport.Unit = Calibration;

            lock (this)
            {
                // Cloned as 32bpp ARGB under the lock; Graphics.FromImage needs a non-indexed
                // format, whatever the source format was.
                wordExport.Image = AForge.Imaging.Image.Clone((Bitmap)CurImage, PixelFormat.Format32bppArgb);
            }

            using (Graphics g = Graphics.FromImage(wordExport.Image))
            {
                // Only the background ruler is burned into the image; result shapes travel
                // separately as Results.
                view1.BKShape.Draw(g);
            }

            using (WordEditForm wef = new WordEditForm())
            {
                wef.WordExport = wordExport;
                wef.ShowDialog(this);
            }
            // The export copy is disposed once the dialog closes.
            wordExport.Image.Dispose();
        }

        private void exceltoolStripButton_Click(object sender, EventArgs e)
        {
            // Same steps as the Word export, except here the results are attached after the ruler
            // is drawn.
            ExcelExport excelExport = new ExcelExport();
            excelExport.Unit = Calibration;

            ArrayList resultList = new ArrayList();

            lock (this)
            {
                excelExport.Image = AForge.Imaging.Image.Clone((Bitmap)CurImage, PixelFormat.Format32bppArgb);
            }

            using (Graphics g = Graphics.FromImage(excelExport.Image))
            {
                view1.BKShape.Draw(g);
            }


            resultList.AddRange(ShapeResults);
            excelExport.Results = resultList;

            using (ExcelEditForm eef = new ExcelEditForm())
            {
                eef.ExcelExport = excelExport;
                eef.ShowDialog(this);
            }
        }

        /// <summary>
        /// Empty handler wired to the view's Load event.
        /// </summary>
        private void view1_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Unlike the Word and Excel exports, this one burns every result shape and the ruler into
        /// a 24bpp copy.
        /// </summary>
        private void picturetoolStripButton_Click(object sender, EventArgs e)
        {
            System.Drawing.Image bmp = null;

            // Cloning and drawing happen inside the lock; the save dialog runs after it is
            // released, so waiting on the user does not hold the document lock.
            lock (this)
            {
                bmp = AForge.Imaging.Image.Clone((Bitmap)CurImage, PixelFormat.Format24bppRgb);

                Graphics g = Graphics.FromImage(bmp);

                // Each stored result is cast to IShape here.
                foreach (IShape shape in ShapeResults)
                {
                    shape.Draw(g);
                }

                ruler.Draw(g);
            }
            {
                if (bmp != null)
                {
                    SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                    saveFileDialog1.Filter = "jpg文件|*.jpg|bmp文件|*.bmp|png文件|*.png";
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        FileInfo fl = new FileInfo(saveFileDialog1.FileName);

                        ImageFormat imgFormat;

                        // The match ignores case, so "scan.Jpg" saves as JPEG. Any other
                        // extension, "scan.tif" for instance, gets BMP data under the chosen name.
                        switch (fl.Extension.ToUpper())
                        {
                            case ".JPG":
                                imgFormat = ImageFormat.Jpeg;
                                break;

                            case ".BMP":
                                imgFormat = ImageFormat.Bmp;
                                break;

                            case ".PNG":
                                imgFormat = ImageFormat.Png;
                                break;

                            default:
                                imgFormat = ImageFormat.Bmp;
                                break;
                        }

                        try
                        {
                            bmp.Save(fl.FullName, imgFormat);
                        }
                        catch
                        {
                            // Any exception from Save ends in this message, whatever its cause.
                            MessageBox.Show("保存格式无效");
                        }
                    }
                    // The copy is disposed whether the user saved or cancelled.
                    bmp.Dispose();
                }
            }
        }


        #region IChangeLanguge 成员

        /// <summary>
        /// Reloads button texts by key from the string manager, then raises DocumentUpdated.
        /// </summary>
        public virtual void ResetLanguge()
        {
            wordtoolStripButton.Text = StringManager.Instance.GetString("strWordE");
            exceltoolStripButton.Text = StringManager.Instance.GetString("strExcelE");
            picturetoolStripButton.Text = StringManager.Instance.GetString("strPicE");
            zoomIntoolStripButton.Text = StringManager.Instance.GetString("strZoomIn");
            zoomOuttoolStripButton.Text = StringManager.Instance.GetString("strZoomOut");
            DoUpdated();
        }

        #endregion

        /// <summary>
        /// Start and Stop are empty hooks for subclasses.
        /// </summary>
        public virtual void Start()
        {
        }

        public virtual void Stop()
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Child controls such as the view and strip are disposed by the base class through the
            // Controls collection.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed buttons; AddTool later appends command buttons after the last
        /// separator. The view is added to Controls before the strip, so the strip docks at the top
        /// first and the view fills the rest. The strip and the calibrator button both start
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocFrame));
            this.calibratortoolStrip = new System.Windows.Forms.ToolStrip();
            this.calibratortoolStripButton = new System.Windows.Forms.ToolStripButton();
            this.exceltoolStripButton = new System.Windows.Forms.ToolStripButton();
            this.wordtoolStripButton = new System.Windows.Forms.ToolStripButton();
            this.picturetoolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.zoomIntoolStripButton = new System.Windows.Forms.ToolStripButton();
            this.zoomOuttoolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.view1 = new View();
            this.calibratortoolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // calibratortoolStrip
            // 
            this.calibratortoolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.calibratortoolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.calibratortoolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.calibratortoolStripButton,
            this.exceltoolStripButton,
            this.wordtoolStripButton,
            this.picturetoolStripButton,
            this.toolStripSeparator4,
            this.zoomIntoolStripButton,
            this.zoomOuttoolStripButton,
            this.toolStripSeparator1});
            this.calibratortoolStrip.Location = new System.Drawing.Point(0, 0);
            this.calibratortoolStrip.Name = "calibratortoolStrip";
            this.calibratortoolStrip.Size = new System.Drawing.Size(1000, 27);
            this.calibratortoolStrip.TabIndex = 0;
            this.calibratortoolStrip.Text = "toolStrip1";
            this.calibratortoolStrip.Visible = false;
            // 
            // calibratortoolStripButton
            // 
            this.calibratortoolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.calibratortoolStripButton.Image = NKViewDoc.Properties.Resources._44;
            this.calibratortoolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.calibratortoolStripButton.Name = "calibratortoolStripButton";
            this.calibratortoolStripButton.Size = new System.Drawing.Size(24, 24);
            this.calibratortoolStripButton.Text = "标定";
            this.calibratortoolStripButton.Visible = false;
            this.calibratortoolStripButton.Click += new System.EventHandler(this.calibratortoolStripButton_Click);
            // 
            // exceltoolStripButton
            // 
            this.exceltoolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exceltoolStripButton.Image = NKViewDoc.Properties.Resources._6;
            this.exceltoolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exceltoolStripButton.Name = "exceltoolStripButton";
            this.exceltoolStripButton.Size = new System.Drawing.Size(24, 24);
            this.exceltoolStripButton.Text = "电子表格导出";
            this.exceltoolStripButton.Click += new System.EventHandler(this.exceltoolStripButton_Click);
            // 
            // wordtoolStripButton
            // 
            this.wordtoolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.wordtoolStripButton.Image = NKViewDoc.Properties.Resources._5;
            this.wordtoolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.wordtoolStripButton.Name = "wordtoolStripButton";
            this.wordtoolStripButton.Size = new System.Drawing.Size(24, 24);
            this.wordtoolStripButton.Text = "word导出";
            this.wordtoolStripButton.Click += new System.EventHandler(this.wordtoolStripButton_Click);
            // 
            // picturetoolStripButton
            // 
            this.picturetoolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.picturetoolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("picturetoolStripButton.Image")));
            this.picturetoolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.picturetoolStripButton.Name = "picturetoolStripButton";
            this.picturetoolStripButton.Size = new System.Drawing.Size(24, 24);
            this.picturetoolStripButton.Text = "图片导出";
            this.picturetoolStripButton.Click += new System.EventHandler(this.picturetoolStripButton_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 27);
            // 
            // zoomIntoolStripButton
            // 
            this.zoomIntoolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomIntoolStripButton.Image = NKViewDoc.Properties.Resources._15;
            this.zoomIntoolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zoomIntoolStripButton.Name = "zoomIntoolStripButton";
            this.zoomIntoolStripButton.Size = new System.Drawing.Size(24, 24);
            this.zoomIntoolStripButton.Text = "放大";
            this.zoomIntoolStripButton.Click += new System.EventHandler(this.zoomtoolStripButton_Click);
            // 
            // zoomOuttoolStripButton
            // 
            this.zoomOuttoolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomOuttoolStripButton.Image = NKViewDoc.Properties.Resources._16;
            this.zoomOuttoolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zoomOuttoolStripButton.Name = "zoomOuttoolStripButton";
            this.zoomOuttoolStripButton.Size = new System.Drawing.Size(24, 24);
            this.zoomOuttoolStripButton.Text = "缩小";
            this.zoomOuttoolStripButton.Click += new System.EventHandler(this.zoomtoolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // view1
            // 
            this.view1.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.view1.BackColor = System.Drawing.SystemColors.Control;
            this.view1.BKShape = null;
            this.view1.CurCommand = null;
            this.view1.CurShape = null;
            this.view1.DImage = null;
            this.view1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.view1.Location = new System.Drawing.Point(0, 27);
            this.view1.Name = "view1";
            this.view1.Size = new System.Drawing.Size(1000, 631);
            this.view1.TabIndex = 2;
            this.view1.Zoom = 1F;
            this.view1.Load += new System.EventHandler(this.view1_Load);
            // 
            // DocFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 658);
            this.Controls.Add(this.view1);
            this.Controls.Add(this.calibratortoolStrip);
            this.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "DocFrame";
            this.Text = "DocFrame";
            this.calibratortoolStrip.ResumeLayout(false);
            this.calibratortoolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Carries the path passed to CaptureImageDone.
    /// </summary>
    public class stringEventArgs : EventArgs
    {
        string path;

        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        public stringEventArgs(string _path)
        {
            path = _path;
        }
    }


    /// <summary>
    /// 创建一个IDocument对象
    /// </summary>
    public class DocCreator
    {
        /// <summary>
        /// 创建一个图片文档
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static DocFrame Create(string filePath)
        {
            //创建图片文档
            return new PictureDocFrame(filePath);
        }

        /// <summary>
        /// Wraps an already opened video device in a device document.
        /// </summary>
        public static DocFrame Create(IVideoDev vd)
        {
            return new DeviceDocFrame(vd);
        }

        /// <summary>
        /// Only Image and Video are handled, each through a dialog; any other type returns null.
        /// </summary>
        public static DocFrame CreateDoc(DocumentType doctype)
        {
            switch (doctype)
            {
                case DocumentType.Image:
                    {
                        return GetImageDoc();
                    }
                case DocumentType.Video:
                    {
                        return GetDeviceDoc();
                    }
            }
            return null;
        }

        public static IDocumentManager CreateDocumentManager()
        {
            return new DocumentManager();
        }

        /// <summary>
        /// Returns null when the dialog is cancelled or the device fails to open, and shows a
        /// message on the latter.
        /// </summary>
        private static DocFrame GetDeviceDoc()
        {
            VideoCaptureDeviceForm form = new VideoCaptureDeviceForm();
            if (form.ShowDialog() == DialogResult.OK)
            {
                IVideoDev dev = form.VideoDevice;
                if (dev.Open())
                {
                    if (dev != null)
                    {
                        DocFrame df = DocCreator.Create(dev);
                        return df;
                    }
                }
                else
                {
                    MessageBox.Show("打开设备失败");
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null if the file dialog is cancelled.
        /// </summary>
        private static DocFrame GetImageDoc()
        {
            FileForm fileForm = new FileForm();
            if (fileForm.ShowDialog() == DialogResult.OK)
            {
                return DocCreator.Create(fileForm.imagePath);
            }
            return null;
        }

    }

    /// <summary>
    /// Offers two openers in fixed order, picture first and then video; GetDocuments returns the
    /// live list.
    /// </summary>
    internal class DocumentManager : IDocumentManager
    {
        private List<IDocumentOpen> documents = new List<IDocumentOpen>();

        public DocumentManager()
        {
            this.documents.Add(new PictureDocumentOpen());
            this.documents.Add(new VideoDocumentOpen());
        }

 

        public List<IDocumentOpen> GetDocuments()
        {
            return this.documents;
        }
    }

    class PictureDocumentOpen : IDocumentOpen
    {
        #region IDocumentOpen 成员

        /// <summary>
        /// Builds the picture document directly from the chosen path, or returns null on cancel.
        /// </summary>
        public IDocument Open()
        {
            FileForm fileForm = new FileForm();
            if (fileForm.ShowDialog() == DialogResult.OK)
            {
                return new PictureDocFrame(fileForm.imagePath);
            }
            return null;
        }

        /// <summary>
        /// Returns a localized display name, not a DocumentType value.
        /// </summary>
        public string DocumentType()
        {
            return MultiLanguge.StringManager.Instance.GetString("strPicture");
        }

        #endregion
    }

    class VideoDocumentOpen : IDocumentOpen
    {
        #region IDocumentOpen 成员

        /// <summary>
        /// Same flow as DocCreator's device path: null on cancel or open failure, a message on
        /// failure.
        /// </summary>
        public IDocument Open()
        {
            VideoCaptureDeviceForm form = new VideoCaptureDeviceForm();
            if (form.ShowDialog() == DialogResult.OK)
            {
                IVideoDev dev = form.VideoDevice;
                if (dev.Open())
                {
                    if (dev != null)
                    {
                        return DocCreator.Create(dev);
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("打开设备失败");
                }
            }
            return null;

        }

        public string DocumentType()
        {
            return MultiLanguge.StringManager.Instance.GetString("strVideo");
        }

        #endregion
    }

    /// <summary>
    /// Property-grid view of a document; every property reads or writes through to the document,
    /// with no snapshot.
    /// </summary>
    class DocumentInfo : GlobalizedObject, IDocumentInfo
    {
        private IDocument _doc;

        public DocumentInfo(IDocument doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// 默认系数
        /// </summary>
        [TypeConverter(typeof(CalibrationConverter))]
        public ICalibration Calibration
        {
            get { return _doc.Calibration; }
            set
            {
                // Goes through the document's setter, so a choice in the grid reaches all results,
                // the ruler and the commands.
                _doc.Calibration = value;
            }
        }

        public CalibrationUint CurUnit
        {
            get
            {
                return _doc.Calibration.CurUnit;
            }
            set
            {
                // The unit is changed on the calibration object itself, and any other document
                // holding the same object sees it too. Reassigning the same object then runs the
                // document's Calibration setter, which pushes the new unit everywhere and
                // repaints.
                _doc.Calibration.CurUnit = value;
                _doc.Calibration = Calibration;
            }
        }

        /// <summary>
        /// Hidden from the grid and read-only.
        /// </summary>
        [ReadOnly(true)]
        [DisplayName("文档类型")]
        [Browsable(false)]
        public DocumentType DocType
        {
            get { return _doc.DocType; }
        }
        [ReadOnly(true)]
        [Browsable(false)]
        [DisplayName("标定状态")]
        public bool IsCalibrating
        {
            get { return _doc.IsCalibrating; }
        }
    }

    /// <summary>
    /// 文档对象信息类型
    /// </summary>
    class PictureDocumentInfo : DocumentInfo
    {
        /// <summary>
        /// Typed reference to the picture document, kept so Width and Height can reach CurImage.
        /// </summary>
        private PictureDocFrame _doc;

        public PictureDocumentInfo(PictureDocFrame doc)
            : base(doc)
        {
            _doc = doc;
        }

        public int Width
        {
            get
            {
                // Width and Height read the current image's size on each access, so they follow
                // image replacements.
                return _doc.CurImage.Size.Width;
            }
        }

        public int Height
        {
            get
            {
                return _doc.CurImage.Size.Height;
            }
        }

    }

    /// <summary>
    /// Gives the grid a drop-down of calibrations from the data set. Exclusive standard values keep
    /// the user to the listed items.
    /// </summary>
    class CalibrationConverter : TypeConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        public override bool IsValid(ITypeDescriptorContext context, Object value)
        {
            return base.IsValid(context, value);
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(CalibrationDataSet.CalibrationData.GetItems());
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is ICalibration)
            {
                ICalibration data = (ICalibration)value;
                // A calibration is shown by its Name.
                return data.Name;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                string name = value.ToString();
                // The first item whose Name matches exactly wins, with case counting, so "A" does
                // not match "a"; an unknown name gives null.
                foreach (ICalibration p in CalibrationDataSet.CalibrationData.GetItems())
                {
                    if (name == p.Name)
                    {
                        return p;
                    }
                }
                return null;
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Adds the device to the grid as a read-only, expandable node.
    /// </summary>
    class VideoDocumentInfo : DocumentInfo
    {
        public DeviceDocFrame vdoc;
        public VideoDocumentInfo(DeviceDocFrame doc)
            : base(doc)
        {
            vdoc = doc;
        }

        [ReadOnly(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IVideoDev VideoDevice
        {
            get { return vdoc.VideoDevice; }
        }
    }
}
