/*
 * Extension helpers that check whether a requested log path resolves inside an expected folder;
 * WithEnding and Right supply the trailing separator.
 */
using System;
using System.IO;

namespace BrimeRel.RemoteManage
{
    public static class StringExtensions
    {
        /// <summary>
        /// Both paths get backslashes and a trailing separator before GetFullPath resolves ..
        /// segments, so a\Session2\ does not match base a\Session\. The prefix compare ignores
        /// case, and any exception gives false.
        /// </summary>
        public static bool IsSubPathOf(this string path, string baseDirPath)
        {
            try
            {
                string normalizedPath = Path.GetFullPath(path.Replace('/', '\\')
                    .WithEnding("\\"));

                string normalizedBaseDirPath = Path.GetFullPath(baseDirPath.Replace('/', '\\')
                    .WithEnding("\\"));

                return normalizedPath.StartsWith(normalizedBaseDirPath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            { 
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("Exception in IsSubPathOf");
                return false;
            }
        }

        /// <summary>
        /// Appends the shortest tail of ending that makes str end with it: abc with \ gives abc\,
        /// abc\ stays unchanged, and null gives ending.
        /// </summary>
        public static string WithEnding(this string str, string ending)
        {

            if (str == null)
            {
                return ending;
            }

            string result = str;

            for (int i = 0; i <= ending.Length; i++)
            {
                string tmp = result + Right(ending, i);
                if (tmp.EndsWith(ending))
                {
                    return tmp;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the last length characters, or the whole string when length is not smaller than
        /// its length, and empty on an exception.
        /// </summary>
        public static string Right(this string value, int length)
        {
            try
            {
                if (value == null || length < 0)
                    RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("Length is less than zero");

                return (length < value.Length) ? value.Substring(value.Length - length) : value;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
