using System.Drawing;
using System.IO;
using XCommand;

namespace NKViewDoc
{
    /// <summary>
    /// 图片文档：打开图片文件测量，另有区域处理工具
    /// </summary>
    class PictureDocFrame : ImageDocFrame
    {
        public PictureDocFrame(string filePath)
        {
            DocType = DocumentType.Image;
            Text = Path.GetFileName(filePath);
            AddTool(XCommandCreator.CreateRegionCommandToolManager());
            // The setter keeps its own copy, so the file is not held open.
            using (Bitmap picture = new Bitmap(filePath))
            {
                CurImage = picture;
            }
        }

        public override IDocumentInfo GetDocInfo()
        {
            return new PictureDocumentInfo(this);
        }
    }
}
