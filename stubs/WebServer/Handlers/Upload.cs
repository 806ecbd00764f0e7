// Service (007) upload endpoints of the stand-in server: session logs (/logupload) and thumbnails (/thumbupload), each
// written as it arrives to <STUB_UPLOAD_DIR, else ./uploads>/<username>/<Backup|Restore|Thumbnails>/<file> (a thumbnail's file
// name keeps its folders).
using System;
using System.IO;
using System.Linq;

namespace WebServer
{
    public static class UploadHandlers
    {
        static string Save(Request r, string kind, byte[] content)
        {
            string user = r.Form["username"], file = r.Form["file"];
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(file) || content == null)
            {
                r.Status = 400;
                return "FAILURE: username, file and content are required";
            }
            string folder = Path.Combine(Environment.GetEnvironmentVariable("STUB_UPLOAD_DIR") ?? "uploads", Path.GetFileName(user), Path.GetFileName(kind));
            Directory.CreateDirectory(folder);
            // A thumbnail's name keeps its folders (pics/a.jpg_THTIN); nothing may climb out of the upload folder.
            string path = Path.Combine(folder, string.Join("/", file.Split('/', '\\').Where(p => p != "" && p != "." && p != "..")));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, content);
            return "SUCCESS";
        }

        /// <summary>One session log: username, appid, source, type (Backup or Restore), file and its text in content.</summary>
        [Endpoint("/logupload")]
        public static string LogUpload(Request r)
        {
            return Save(r, r.Form["type"] ?? "Backup", r.Form["content"] == null ? null : System.Text.Encoding.UTF8.GetBytes(r.Form["content"]));
        }

        /// <summary>One thumbnail: username, appid, source, file and the JPEG in base64 in content.</summary>
        [Endpoint("/thumbupload")]
        public static string ThumbUpload(Request r)
        {
            return Save(r, "Thumbnails", r.Form["content"] == null ? null : Convert.FromBase64String(r.Form["content"]));
        }
    }
}
