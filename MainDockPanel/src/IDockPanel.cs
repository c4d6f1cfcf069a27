/*
 * Contract for a panel that is given a DocFrame document.
 */
using NKViewDoc;

namespace MainDockPanel
{
    public interface IDockPanel
    {
        void SetDocument(DocFrame document);
    }
}
