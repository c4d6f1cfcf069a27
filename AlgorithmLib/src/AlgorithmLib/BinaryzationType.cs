/*
 * Lists the six binarization method options a caller can select.
 */
namespace AlgorithmLib
{
    public enum BinaryzationType
    {
        Custom,
        Iterative,
        Ostu,
        OneDEntropy,
        TwoDEntropy,
        Statistics
    }
}
