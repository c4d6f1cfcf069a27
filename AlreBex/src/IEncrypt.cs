/*
 * Contract for a protection check: start it, stop it, report its version.
 */
using System;

namespace AlreBex
{
    public interface IEncrypt
    {
        void Run();

        void Close();

        int Version();
    }
}
