// Stand-in for office365lib (cloud mailbox backup over EWS): mailboxes are folders of .eml files under the folder named by the
// O365MailboxRoot resource; a mailbox backup writes them into one .ofl file (name, length, data per message).
using System.Collections.Generic;
using System.IO;
using IDComponent.AppResource;

namespace BriveDorOffice365
{
    public static class Constants
    {
        public const string SELECTALLTRUE = "true";
        public const string ALLMAILBOXFILE = "AllMailboxes.txt";
        public static string office365AppID = "<SECURITY_KEY>";
        public static string office365ClientSecret = "<PASSWORD_KEY>";
    }
}

namespace office365lib
{

    public class office365bkp
    {
        static string Root
        {
            get { return ResourceDictionary.Resources.GetResource("O365MailboxRoot").Replace('\\', '/'); }
        }

        public List<string> ListMailboxSMTP(string adminUser, string user, string password, ref string status, string credentialPath)
        {
            List<string> boxes = new List<string>();
            if (Directory.Exists(Root))
                foreach (string dir in Directory.GetDirectories(Root))
                    boxes.Add(Path.GetFileName(dir));
            status = boxes.Count > 0 ? "success" : "no mailboxes";
            return boxes;
        }

        public bool DobackupEWS(string user, string password, string mailbox, string oflFile)
        {
            string box = Path.Combine(Root, mailbox);
            if (!Directory.Exists(box))
                return false;
            string path = oflFile.Replace('\\', '/');
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
                foreach (string mail in Directory.GetFiles(box, "*.eml"))
                {
                    byte[] data = File.ReadAllBytes(mail);
                    w.Write(Path.GetFileName(mail));
                    w.Write(data.Length);
                    w.Write(data);
                }
            return true;
        }
    }
}
