/*
 * Lists the active document's measurement results, one row each, in a details ListView.
 * ShowDocument rebuilds the list from scratch every time the document changes or updates. The
 * column titles are replaced with StringManager text in the constructor.
 */
using System;
using System.Text;
using NKViewDoc;
using XResult;

namespace MainDockPanel
{
    /// <summary>
    /// 测量结果面板：活动文档的每个结果一行（序号、内容、测量数据）
    /// </summary>
    public partial class ResultDisplayForm : DocumentPanel
    {
        public ResultDisplayForm()
        {
            InitializeComponent();
            this.Text = MultiLanguge.StringManager.Instance.GetString("strMeauResults");
            numberColumn.Text = MultiLanguge.StringManager.Instance.GetString("strNumber");
            contentColumn.Text = MultiLanguge.StringManager.Instance.GetString("strContent");
            dataColumn.Text = MultiLanguge.StringManager.Instance.GetString("strMeaData");
        }

        protected override void ShowDocument()
        {
            // BeginUpdate and EndUpdate hold off repainting while the list is cleared and
            // refilled; with no document the list is left empty.
            resultList.BeginUpdate();
            resultList.Items.Clear();
            if (Document != null)
            {
                int number = 0;
                foreach (object shape in Document.ShapeResults)
                {
                    IResult result = shape as IResult;
                    // Shapes that are not IResult are skipped and take no number, so the numbers
                    // run 1, 2, 3 over results only.
                    if (result == null)
                    {
                        continue;
                    }
                    StringBuilder data = new StringBuilder();
                    // A null from getData counts as an empty list, so the result still gets a row
                    // with an empty data column.
                    foreach (IResultData item in result.getData() ?? new System.Collections.Generic.List<IResultData>())
                    {
                        if (data.Length > 0)
                        {
                            data.Append(", ");
                        }
                        // Two items give "A: x, B: y": the separator goes before every item but
                        // the first.
                        data.Append(item.Description + ": " + item.DataDescription);
                    }
                    resultList.Items.Add(new System.Windows.Forms.ListViewItem(new[] { (++number).ToString(), result.getDescription(), data.ToString() }));
                }
            }
            resultList.EndUpdate();
        }
    }
}
