// Stand-in for System.Management.Automation.Runspaces: snap-in configuration, runspaces and pipelines. A pipeline runs
// commands or a script text of the form "Cmdlet -Switch | Where-Object { $_.Property -eq value } | ...".
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management.Automation.Runspaces
{
    /// <summary>One cmdlet: its input parameters and the objects it writes.</summary>
    public delegate IEnumerable<PSObject> CmdletBody(IDictionary<string, object> parameters);

    public partial class RunspaceConfiguration
    {
        /// <summary>The cmdlets each known snap-in brings, filled by the host files of this stand-in (Exchange, ...).</summary>
        static readonly Dictionary<string, Dictionary<string, CmdletBody>> snapIns = new Dictionary<string, Dictionary<string, CmdletBody>>(StringComparer.OrdinalIgnoreCase);
        internal readonly Dictionary<string, CmdletBody> Cmdlets = new Dictionary<string, CmdletBody>(StringComparer.OrdinalIgnoreCase);

        static RunspaceConfiguration() { ExchangeHost.Register(); }

        public static void RegisterSnapIn(string name, Dictionary<string, CmdletBody> cmdlets) { snapIns[name] = cmdlets; }

        public static RunspaceConfiguration Create() { return new RunspaceConfiguration(); }

        public void AddPSSnapIn(string name, out PSSnapInException warning)
        {
            warning = null;
            Dictionary<string, CmdletBody> cmdlets;
            if (!snapIns.TryGetValue(name, out cmdlets))
                throw new PSSnapInException("The Windows PowerShell snap-in '" + name + "' is not installed on this computer.");
            foreach (var c in cmdlets) Cmdlets[c.Key] = c.Value;
        }
    }

    public static partial class RunspaceFactory
    {
        public static Runspace CreateRunspace(RunspaceConfiguration config) { return new Runspace(config); }
    }

    public partial class Runspace
    {
        internal readonly RunspaceConfiguration Config;
        internal Runspace(RunspaceConfiguration config) { Config = config; }
        /// <summary>
        /// Opening does nothing here, and pipelines run on a runspace that was never opened, while
        /// PowerShell's Invoke throws for one.
        /// </summary>
        public void Open() { }
        public Pipeline CreatePipeline() { return new Pipeline(this, null); }
        public Pipeline CreatePipeline(string script) { return new Pipeline(this, script); }
    }

    public class Command
    {
        public Command(string command) { CommandText = command; Parameters = new CommandParameterCollection(); }
        public string CommandText { get; private set; }
        public CommandParameterCollection Parameters { get; private set; }
    }

    public class CommandParameterCollection : Dictionary<string, object>
    {
        public CommandParameterCollection() : base(StringComparer.OrdinalIgnoreCase) { }
        /// <summary>
        /// A repeated name replaces the earlier value here. PowerShell's collection keeps both
        /// entries.
        /// </summary>
        public new void Add(string name, object value) { this[name] = value; }
    }

    public class CommandCollection : List<Command> { }

    public class Pipeline
    {
        readonly Runspace runspace;
        readonly string script;
        internal Pipeline(Runspace runspace, string script) { this.runspace = runspace; this.script = script; Commands = new CommandCollection(); }
        public CommandCollection Commands { get; private set; }

        public Collection<PSObject> Invoke()
        {
            IEnumerable<PSObject> output = null;
            // Each command runs on its own and only the last one's output is kept. PowerShell
            // pipes each command's output into the next.
            foreach (Command c in Commands)
                output = Run(c.CommandText, c.Parameters);
            if (script != null)
                foreach (string stage in script.Split('|'))
                    output = output == null ? RunText(stage) : Filter(output, stage);
            return new Collection<PSObject>((output ?? Enumerable.Empty<PSObject>()).ToList());
        }

        IEnumerable<PSObject> Run(string name, IDictionary<string, object> parameters)
        {
            CmdletBody body;
            if (!runspace.Config.Cmdlets.TryGetValue(name, out body))
                throw new CommandNotFoundException("The term '" + name + "' is not recognized as the name of a cmdlet.");
            return body(parameters);
        }

        /// <summary>"Cmdlet -Switch -Name value" (values without spaces or in quotes).</summary>
        IEnumerable<PSObject> RunText(string stage)
        {
            var words = Regex.Matches(stage.Trim(), "\"[^\"]*\"|'[^']*'|\\S+").Cast<Match>().Select(m => m.Value.Trim('"', '\'')).ToList();
            var parameters = new CommandParameterCollection();
            for (int i = 1; i < words.Count; i++)
            {
                // Words without a leading dash are dropped here rather than bound as positional
                // parameters.
                if (!words[i].StartsWith("-")) continue;
                bool hasValue = i + 1 < words.Count && !words[i + 1].StartsWith("-");
                parameters.Add(words[i].Substring(1), hasValue ? (object)words[++i] : true);
            }
            return Run(words[0], parameters);
        }

        /// <summary>"Where-Object { $_.Property -eq|-ne value }"; an unset variable is $null.</summary>
        static IEnumerable<PSObject> Filter(IEnumerable<PSObject> input, string stage)
        {
            Match m = Regex.Match(stage, @"^\s*where-object\s*\{\s*\$_\.(\w+)\s+-(eq|ne)\s+(.+?)\s*\}\s*$", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new RuntimeException("Unsupported pipeline stage: " + stage.Trim());
            string value = m.Groups[3].Value.Trim();
            bool equal = m.Groups[2].Value.ToLowerInvariant() == "eq";
            string wanted = value.Equals("$true", StringComparison.OrdinalIgnoreCase) ? "True"
                : value.Equals("$false", StringComparison.OrdinalIgnoreCase) ? "False"
                : value.StartsWith("$") ? null : value.Trim('"', '\'');
            return input.Where(o =>
            {
                PSPropertyInfo p = o.Properties[m.Groups[1].Value];
                // An empty string counts as null here, so -eq $null matches it, unlike in
                // PowerShell.
                string actual = p == null || p.Value == null || p.Value.ToString() == "" ? null : p.Value.ToString();
                return string.Equals(actual, wanted, StringComparison.OrdinalIgnoreCase) == equal;
            }).ToList();
        }
    }
}
