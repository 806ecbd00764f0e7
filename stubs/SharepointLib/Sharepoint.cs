// Stand-in for SharepointLib (the product's SharePoint wrapper) and the farm: a folder (STUB_SHAREPOINT_FARM, else SharePointFarm in
// the working folder) whose folders are web applications, their folders web sites (http://name), sites\<name> the site
// collections and lists\<name> the lists; a backup folder holds spbackup.ini ([Backup] Items=url#url) and one folder per item.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SharepointLib
{
    public enum SPNodeType { SPWebApp, SPWeb, SPSite, SPXML }

    /// <summary>A tree node: Tag is the folder that holds it.</summary>
    public class SPNode
    {
        public string Text { get; set; }
        public int ImageIndex { get; set; }
        public bool HasChildren { get; set; }
        public bool IsExpanded { get; set; }
        public object Tag { get; set; }
        public SPNodeType Type { get; set; }
    }

    public class Sharepoint
    {
        static string Farm
        {
            get { return Path.GetFullPath(Environment.GetEnvironmentVariable("STUB_SHAREPOINT_FARM") ?? "SharePointFarm"); }
        }

        static string Fs(string path)
        {
            return (path ?? string.Empty).Replace('\\', '/');
        }

        static List<SPNode> Nodes(string folder, SPNodeType type, Func<string, string> text)
        {
            if (!Directory.Exists(folder))
                return new List<SPNode>();
            return Directory.GetDirectories(folder).OrderBy(d => d).Select(d => new SPNode
            {
                Text = text(Path.GetFileName(d)),
                Tag = d,
                Type = type,
                ImageIndex = (int)type,
                HasChildren = Directory.GetDirectories(d).Length > 0
            }).ToList();
        }

        /// <summary>The installed version (14 for 2010, from farm.ini's first line "Version=14"); false when no farm is installed.</summary>
        public static bool GetSharePointVersion(ref int version)
        {
            string ini = Path.Combine(Farm, "farm.ini");
            if (!File.Exists(ini))
                return false;
            string line = File.ReadAllLines(ini).FirstOrDefault(l => l.StartsWith("Version=")) ?? "Version=0";
            return int.TryParse(line.Substring(8), out version) && version > 0;
        }

        public List<SPNode> GetWebApplications()
        {
            return Nodes(Farm, SPNodeType.SPWebApp, n => n);
        }

        public List<SPNode> GetWebSites(object tag)
        {
            return Nodes(Fs(tag as string), SPNodeType.SPWeb, n => "http://" + n).Where(n => n.Text != "http://sites" && n.Text != "http://lists").ToList();
        }

        public List<SPNode> GetSPSites(object tag)
        {
            string web = Fs(tag as string);
            return Nodes(Path.Combine(web, "sites"), SPNodeType.SPSite, n => "http://" + Path.GetFileName(web) + "/sites/" + n);
        }

        /// <summary>The folder of a site's address: http://web or http://web/sites/name.</summary>
        static string SiteFolder(string url)
        {
            string rel = url.Replace("http://", string.Empty).Trim('/');
            foreach (string app in Directory.Exists(Farm) ? Directory.GetDirectories(Farm) : new string[0])
                if (Directory.Exists(Path.Combine(app, rel)))
                    return Path.Combine(app, rel);
            return null;
        }

        public List<SPNode> GetFolderList(string url)
        {
            string site = SiteFolder(url);
            List<SPNode> lists = site == null ? new List<SPNode>() : Nodes(Path.Combine(site, "lists"), SPNodeType.SPSite, n => n);
            lists.ForEach(n => n.HasChildren = false);
            return lists;
        }

        /// <summary>The items of a backup folder (spbackup.ini), one node per backed-up site.</summary>
        public List<SPNode> ParseBackupData(string iniPath)
        {
            List<SPNode> nodes = new List<SPNode>();
            string ini = Fs(iniPath);
            if (!File.Exists(ini))
                return nodes;
            string items = File.ReadAllLines(ini).FirstOrDefault(l => l.StartsWith("Items=")) ?? "Items=";
            foreach (string url in items.Substring(6).Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string folder = Path.Combine(Path.GetDirectoryName(ini), url.Replace("http://", string.Empty).Replace('/', '_'));
                nodes.Add(new SPNode { Text = url, Tag = folder, Type = SPNodeType.SPWeb, HasChildren = Directory.Exists(folder) && Directory.GetDirectories(folder).Length > 0 });
            }
            return nodes;
        }

        /// <summary>The content of a backed-up item below relativeUrl.</summary>
        public List<SPNode> GetNodeData(SPNode node, string relativeUrl, string backupFolder)
        {
            return Nodes(Fs(node.Tag as string), SPNodeType.SPXML, n => n);
        }

        /// <summary>Copies the backed-up item (a site, or one of its folders: xmlPath) into the destination site; log IBCOMMON\IBShareptrestore.txt.</summary>
        public void RestoreSPData(string backupFolder, string destination, string sourceParent, SPNode source, string xmlPath)
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IBCOMMON", "IBShareptrestore.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(log));
            string dest = SiteFolder(destination);
            string src = Fs(source.Tag as string);
            if (dest == null || !Directory.Exists(src))
            {
                File.AppendAllText(log, DateTime.Now + " Restore of " + source.Text + " to " + destination + " failed: site not found\r\n");
                return;
            }
            // A backed-up site holds one folder per list; a list (SPXML) is restored into the list of its name.
            dest = source.Type == SPNodeType.SPXML ? Path.Combine(dest, "lists", source.Text) : Path.Combine(dest, "lists");
            foreach (string f in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(dest, f.Substring(src.Length).TrimStart('/'));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(f, target, true);
            }
            File.AppendAllText(log, DateTime.Now + " Restored " + source.Text + " to " + destination + "\r\n");
        }
    }
}
