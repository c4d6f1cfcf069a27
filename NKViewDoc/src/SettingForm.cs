/*
 * A dialog edits command and result colors and the text font, with a live preview. SelectedObject
 * copies four colors from a CommmandToolSetting into colorSet, which the color grid edits. OK
 * writes them back, while Cancel closes without touching the setting. The font grid edits the
 * shared FontHelper.Instance directly, so font changes take effect without waiting for OK. The
 * preview holds two NKDistanceResult lines and two NKText labels in one ShapeComposite, and each
 * grid change recolors or refonts the lines and redraws view1.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using XShape;
using XCommand;
using DataHelper;
using System.Drawing.Imaging;
using MultiLanguge.GlobalizedPropertyGrid;
using System.Drawing.Design;

namespace NKViewDoc
{
    public partial class SettingForm : Form
    {
        /// <summary>
        /// This holds null when SelectedObject is given anything that is not a CommmandToolSetting.
        /// okButton_Click writes through it, so a CommmandToolSetting must be set before OK is
        /// pressed.
        /// </summary>
        CommmandToolSetting comsetting;

        public object SelectedObject
        {
            set
            {
                comsetting = value as CommmandToolSetting;
                if (comsetting != null)
                {
					colorSet.ComColor = comsetting.ComColor;
					colorSet.ComTextColor = comsetting.ComTextColor;
					colorSet.ResultColor = comsetting.ResultColor;
					colorSet.ResultTextColor = comsetting.ResultTextColor;

					// Each line takes its brush and text from the text color and its pen from the
					// line color; the color grid handler uses the same mapping.
					LineRe.BrushColor = colorSet.ResultTextColor;
					LineRe.TextColor = colorSet.ResultTextColor;
					LineRe.PenColor = colorSet.ResultColor;

					LineCom.BrushColor = colorSet.ComTextColor;
					LineCom.TextColor = colorSet.ComTextColor;
					LineCom.PenColor = colorSet.ComColor;
                }
				colorPropertyGrid.SelectedObject = colorSet;
            }
        }
        /// <summary>
        /// view1_Resize is called once by hand so the preview has a background and positions before
        /// any Resize event fires.
        /// </summary>
        public SettingForm()
        {
            InitializeComponent();
			fontPropertyGrid.SelectedObject = FontHelper.Instance;
            view1.Resize += new EventHandler(view1_Resize);
            ShapeComposite sc = new ShapeComposite();
			textCom.TextColor = Color.White;
			textRe.TextColor = Color.White;
            sc.Add(LineCom);
            sc.Add(LineRe);
            sc.Add(textRe);
            sc.Add(textCom);
            view1.CurShape = sc;

            view1_Resize(this, null);

           
            ResetLanguge();
        }
       
       
        XShape.NKDistanceResult LineRe = new XShape.NKDistanceResult();
        XShape.NKDistanceResult LineCom = new XShape.NKDistanceResult();

        XShape.NKText textRe = new XShape.NKText();//结果图形
        XShape.NKText textCom = new XShape.NKText();//命令

        /// <summary>
        /// A new white bitmap the size of the view becomes the background. The command line sits at
        /// 1/3 of the height and the result line at 2/3, each inset 10 px from both sides. For a
        /// 435x144 view, integer division puts the result line at y=96 and the command line at
        /// y=48, both running from x=10 to x=425.
        /// </summary>
        void view1_Resize(object sender, EventArgs e)
        {
            Bitmap img = new Bitmap(view1.Width, view1.Height);
            using (Graphics g = Graphics.FromImage(img))
            {
                g.Clear(Color.White);
            }
            view1.DImage = img;
            int xmarg = 10;
            LineRe.StartPoint = new PointF(xmarg, view1.Height * 2 / 3);
            LineRe.EndPoint = new PointF(view1.Width - xmarg, view1.Height * 2 / 3);
            textRe.Text = "结果图形";
            textRe.Points[0] = new Point(xmarg, view1.Height * 2 / 3 - 10);
            textRe.Points[0] = new Point(xmarg, view1.Height * 2 / 3);

            LineCom.StartPoint = new PointF(xmarg, view1.Height / 3);
            LineCom.EndPoint = new PointF(view1.Width - xmarg, view1.Height / 3);
            textCom.Text = "命令图形";
            textCom.Points[0] = new Point(xmarg, view1.Height / 3 - 10);
            textCom.Points[0] = new Point(xmarg, view1.Height / 3);
        }

        /// <summary>
        /// colorSet is a staging copy, so grid edits reach comsetting only when OK is pressed.
        /// </summary>
        ColorSet colorSet = new ColorSet();

        /// <summary>
        /// All four colors are copied again whichever property changed, then the preview is
        /// redrawn.
        /// </summary>
        private void colorPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            LineRe.BrushColor = colorSet.ResultTextColor;
            LineRe.TextColor = colorSet.ResultTextColor;
            LineRe.PenColor = colorSet.ResultColor;

            LineCom.BrushColor = colorSet.ComTextColor;
            LineCom.TextColor = colorSet.ComTextColor;
            LineCom.PenColor = colorSet.ComColor;

            view1.Refresh();
        }

        /// <summary>
        /// Only the two lines take the new font; the NKText labels are not changed here.
        /// </summary>
        private void fontPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
			LineRe.TextFont = FontHelper.Instance.TextFont;
			LineCom.TextFont = FontHelper.Instance.TextFont;
            view1.Refresh();
        }

        /// <summary>
        /// Cancel needs no handler: its DialogResult and the form's CancelButton close the dialog
        /// without writing these values back.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            comsetting.ComColor = colorSet.ComColor;
            comsetting.ComTextColor = colorSet.ComTextColor;
            comsetting.ResultColor = colorSet.ResultColor;
            comsetting.ResultTextColor = colorSet.ResultTextColor;
            Close();
        }

		private void ResetLanguge()
		{
			this.Text = MultiLanguge.StringManager.Instance.GetString( "strColorFontSetting" );
			okButton.Text = MultiLanguge.StringManager.Instance.GetString( "strOk" );
			canncelbutton.Text = MultiLanguge.StringManager.Instance.GetString( "strCancel" );
		}
    }

    /// <summary>
    /// ColorSet holds four colors with plain get and set and no checks, and it is what
    /// colorPropertyGrid displays.
    /// </summary>
    class ColorSet : GlobalizedObject
    {
        Color comcolor;
        Color comtextcolor;
        Color resultcolor;
        Color resultTextcolor;
        public Color ComColor
        {
            set
            {
                comcolor = value;
            }
            get
            {
                return comcolor;

            }
        }
        public Color ComTextColor
        {
            set
            {
                comtextcolor = value;
            }
            get
            {
                return comtextcolor;
            }
        }
        public Color ResultColor
        {
            set
            {
                resultcolor = value;
            }
            get
            {
                return resultcolor;
            }

        }
        public Color ResultTextColor
        {
            set
            {
                resultTextcolor = value;
            }
            get
            {
                return resultTextcolor;
            }
        }
    }
}
