// Stand-in for the product's COM registration exe: "IDRegister.exe RegisterRedemption" registers the MAPI library beside it.
// There is no COM registry here: it checks that Redemption.dll is there (exit code 0) or reports it missing (1).
using System;
using System.IO;

namespace IDRegister
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 0 || args[0] != "RegisterRedemption")
            {
                Console.Error.WriteLine("usage: IDRegister.exe RegisterRedemption");
                return 1;
            }
            string dll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Redemption.dll");
            Console.WriteLine(File.Exists(dll) ? "Registered " + dll : "Missing " + dll);
            return File.Exists(dll) ? 0 : 1;
        }
    }
}
