// Stand-in for the hardware dongle library LivingDog (the dongle and its library can't be had).
// It always refuses: LIV_open never returns LIV_SUCCESS, so the licence check never passes.
namespace LivingDog
{
    public class LivingDog
    {
        public const int LIV_SUCCESS = 0;

        /// <summary>Error code for "no device found".</summary>
        public const int LIV_NO_DEVICE = 1;

        public static int LIV_open(int vendor, int index, out int handle)
        {
            handle = 0;
            return LIV_NO_DEVICE;
        }

        public static int LIV_close(int handle)
        {
            return LIV_NO_DEVICE;
        }
    }
}
