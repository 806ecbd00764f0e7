// Stand-in for the WScript.Shell COM library (IWshRuntimeLibrary): CreateShortcut and an IWshShortcut whose Save writes a Windows shell link (.lnk) file.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string Description { get; set; }
        string TargetPath { get; set; }
        string IconLocation { get; set; }
        string FullName { get; }
        void Save();
    }

    public class WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    class WshShortcut : IWshShortcut
    {
        public string Description { get; set; }
        public string TargetPath { get; set; }
        public string IconLocation { get; set; }
        public string FullName { get; private set; }

        public WshShortcut(string pathLink)
        {
            FullName = pathLink;
        }

        /// <summary>
        /// Writes the link: header, LinkInfo with the local target path, then the description and
        /// icon location as Unicode string data (the shell link binary layout).
        /// </summary>
        public void Save()
        {
            const uint HasLinkInfo = 0x2, HasName = 0x4, HasIconLocation = 0x40, IsUnicode = 0x80;
            uint flags = IsUnicode | (string.IsNullOrEmpty(TargetPath) ? 0 : HasLinkInfo)
                | (string.IsNullOrEmpty(Description) ? 0 : HasName) | (string.IsNullOrEmpty(IconLocation) ? 0 : HasIconLocation);
            using (BinaryWriter w = new BinaryWriter(File.Create(FullName)))
            {
                w.Write(0x4C);
                w.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
                w.Write(flags);
                w.Write(!string.IsNullOrEmpty(TargetPath) && Directory.Exists(TargetPath) ? 0x10 : 0x80);
                w.Write(new byte[24]);          // creation, access and write times
                w.Write(0);                     // file size
                w.Write(0);                     // icon index
                w.Write(1);                     // show normal
                w.Write(new byte[12]);          // hot key and reserved
                if ((flags & HasLinkInfo) != 0)
                {
                    byte[] basePath = Encoding.Default.GetBytes(TargetPath + "\0");
                    const int headerSize = 0x1C, volumeIdSize = 0x11;
                    w.Write(headerSize + volumeIdSize + basePath.Length + 1);
                    w.Write(headerSize);
                    w.Write(1);                 // VolumeIDAndLocalBasePath
                    w.Write(headerSize);
                    w.Write(headerSize + volumeIdSize);
                    w.Write(0);
                    w.Write(headerSize + volumeIdSize + basePath.Length);
                    w.Write(volumeIdSize); w.Write(3); w.Write(0); w.Write(0x10); w.Write((byte)0);
                    w.Write(basePath);
                    w.Write((byte)0);           // empty common path suffix
                }
                foreach (string s in new string[] { (flags & HasName) != 0 ? Description : null, (flags & HasIconLocation) != 0 ? IconLocation : null })
                {
                    if (s == null) continue;
                    w.Write((ushort)s.Length);
                    w.Write(Encoding.Unicode.GetBytes(s));
                }
                w.Write(0);                     // terminal block
            }
        }
    }
}
