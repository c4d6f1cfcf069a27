/*
 * Enumerates seven operation choices for combining images, including Add, Sub and Average.
 */
namespace AlgorithmLib
{
    public enum ComboImageProcessType
    {
        Add,
        Sub,
        And,
        Or,
        Max,
        Min,
        Average
    }
}
