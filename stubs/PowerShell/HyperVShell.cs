// Stand-in for the PowerShell hosting members the Hyper-V library calls: parameters, scripts, asynchronous invocation with
// output and error streams, RunspaceInvoke, and a runspace that has the Hyper-V module's cmdlets (HyperVCmdlets.cs).
// A script is "[param($a, ...)] statement; ..." where a statement is "[$var =] stage | stage ..." and a stage is a cmdlet with
// -Name value / positional (-Path) arguments, "Where-Object { $_.Property -eq|-ne value }" or, first, "$var.Property[0].Property".
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Management.Automation.Runspaces;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace System.Management.Automation
{
    public class PSDataCollection<T> : IEnumerable<T>
    {
        readonly List<T> items = new List<T>();
        public int Count { get { lock (items) return items.Count; } }
        public T this[int index] { get { lock (items) return items[index]; } }
        public void Add(T item) { lock (items) items.Add(item); }
        public void Clear() { lock (items) items.Clear(); }
        public IEnumerator<T> GetEnumerator() { lock (items) return items.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public enum ErrorCategory { NotSpecified = 0, InvalidOperation = 19 }

    public class ErrorRecord
    {
        /// <summary>
        /// Only the exception is kept. The real ErrorRecord also stores the error id, category and
        /// target object, which this stub drops.
        /// </summary>
        public ErrorRecord(Exception exception, string errorId, ErrorCategory errorCategory, object targetObject) { Exception = exception; }
        public Exception Exception { get; private set; }
        public override string ToString() { return Exception.Message; }
    }

    public class WarningRecord
    {
        public WarningRecord(string message) { Message = message; }
        public string Message { get; private set; }
        public override string ToString() { return Message; }
    }

    public class PSDataStreams
    {
        public PSDataStreams() { Error = new PSDataCollection<ErrorRecord>(); Warning = new PSDataCollection<WarningRecord>(); }
        public PSDataCollection<ErrorRecord> Error { get; private set; }
        public PSDataCollection<WarningRecord> Warning { get; private set; }
    }

    public sealed partial class PowerShell
    {
        string script;
        readonly List<KeyValuePair<string, object>> scriptParameters = new List<KeyValuePair<string, object>>();
        readonly PSDataStreams streams = new PSDataStreams();

        public Runspace Runspace { get; set; }
        public PSDataStreams Streams { get { return streams; } }

        /// <summary>
        /// A second call replaces the earlier script here, while PowerShell adds each script as a
        /// further command.
        /// </summary>
        public PowerShell AddScript(string text) { script = text; return this; }

        public PowerShell AddParameter(string name) { return AddParameter(name, true); }

        public PowerShell AddParameter(string name, object value)
        {
            if (script != null)
                scriptParameters.Add(new KeyValuePair<string, object>(name, value));
            else
                pipeline.Commands[pipeline.Commands.Count - 1].Parameters.Add(name, value);
            return this;
        }

        /// <summary>Runs the commands or the script on a worker; what fails ends up in Streams.Error.</summary>
        public IAsyncResult BeginInvoke<TInput, TOutput>(PSDataCollection<TInput> input, PSDataCollection<TOutput> output)
        {
            RunspaceConfiguration config = Runspace != null ? Runspace.Config : RunspaceConfiguration.Create();
            return Task.Run(() =>
            {
                try
                {
                    // The input collection is ignored here, whereas PowerShell feeds it to the
                    // first command.
                    foreach (PSObject o in script != null ? HyperVScript.Run(config, script, scriptParameters) : pipeline.Invoke())
                        output.Add((TOutput)(object)o);
                }
                catch (Exception ex)
                {
                    // Every failure is only recorded in Streams.Error here, so a failed run never
                    // makes EndInvoke throw. In PowerShell a terminating error makes EndInvoke
                    // throw.
                    streams.Error.Add(new ErrorRecord(ex, ex.GetType().Name, ErrorCategory.NotSpecified, null));
                }
            });
        }

        /// <summary>Waits for BeginInvoke; with a caller's output buffer the result is null, as in PowerShell.</summary>
        public PSDataCollection<PSObject> EndInvoke(IAsyncResult asyncResult) { ((Task)asyncResult).Wait(); return null; }
    }
}

namespace System.Management.Automation.Runspaces
{
    public partial class Runspace : IDisposable
    {
        /// <summary>
        /// Does nothing here. PowerShell's Dispose closes the runspace.
        /// </summary>
        public void Dispose() { }
    }

    public static partial class RunspaceFactory
    {
        public static Runspace CreateRunspace() { return CreateRunspace(RunspaceConfiguration.Create()); }
    }

    /// <summary>Every runspace has the Hyper-V module, as PowerShell loads it on first use.</summary>
    public partial class RunspaceConfiguration
    {
        public RunspaceConfiguration()
        {
            foreach (var c in HyperVCmdlets.All())
                Cmdlets[c.Key] = c.Value;
        }
    }

    public class RunspaceInvoke
    {
        readonly Runspace runspace;
        public RunspaceInvoke(Runspace runspace) { this.runspace = runspace; }
        public Collection<PSObject> Invoke(string script) { return HyperVScript.Run(runspace.Config, script, new List<KeyValuePair<string, object>>()); }
    }

    internal static class HyperVScript
    {
        public static Collection<PSObject> Run(RunspaceConfiguration config, string script, IEnumerable<KeyValuePair<string, object>> args)
        {
            var vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            Match param = Regex.Match(script, @"^\s*param\s*\([^)]*\)", RegexOptions.IgnoreCase);
            foreach (var a in args)
                vars[a.Key] = a.Value;
            var output = new List<object>();
            foreach (string statement in Split(script.Substring(param.Length), ';').Select(s => s.Trim()).Where(s => s != ""))
            {
                Match assign = Regex.Match(statement, @"^\$(\w+)\s*=(.*)$", RegexOptions.Singleline);
                List<object> result = Pipe(config, assign.Success ? assign.Groups[2].Value : statement, vars);
                // A statement with no output sets an empty array here, where PowerShell assigns
                // $null.
                if (assign.Success)
                    vars[assign.Groups[1].Value] = result.Count == 1 ? result[0] : result.ToArray();
                else
                    output.AddRange(result);
            }
            return new Collection<PSObject>(output.Select(o => o as PSObject ?? new PSObject(o)).ToList());
        }

        /// <summary>Splits on sep outside quotes and braces.</summary>
        static List<string> Split(string text, char sep)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            char quote = '\0';
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quote != '\0') { if (c == quote) quote = '\0'; }
                else if (c == '\'' || c == '"') quote = c;
                else if (c == '{') depth++;
                else if (c == '}') depth--;
                else if (c == sep && depth == 0) { parts.Add(text.Substring(start, i - start)); start = i + 1; }
            }
            parts.Add(text.Substring(start));
            return parts;
        }

        static List<object> Pipe(RunspaceConfiguration config, string text, Dictionary<string, object> vars)
        {
            List<object> items = null;
            foreach (string stage in Split(text, '|').Select(s => s.Trim()))
            {
                if (items == null && stage.StartsWith("$"))
                {
                    object v = Value(stage, vars);
                    items = v is IEnumerable && !(v is string) ? ((IEnumerable)v).Cast<object>().ToList() : new List<object> { v };
                    continue;
                }
                Match where = Regex.Match(stage, @"^where-object\s*\{\s*\$_\.(\w+)\s+-(eq|ne)\s+(.+?)\s*\}$", RegexOptions.IgnoreCase);
                if (where.Success)
                {
                    string wanted = Convert.ToString(Value(where.Groups[3].Value, vars));
                    bool equal = where.Groups[2].Value.ToLowerInvariant() == "eq";
                    items = (items ?? new List<object>()).Where(o => string.Equals(Convert.ToString(Member(o, where.Groups[1].Value)), wanted, StringComparison.OrdinalIgnoreCase) == equal).ToList();
                    continue;
                }
                List<string> words = Regex.Matches(stage, @"'(?:[^']|'')*'|""[^""]*""|\S+").Cast<Match>().Select(m => m.Value).ToList();
                CmdletBody body;
                if (!config.Cmdlets.TryGetValue(words[0], out body))
                    throw new CommandNotFoundException("The term '" + words[0] + "' is not recognized as the name of a cmdlet.");
                var parameters = new CommandParameterCollection();
                for (int i = 1; i < words.Count; i++)
                {
                    // Every positional argument binds to Path here, whatever parameters the cmdlet
                    // declares.
                    if (!words[i].StartsWith("-"))
                        parameters.Add("Path", Value(words[i], vars));
                    else if (i + 1 < words.Count && !words[i + 1].StartsWith("-"))
                        parameters.Add(words[i].Substring(1), Value(words[++i], vars));
                    else
                        parameters.Add(words[i].Substring(1), true);
                }
                if (items != null && items.Count == 0)
                    continue;
                // The whole upstream list goes to the cmdlet at once as InputObject, not one
                // object per call as in PowerShell.
                if (items != null)
                    parameters.Add("InputObject", items);
                items = body(parameters).Cast<object>().ToList();
            }
            return items ?? new List<object>();
        }

        /// <summary>A quoted string, a bare word, or "$var" followed by ".Property" and "[index]" steps.</summary>
        static object Value(string token, Dictionary<string, object> vars)
        {
            token = token.Trim();
            if (token.Length > 1 && token[0] == '\'' && token[token.Length - 1] == '\'')
                return token.Substring(1, token.Length - 2).Replace("''", "'");
            // Double-quoted text comes back as it stands, without the variable expansion
            // PowerShell does.
            if (token.Length > 1 && token[0] == '"' && token[token.Length - 1] == '"')
                return token.Substring(1, token.Length - 2);
            if (!token.StartsWith("$"))
                return token;
            // $true and $false are not built in here. They read as unset variables and give null.
            Match m = Regex.Match(token, @"^\$(\w+)((?:\.\w+|\[\d+\])*)$");
            object value;
            vars.TryGetValue(m.Groups[1].Value, out value);
            foreach (Match step in Regex.Matches(m.Groups[2].Value, @"\.(\w+)|\[(\d+)\]"))
                value = value == null ? null : step.Groups[1].Success ? Member(value, step.Groups[1].Value)
                    : ((IEnumerable)value).Cast<object>().ElementAtOrDefault(int.Parse(step.Groups[2].Value));
            return value;
        }

        static object Member(object o, string name)
        {
            if (o is PSObject)
            {
                PSPropertyInfo p = ((PSObject)o).Properties[name];
                return p != null ? p.Value : Member(((PSObject)o).BaseObject, name);
            }
            PropertyInfo info = o == null ? null : o.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            return info == null ? null : info.GetValue(o, null);
        }
    }
}
