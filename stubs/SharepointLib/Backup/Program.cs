// Stand-in for the product's SharePoint backup exe: IDSharePointBackup.exe <set file> <location> backs up what the SharePoint
// screen saved in the set file (TempShBkupSet.ini) into <location>\IBIDSHAREPOINTBKSET: spbackup.ini ([Backup] Items=url#url)
// and one folder per site (its address without "http://", "/" as "_") holding the site's lists. Exit code 0 on success.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using SharepointLib;

namespace IDSharePointBackup
{
    /// <summary>
    /// Reads three sections of the set file through the Windows INI API into one map from site
    /// address to the lists to copy, where null means every list and a whole-site entry made
    /// earlier is not narrowed by named lists. It then copies each chosen list's files from the
    /// farm folders and writes all the map's addresses as the backup's item list.
    /// </summary>
    static class Program
    {
        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        static string Read(string file, string section, string key)
        {
            StringBuilder sb = new StringBuilder(8192);
            GetPrivateProfileString(section, key, "", sb, sb.Capacity, file);
            return sb.ToString();
        }

        static string[] Split(string value)
        {
            return value.Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
        }

        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: IDSharePointBackup.exe <set file> <location>");
                return 1;
            }
            try
            {
                string set = args[0], backup = Path.Combine(args[1].Replace('\\', '/'), "IBIDSHAREPOINTBKSET");
                Sharepoint farm = new Sharepoint();
                // Site address -> the lists to back up (null: all of them).
                Dictionary<string, List<string>> sites = new Dictionary<string, List<string>>();
                foreach (string app in Split(Read(set, "SPWebapplication", "Backup")))
                    foreach (SPNode appNode in farm.GetWebApplications().Where(n => n.Text == app))
                        foreach (SPNode web in farm.GetWebSites(appNode.Tag))
                        {
                            sites[web.Text] = null;
                            foreach (SPNode site in farm.GetSPSites(web.Tag))
                                sites[site.Text] = null;
                        }
                // Whole web sites are tree paths "application\http://web".
                foreach (string path in Split(Read(set, "SPSites", "Backup")))
                    sites[path.Substring(path.LastIndexOf('\\') + 1)] = null;
                // Per parent site: "<first child's tree path>#name#name..."; a name that is an address is a site collection.
                foreach (string parent in Split(Read(set, "SPFolder", "keys")))
                    foreach (string name in Split(Read(set, parent, "folders")).Skip(1))
                    {
                        if (name.StartsWith("http://"))
                            sites[name] = null;
                        else if (!sites.ContainsKey(parent) || sites[parent] != null)
                            (sites.ContainsKey(parent) ? sites[parent] : sites[parent] = new List<string>()).Add(name);
                    }
                Directory.CreateDirectory(backup);
                foreach (KeyValuePair<string, List<string>> site in sites)
                {
                    string folder = Path.Combine(backup, site.Key.Replace("http://", string.Empty).Replace('/', '_'));
                    foreach (SPNode list in farm.GetFolderList(site.Key).Where(l => site.Value == null || site.Value.Contains(l.Text)))
                    {
                        string source = (string)list.Tag;
                        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
                        {
                            string target = Path.Combine(folder, list.Text, file.Substring(source.Length).TrimStart('/'));
                            Directory.CreateDirectory(Path.GetDirectoryName(target));
                            File.Copy(file, target, true);
                        }
                    }
                    Directory.CreateDirectory(folder);
                    Console.WriteLine("backed up " + site.Key);
                }
                File.WriteAllText(Path.Combine(backup, "spbackup.ini"), "[Backup]\r\nItems=" + string.Join("#", sites.Keys) + "\r\n");
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
