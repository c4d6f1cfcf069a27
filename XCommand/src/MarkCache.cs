/*
 * Static counters shared by every user of the class, each starting at zero.
 */
namespace XCommand
{
    /// 取点标记的索引
    public class MarkCache
    {
        public static int rectIndex = 0;

        public static int circleIndex = 0;

        public static int rhomIndex = 0;
    }
}
