/*
 * Entry point that runs Startup.Run on a single-threaded apartment main thread.
 */
using System;

namespace CtiPhone
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Startup.Run();
        }
    }
}
