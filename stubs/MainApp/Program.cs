// Stand-in for the main backup program that the tray starts (GUI_EXE_NAME): it appends the arguments it was started
// with, one line per start, to MainAppStarts.txt beside it, and exits.
using System;
using System.IO;

namespace MainAppStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MainAppStarts.txt");
            File.AppendAllText(log, DateTime.Now.ToString("s") + "\t" + string.Join(" ", args) + Environment.NewLine);
            return 0;
        }
    }
}
