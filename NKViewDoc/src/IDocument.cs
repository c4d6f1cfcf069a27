using System.Collections.Generic;
using XCalibration;

namespace NKViewDoc
{
    /// <summary>
    /// 文档类型：图片、视频
    /// </summary>
    public enum DocumentType
    {
        Image,
        Video
    }

    /// <summary>
    /// 文档：标定、类型和标定状态
    /// </summary>
    public interface IDocument
    {
        ICalibration Calibration { get; set; }

        DocumentType DocType { get; }

        bool IsCalibrating { get; }
    }

    /// <summary>
    /// 文档信息（属性表中显示）
    /// </summary>
    public interface IDocumentInfo
    {
    }

    /// <summary>
    /// 打开一种文档
    /// </summary>
    public interface IDocumentOpen
    {
        /// <summary>
        /// 打开文档；取消时返回 null
        /// </summary>
        IDocument Open();

        /// <summary>
        /// 文档类型的显示名
        /// </summary>
        string DocumentType();
    }

    /// <summary>
    /// 可打开的各种文档
    /// </summary>
    public interface IDocumentManager
    {
        List<IDocumentOpen> GetDocuments();
    }

    public delegate void stringEventHandler(object sender, stringEventArgs e);
}
