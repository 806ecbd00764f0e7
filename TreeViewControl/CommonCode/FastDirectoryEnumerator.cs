// Lists the entries (folders and files) of one folder over System.IO, for the folder tree model.
using System;
using System.Collections.Generic;
using System.IO;

namespace BriveDor.IBwin.CommonCode
{
    public class FileData
    {
        public FileData(FileSystemInfo info)
        {
            Name = info.Name;
            Path = info.FullName;
            Attributes = info.Attributes;
        }

        public string Name { get; private set; }

        public string Path { get; private set; }

        public FileAttributes Attributes { get; private set; }
    }

    public static class FastDirectoryEnumerator
    {
        /// <summary>
        /// Every entry directly inside the folder; a folder that cannot be read gives no entries.
        /// </summary>
        public static IEnumerable<FileData> EnumerateFiles(string path)
        {
            FileSystemInfo[] infos;
            try
            {
                infos = new DirectoryInfo(path).GetFileSystemInfos();
            }
            catch (Exception)
            {
                infos = new FileSystemInfo[0];
            }
            foreach (FileSystemInfo info in infos)
            {
                yield return new FileData(info);
            }
        }
    }
}
