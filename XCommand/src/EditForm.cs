/*
 * A text editor dialog. The caller sets Input, shows the form, and reads Input and InputFont back
 * after the OK or Cancel toolbar button sets DialogResult. On load it selects a font size, fills
 * the font combo with installed families, selects the first family and swaps in localized toolbar
 * and title strings. Each combo change updates fontFamily or fontSize and calls setFont. setFont
 * rebuilds the shared font field and applies it to the rich text box.
 */
using System;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace XCommand
{
    public partial class EditForm : Form
    {
        /// <summary>
        /// Replaced by the selected family name whenever the font combo's selection changes.
        /// </summary>
        private String fontFamily = "";
        /// <summary>
        /// Point size passed to setFont. It matches the "10" entry that the Load handler selects at
        /// index 2.
        /// </summary>
        private int fontSize = 10;
        /// <summary>
        /// Rebuilt by every setFont call and exposed through InputFont. It is null until setFont
        /// first runs.
        /// </summary>
        private Font font;

        public EditForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The font most recently built by setFont, for the caller to read after the dialog closes.
        /// </summary>
        public Font InputFont
        {
            get { return font; }
        }

        public string Input
        {
            get { return richTextBox.Text; }

            set { richTextBox.Text = value; }
        }

        private void EditForm_Load(object sender, EventArgs e)
        {
            // Index 2 is the "10" entry. Setting it raises toolFontSize_SelectedIndexChanged, so
            // setFont runs once here, before the family combo is filled.
            toolFontSize.SelectedIndex = 2;
            InitializeFontStyle();
            ResetLanguge();
        }

        /// <summary>
        /// Adds one combo entry per installed family, except the one named Aharoni. For each family
        /// it tries Regular, Bold, Italic, Strikeout and Underline in that order and builds a
        /// temporary font in the first style available. Families with none of these styles are left
        /// out. Each temporary font is disposed as soon as its family name has been added.
        /// </summary>
        private void InitializeFontStyle()
        {
            FontFamily[] fonts = FontFamily.Families;
            for (int i = 0; i < fonts.Length; i++)
            {
                Font newFont = null;
                if (fonts[i].Name != "Aharoni")
                {
                    if (fonts[i].IsStyleAvailable(FontStyle.Regular))
                    {
                        newFont = new Font(fonts[i].Name, toolFontStyle.Font.Size);
                    }
                    else if (fonts[i].IsStyleAvailable(FontStyle.Bold))
                    {
                        newFont = new Font(fonts[i].Name, toolFontStyle.Font.Size, FontStyle.Bold);
                    }
                    else if (fonts[i].IsStyleAvailable(FontStyle.Italic))
                    {
                        newFont = new Font(fonts[i].Name, toolFontStyle.Font.Size, FontStyle.Italic);
                    }
                    else if (fonts[i].IsStyleAvailable(FontStyle.Strikeout))
                    {
                        newFont = new Font(fonts[i].Name, toolFontStyle.Font.Size, FontStyle.Strikeout);
                    }
                    else if (fonts[i].IsStyleAvailable(FontStyle.Underline))
                    {
                        newFont = new Font(fonts[i].Name, toolFontStyle.Font.Size, FontStyle.Underline);
                    }
                }
                if (newFont != null)
                {
                    toolFontStyle.Items.Add(newFont.FontFamily.Name);
                    newFont.Dispose();
                }
            }
            // Selecting index 0 raises toolFontStyle_SelectedIndexChanged, which stores the first
            // family and calls setFont. If no family was added, this assignment throws
            // ArgumentOutOfRangeException.
            toolFontStyle.SelectedIndex = 0;
            setFont();
        }

        /// <summary>
        /// Setting DialogResult closes a form shown with ShowDialog. The caller then reads Input
        /// and InputFont.
        /// </summary>
        private void toolOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void toolCancle_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void toolFontStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            fontFamily = (String)toolFontStyle.SelectedItem;
            setFont();
        }

        private void toolFontSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected entry's text is parsed as a number, for example "14" gives 14. Every
            // entry in the designer list is a whole number.
            fontSize = Convert.ToInt16(toolFontSize.Text);
            setFont();
        }

        /// <summary>
        /// Builds a new Font from the current family and size and stores it in font. It applies the
        /// font only to the selected text, or to the insertion point, of the rich text box. Focus
        /// then returns to the box so typing can continue.
        /// </summary>
        private void setFont()
        {
            font = new Font(fontFamily, fontSize);
            richTextBox.SelectionFont = font;
            richTextBox.Focus();
        }

        /// <summary>
        /// Replaces the designer's fixed toolbar and title strings with entries looked up by key in
        /// the shared string manager.
        /// </summary>
        private void ResetLanguge()
        {
            toolFontStyle.ToolTipText = MultiLanguge.StringManager.Instance.GetString("strFont");
            toolFontSize.ToolTipText = MultiLanguge.StringManager.Instance.GetString("strFontSize");
            toolCancle.Text = MultiLanguge.StringManager.Instance.GetString("strCancel");
            toolOK.Text = MultiLanguge.StringManager.Instance.GetString("strOk");
            this.Text = MultiLanguge.StringManager.Instance.GetString("strTextEditor");
        }
    }
}
