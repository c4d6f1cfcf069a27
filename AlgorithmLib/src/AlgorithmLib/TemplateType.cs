/*
 * Lists three template options: box and Gauss smoothing, and Laplacian sharpening.
 */
namespace AlgorithmLib
{
    public enum TemplateType
    {
        TemplateSmoothBox,
        TemplateSmoothGauss,
        TemplateSharpenLaplacian
    }
}
