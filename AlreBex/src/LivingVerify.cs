/*
 * Native EncryptC.dll calls checking each password kind against an open device handle.
 */
using System.Runtime.InteropServices;

namespace AlreBex
{
    class LivingVerify
    {
        [DllImport("EncryptC.dll")]
        public static extern int verifyUserUPw(int handle);
        [DllImport("EncryptC.dll")]
        public static extern int verifyUserPw(int handle);
    }
}
