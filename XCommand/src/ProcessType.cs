/*
 * Lists the kinds of image processing a command can name, and declares the delegate type for
 * ICommand's Processed event.
 */
namespace XCommand
{
    public enum ProcessType
    {
        NONE,
        BRIGHTNESS,
        CONTRAST,
        RGBGAIN,
        REVERSE_H,
        REVERSE_V,
        ROTATE,
        SMOOTH_BOX,
        SMOOTH_GAUSS,
        SHARPEN_LAPLACIAN,
        MEDIAN_H,
        MEDIAN_V,
        RILIEVO
    }

    public delegate void ProcessedEventHandler(object sender, ProcessedEventArgs args);
}
