// Shared state and helpers of remote management: API switches, the lock-bit map of the console's lock string, JSON forms.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RemoteManagement.RemoteManageUtil
{
    public static class RemoteUtil
    {
        /// <summary>Old console API (paths of WebManageConstants.ConvertToOldAPI).</summary>
        public static bool RunOldAPI = false;
        /// <summary>https to the notify server instead of http.</summary>
        public static bool UseHttps = false;
        /// <summary>Set when propagated data was applied to a profile.</summary>
        public static bool IsDataPropagated = false;

        /// <summary>
        /// Position in the lock string (the user's adminall file, one '0'/'1' a bit) of each lockable console key:
        /// settings keys, schedule keys with "d" (default set) or "l" (local set) before them, and the two set names.
        /// </summary>
        public static readonly Dictionary<string, int> LockBitInfo = BuildLockBits(
            new[] { "chk_cdp", "cmb_cdp" }, new[] { "chk_7dayalert", "cmb_7dayalert" }, new[] { "chk_pwroff" }, new[] { "chk_wake" },
            new[] { "chk_asksave" }, new[] { "chk_blockprf" }, new[] { "chk_update" }, new[] { "Default BackupSet" }, new[] { "LocalBackupSet" },
            new[] { "dfreq", "dnxttrftime" }, new[] { "dcutoff" }, new[] { "demail", "dmailnoti" },
            new[] { "lfreq", "lnxttrftime" }, new[] { "lcutoff" }, new[] { "lemail", "lmailnoti" },
            new[] { "ddesknoti", "ldesknoti" }, new[] { "dmisssch", "lmisssch" },
            new[] { "chk_autopause", "slide_pcuse", "slide_pcnotuse" }, new[] { "slide_throttle" }, new[] { "lst_exclude", "lst_partexclude" },
            new[] { "txt_mpc" }, new[] { "fail_val", "notify_missing", "missing_val", "ignore_accesserr" },
            new[] { "chk_multiupld", "check_opnbkp", "chk_cdpDelay", "cmb_cdpDelay", "chk_optcpu", "slide_cputhrottle", "chk_noti", "retain_val", "verify_bkset" });

        private static Dictionary<string, int> BuildLockBits(params string[][] bits)
        {
            Dictionary<string, int> map = new Dictionary<string, int>();
            for (int i = 0; i < bits.Length; i++)
            {
                foreach (string key in bits[i])
                {
                    map.Add(key, i);
                }
            }
            return map;
        }

        /// <summary>The lock string, padded with '0' so that the bit of key can be read.</summary>
        public static string CheckLockBitIndex(string lockString, string key)
        {
            lockString = lockString ?? string.Empty;
            int index;
            if (LockBitInfo.TryGetValue(key, out index) && lockString.Length <= index)
            {
                lockString = lockString.PadRight(index + 1, '0');
            }
            return lockString;
        }

        /// <summary>
        /// The properties of a JSON object (a JObject, the first object of a JArray, or JSON text) as strings;
        /// objects and arrays as compact JSON text. Null when content holds no object.
        /// </summary>
        public static Dictionary<string, string> ConvertFromJObject(object content)
        {
            JObject obj = ToJObject(content);
            if (obj == null)
            {
                return null;
            }
            return obj.Properties().ToDictionary(p => p.Name, p => TokenText(p.Value, false));
        }

        public static Dictionary<string, string> ConvertFromJson(string json)
        {
            return ConvertFromJObject(json);
        }

        /// <summary>As ConvertFromJObject, with list values (exclude lists) joined one item a line.</summary>
        public static Dictionary<string, string> ConvertSettingsDataFromJson(object content)
        {
            JObject obj = ToJObject(content);
            if (obj == null)
            {
                return null;
            }
            return obj.Properties().ToDictionary(p => p.Name, p => TokenText(p.Value, true));
        }

        /// <summary>Backup sets as the console stores them: [{"bkpsetname": name, "bkpcontent": content}, ...].</summary>
        public static object GetBackupsetJsonFormat(Dictionary<string, string> backupsets)
        {
            JArray sets = new JArray();
            foreach (KeyValuePair<string, string> set in backupsets)
            {
                sets.Add(new JObject { { "bkpsetname", set.Key }, { "bkpcontent", set.Value ?? string.Empty } });
            }
            return sets;
        }

        private static JObject ToJObject(object content)
        {
            JToken token = content as JToken;
            if (token == null && content is string && !string.IsNullOrEmpty((string)content))
            {
                token = JToken.Parse((string)content);
            }
            if (token is JArray)
            {
                token = ((JArray)token).FirstOrDefault();
            }
            return token as JObject;
        }

        private static string TokenText(JToken value, bool joinLists)
        {
            if (value == null || value.Type == JTokenType.Null)
            {
                return null;
            }
            if (joinLists && value is JArray)
            {
                return string.Join(Environment.NewLine, value.Select(v => TokenText(v, false)));
            }
            return value is JValue ? Convert.ToString(((JValue)value).Value, System.Globalization.CultureInfo.InvariantCulture) : value.ToString(Formatting.None);
        }
    }
}
