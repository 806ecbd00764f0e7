// The data records passed between the channels and the service: console data, console requests, uploads and their parts.
using System.Collections.Generic;

namespace RemoteManagement.RemoteManageUtil
{
    /// <summary>Data the console wrote: text in Data (legacy channel) or JSON in content (websocket channel).</summary>
    public class WebManageDataDetails
    {
        public string Username { get; set; }
        public string ProfileName { get; set; }
        public ChannelType DataType { get; set; }
        public string Data { get; set; }
        public object content { get; set; }
        public bool IsPropData { get; set; }
        public bool IsAdoptionData { get; set; }
    }

    /// <summary>A console request waiting for an answer: text in request, JSON in JObjectContent.</summary>
    public class WebsockRequest
    {
        public string username { get; set; }
        public string profilename { get; set; }
        public ChannelType channeltype { get; set; }
        public string request { get; set; }
        public object JObjectContent { get; set; }
    }

    /// <summary>
    /// One upload to the console: datatosend goes to the browsers now (JObjectContent on websocket channels),
    /// datatowrite is kept in the console's storage for the machine.
    /// </summary>
    public class SendDataDetails
    {
        public string profilename { get; set; }
        public string username { get; set; }
        public ChannelType channeltype { get; set; }
        public string datatosend { get; set; }
        public object datatowrite { get; set; }
        public object JObjectContent { get; set; }
        public bool isProgress { get; set; }
    }

    /// <summary>One channel's part of a storage update: its content, or the contents of several backup sets by name.</summary>
    public class ServerWriteResponse
    {
        public Dictionary<string, string> BackupsetDetails { get; set; }
        public object content { get; set; }
    }

    /// <summary>A backup-set path with its size and file count; chk "0" marks a propagated path to remove.</summary>
    public class BackupsetStats
    {
        public string path { get; set; }
        public string size { get; set; }
        public string count { get; set; }
        public string chk { get; set; }
    }

    /// <summary>A node of the console's folder browser.</summary>
    public class TreeViewStructure
    {
        public bool children { get; set; }
        public string path { get; set; }
        public string parent { get; set; }
        public string type { get; set; }
    }

    public class TreeViewStructureForSpecialFolders : TreeViewStructure
    {
        public string displayname { get; set; }
        public bool isDefault { get; set; }
    }
}
