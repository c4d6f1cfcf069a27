/*
 * Lazily creates one shared LivingEncrypt under a lock and returns that same instance to every
 * caller of GetEncrypt.
 */
namespace AlreBex
{
    public class EncryptFactory
    {
        private static object lockob = new object();
        private static IEncrypt encrypt;
        public static IEncrypt GetEncrypt()
        {
            lock (lockob)
            {
                if (encrypt == null)
                {
                    encrypt = new LivingEncrypt();
                }
            }
            return encrypt;
        }
    }
}
