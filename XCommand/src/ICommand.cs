/*
 * Contract for an interactive tool: it takes mouse down, move and up events, draws its overlay,
 * works on a source image and reports results through Processed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace XCommand
{
    public interface ICommand
    {
        void OnMouseDown(MouseButtons mbtn, Point pt);

        void OnMouseMove(MouseButtons mbtn, Point pt);

        void OnMouseUp(MouseButtons mbtn, Point pt);

        void Draw(Graphics grap);

        event ProcessedEventHandler Processed;

        void SetSourceImage(Image image);

        void Reset();
    }
}
