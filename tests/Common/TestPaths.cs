// Test helper: a fresh folder under the system temp folder for each test.
using System;
using System.IO;

namespace Tests
{
    static class TestPaths
    {
        public static string NewFolder(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "bkptests", name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
