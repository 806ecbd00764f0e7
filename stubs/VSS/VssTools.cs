// Stand-in for diskshadow.exe and vssadmin.exe: one program that acts as the tool it is started as (by file name).
// Volumes are the drive folders of the Exchange host description (STUB_EXCHANGE_HOST, see stubs/PowerShell/ExchangeHost.cs);
// a shadow copy is a point-in-time copy of such a folder under Shadows/ beside the description, deleted at the end of a
// volatile context.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

static class VssTools
{
    static int Main(string[] args)
    {
        string tool = Path.GetFileNameWithoutExtension(Environment.GetCommandLineArgs()[0]).ToLowerInvariant();
        try
        {
            if (tool.EndsWith("vssadmin"))
                return VssAdmin(args);
            if (tool.EndsWith("diskshadow"))
                return new DiskShadow().Run(args);
            Console.Error.WriteLine("Start this program as diskshadow.exe or vssadmin.exe.");
        }
        catch (Exception ex)
        {
            Console.WriteLine("ERROR: " + ex.Message);
        }
        return 1;
    }

    internal static string HostFile { get { return Path.GetFullPath(Environment.GetEnvironmentVariable("STUB_EXCHANGE_HOST") ?? "ExchangeHost.ini"); } }

    /// <summary>One value of the host description (INI).</summary>
    internal static string Host(string section, string key)
    {
        string current = null;
        foreach (string raw in File.Exists(HostFile) ? File.ReadAllLines(HostFile) : new string[0])
        {
            string line = raw.Trim();
            if (line.StartsWith("[") && line.EndsWith("]"))
                current = line.Substring(1, line.Length - 2).Trim();
            else if (current != null && current.Equals(section, StringComparison.OrdinalIgnoreCase) && line.Contains("=")
                && line.Substring(0, line.IndexOf('=')).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                return line.Substring(line.IndexOf('=') + 1).Trim();
        }
        return "";
    }

    internal static IEnumerable<string> Writers()
    {
        return Host("Exchange", "Writers").Split(',').Select(s => s.Trim()).Where(s => s != "");
    }

    internal static string WriterId(string name)
    {
        using (MD5 md5 = MD5.Create())
            return "{" + new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name))).ToString() + "}";
    }

    /// <summary>"vssadmin list writers": each writer of the description, in vssadmin's layout (CRLF lines).</summary>
    static int VssAdmin(string[] args)
    {
        if (args.Length < 2 || args[0].ToLowerInvariant() != "list" || args[1].ToLowerInvariant() != "writers")
        {
            Console.Write("Error: Invalid command.\r\n");
            return 1;
        }
        var sb = new StringBuilder("vssadmin 1.1 - Volume Shadow Copy Service administrative command-line tool\r\n\r\n");
        foreach (string w in Writers())
            sb.Append("Writer name: '" + w + "'\r\n   Writer Id: " + WriterId(w) + "\r\n   Writer Instance Id: " + WriterId(w + " instance")
                + "\r\n   State: [1] Stable\r\n   Last error: No error\r\n\r\n");
        Console.Write(sb.ToString());
        return 0;
    }
}
