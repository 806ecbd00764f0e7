// Stand-in for System.Management.Automation: PSObject, its properties, PowerShell and the snap-in exception.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Automation.Runspaces;

namespace System.Management.Automation
{
    public class PSObject
    {
        /// <summary>
        /// Properties starts empty here, unlike PowerShell, where wrapping an object also exposes
        /// that object's public properties through Properties.
        /// </summary>
        public PSObject(object baseObject) { BaseObject = baseObject; Properties = new PSMemberInfoCollection<PSPropertyInfo>(); }
        public object BaseObject { get; private set; }
        public PSMemberInfoCollection<PSPropertyInfo> Properties { get; private set; }
        public override string ToString() { return BaseObject == null ? "" : BaseObject.ToString(); }
    }

    public class PSPropertyInfo
    {
        public PSPropertyInfo(string name, object value) { Name = name; Value = value; }
        public string Name { get; private set; }
        public object Value { get; set; }
    }

    /// <summary>Properties by name, matched without case as PowerShell does; a missing name gives null.</summary>
    public class PSMemberInfoCollection<T> : IEnumerable<T> where T : PSPropertyInfo
    {
        readonly List<T> items = new List<T>();
        public T this[string name] { get { return items.Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)); } }
        public void Add(T item) { items.Add(item); }
        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
        Collections.IEnumerator Collections.IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    public class PSSnapInException : Exception
    {
        public PSSnapInException(string message) : base(message) { }
    }

    public class CommandNotFoundException : Exception
    {
        public CommandNotFoundException(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message) { }
    }

    /// <summary>A pipeline over a runspace with no snap-ins, as PowerShell.Create() gives.</summary>
    public sealed partial class PowerShell : IDisposable
    {
        readonly Pipeline pipeline = RunspaceFactory.CreateRunspace(RunspaceConfiguration.Create()).CreatePipeline();
        public static PowerShell Create() { return new PowerShell(); }
        public PowerShell AddCommand(string cmdlet) { pipeline.Commands.Add(new Command(cmdlet)); return this; }
        public Collection<PSObject> Invoke() { return pipeline.Invoke(); }
        /// <summary>
        /// Dispose does nothing in this stub; in PowerShell it releases the runspace the instance
        /// created.
        /// </summary>
        public void Dispose() { }
    }
}
