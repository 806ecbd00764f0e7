// Stand-in for the System.Management (WMI) types the Hyper-V library uses: scopes, WQL searchers, objects, their properties,
// relations and methods. Objects come from the Hyper-V host stand-in (Provider.cs); Mono's own System.Management has no WMI.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ConnectionOptions { }

    public class InvokeMethodOptions { }

    public enum TextFormat { Mof = 0, CimDtd20 = 1, WmiDtd20 = 2 }

    public class ManagementScope
    {
        public ManagementScope(string path) : this(path, null) { }
        public ManagementScope(string path, ConnectionOptions options) { Path = new ManagementPath(path); }
        public ManagementPath Path { get; private set; }
        public bool IsConnected { get; private set; }
        /// <summary>
        /// Only sets the flag. The path and options are ignored, unlike System.Management, which
        /// connects to the WMI namespace here.
        /// </summary>
        public void Connect() { IsConnected = true; }
    }

    public class ManagementPath
    {
        public ManagementPath(string path) { Path = path ?? ""; }
        public string Path { get; private set; }
        public string ClassName
        {
            get { Match m = Regex.Match(Path, @"(?:^|:)(\w+)(?:\.|$)"); return m.Success ? m.Groups[1].Value : ""; }
        }
        public override string ToString() { return Path; }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string query) { QueryString = query; }
        public string QueryString { get; private set; }
    }

    public class PropertyData
    {
        internal PropertyData(string name, object value) { Name = name; Value = value; }
        public string Name { get; private set; }
        public object Value { get; set; }
    }

    public class PropertyDataCollection : IEnumerable
    {
        internal readonly List<PropertyData> Items = new List<PropertyData>();
        public int Count { get { return Items.Count; } }
        public PropertyData this[string name]
        {
            get
            {
                PropertyData p = Items.FirstOrDefault(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));
                if (p == null)
                    throw new ManagementException("Not found");
                return p;
            }
        }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message) { }
    }

    /// <summary>A WMI object: its class, properties (settable, including method parameter objects) and system properties.</summary>
    public class ManagementBaseObject : IDisposable
    {
        internal ManagementBaseObject(string className)
        {
            Properties = new PropertyDataCollection();
            SystemProperties = new PropertyDataCollection();
            SystemProperties.Items.Add(new PropertyData("__CLASS", className));
        }

        public PropertyDataCollection Properties { get; private set; }
        public PropertyDataCollection SystemProperties { get; private set; }
        public string ClassName { get { return (string)SystemProperties["__CLASS"].Value; } }

        public object this[string name]
        {
            get
            {
                PropertyData p = SystemProperties.Items.Concat(Properties.Items).FirstOrDefault(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));
                if (p == null)
                    throw new ManagementException("Not found");
                return p.Value;
            }
            set
            {
                // A name the object lacks is added as a new property in this stub, whereas
                // System.Management throws a ManagementException for a property its class does not
                // define.
                PropertyData p = Properties.Items.FirstOrDefault(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));
                if (p == null)
                    Properties.Items.Add(new PropertyData(name, value));
                else
                    p.Value = value;
            }
        }

        public object GetPropertyValue(string name) { return this[name]; }

        /// <summary>The object as an embedded-instance text, as WMI methods take setting data.</summary>
        public string GetText(TextFormat format)
        {
            // The format is ignored, so every format gives this short INSTANCE markup, whereas
            // System.Management returns MOF text for TextFormat.Mof.
            return "<INSTANCE CLASSNAME=\"" + ClassName + "\">" + string.Concat(Properties.Items.Select(p =>
                "<PROPERTY NAME=\"" + p.Name + "\"><VALUE>" + Security.SecurityElement.Escape(Convert.ToString(p.Value)) + "</VALUE></PROPERTY>")) + "</INSTANCE>";
        }

        public void Dispose() { }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal string Key;

        internal ManagementObject(string className, string keyName, string key) : base(className)
        {
            Key = key;
            Path = new ManagementPath(Provider.Namespace + ":" + className + "." + keyName + "=\"" + key + "\"");
        }

        /// <summary>Binds to the object at a WMI path (as a method's REF output gives it).</summary>
        public ManagementObject(string path) : base(new ManagementPath(path).ClassName)
        {
            // Binds at once and throws when nothing is at the path, while System.Management binds
            // lazily and reports a missing object on first use.
            ManagementObject found = Provider.Resolve(path);
            if (found == null)
                throw new ManagementException("Not found");
            Key = found.Key;
            Path = found.Path;
            Properties.Items.AddRange(found.Properties.Items);
        }

        public ManagementPath Path { get; private set; }

        /// <summary>Reads the object's properties again.</summary>
        public void Get()
        {
            ManagementObject now = Provider.Resolve(Path.Path);
            // A path that no longer resolves keeps the old properties without error here;
            // System.Management's Get throws a ManagementException.
            if (now != null)
            {
                Properties.Items.Clear();
                Properties.Items.AddRange(now.Properties.Items);
            }
        }

        public ManagementObjectCollection GetRelated(string relatedClass)
        {
            return new ManagementObjectCollection(Provider.Related(this, relatedClass, null));
        }

        public ManagementObjectCollection GetRelated(string relatedClass, string relationshipClass, string relationshipQualifier, string relatedQualifier,
            string relatedRole, string thisRole, bool classDefinitionsOnly, EnumerationOptions options)
        {
            return new ManagementObjectCollection(Provider.Related(this, relatedClass, relationshipClass));
        }

        public ManagementObjectCollection GetRelationships(string relationshipClass)
        {
            return new ManagementObjectCollection(Provider.Relationships(this, relationshipClass));
        }

        /// <summary>
        /// Gives an empty parameter object for any name, unlike System.Management, which returns
        /// the method's declared in-parameters.
        /// </summary>
        public ManagementBaseObject GetMethodParameters(string methodName) { return new ManagementBaseObject("__PARAMETERS"); }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            return Provider.Invoke(this, methodName, inParameters ?? GetMethodParameters(methodName));
        }

        public ManagementPath Put() { Provider.Put(this); return Path; }
    }

    public class EnumerationOptions { }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        readonly List<ManagementObject> items;
        internal ManagementObjectCollection(IEnumerable<ManagementObject> items) { this.items = items.ToList(); }
        public int Count { get { return items.Count; } }
        public ManagementObjectEnumerator GetEnumerator() { return new ManagementObjectEnumerator(items); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public void Dispose() { }

        public class ManagementObjectEnumerator : IEnumerator
        {
            readonly List<ManagementObject> items;
            int index = -1;
            internal ManagementObjectEnumerator(List<ManagementObject> items) { this.items = items; }
            public ManagementBaseObject Current { get { return items[index]; } }
            object IEnumerator.Current { get { return Current; } }
            public bool MoveNext() { return ++index < items.Count; }
            public void Reset() { index = -1; }
        }
    }

    /// <summary>WQL: "SELECT * FROM class [WHERE p = 'v' [AND|OR p = 'v' ...]]" and "ASSOCIATORS OF {path} WHERE AssocClass = class".</summary>
    public class ManagementObjectSearcher : IDisposable
    {
        readonly string query;
        public ManagementObjectSearcher(string scope, string query) { this.query = query; }
        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query) { this.query = query.QueryString; }

        public ManagementObjectCollection Get()
        {
            Match assoc = Regex.Match(query, @"^\s*ASSOCIATORS\s+OF\s+\{(.*)\}\s+WHERE\s+AssocClass\s*=\s*(\w+)", RegexOptions.IgnoreCase);
            if (assoc.Success)
            {
                ManagementObject source = Provider.Resolve(assoc.Groups[1].Value);
                return new ManagementObjectCollection(source == null ? new ManagementObject[0] : Provider.Related(source, null, assoc.Groups[2].Value));
            }
            Match select = Regex.Match(query, @"^\s*SELECT\s+\*\s+FROM\s+(\w+)(?:\s+WHERE\s+(.*))?$", RegexOptions.IgnoreCase);
            if (!select.Success)
                throw new ManagementException("Invalid query");
            IEnumerable<ManagementObject> result = Provider.Instances(select.Groups[1].Value);
            string where = select.Groups[2].Value.Trim();
            if (where != "")
            {
                // Any OR joins every test by OR, so mixed AND/OR does not follow WQL, where AND
                // binds before OR.
                bool any = Regex.IsMatch(where, @"\s+OR\s+", RegexOptions.IgnoreCase);
                var tests = Regex.Split(where, @"\s+(?:AND|OR)\s+", RegexOptions.IgnoreCase)
                    .Select(t => Regex.Match(t, @"^\s*(\w+)\s*=\s*['""](.*)['""]\s*$")).ToList();
                Func<ManagementObject, Match, bool> test = (o, t) =>
                {
                    try { return string.Equals(Convert.ToString(o[t.Groups[1].Value]), t.Groups[2].Value, StringComparison.OrdinalIgnoreCase); }
                    catch (ManagementException) { return false; }
                };
                result = result.Where(o => any ? tests.Any(t => test(o, t)) : tests.All(t => test(o, t)));
            }
            return new ManagementObjectCollection(result);
        }

        public void Dispose() { }
    }
}
