/*
 * Base for side panels that follow one document. SetDocument moves the DocumentUpdated
 * subscription from the old document to the new one and then calls the virtual ShowDocument, which
 * subclasses override to redraw.
 */
using System;
using NKViewDoc;
using WeifenLuo.WinFormsUI.Docking;

namespace MainDockPanel
{
    /// <summary>
    /// 显示活动文档的面板：文档更新时重新显示
    /// </summary>
    public class DocumentPanel : DockContent, IDockPanel
    {
        protected DocFrame Document { get; private set; }

        public void SetDocument(DocFrame document)
        {
            // Unsubscribing first stops the old document from redrawing this panel and keeps the
            // handler from being attached twice when the same document is set again.
            if (Document != null)
            {
                Document.DocumentUpdated -= document_DocumentUpdated;
            }
            Document = document;
            if (document != null)
            {
                document.DocumentUpdated += document_DocumentUpdated;
            }
            ShowDocument();
        }

        private void document_DocumentUpdated(object sender, EventArgs e)
        {
            ShowDocument();
        }

        /// <summary>
        /// 显示文档（没有文档时为 null）
        /// </summary>
        protected virtual void ShowDocument()
        {
        }
    }
}
