// Stand-in for wscript.exe running a VBScript: the statements of the wait script 004 writes (Const, assignments, Set with
// CreateObject("Scripting.FileSystemObject") and OpenTextFile, Do While/Until ... Loop, If ... Then ... End If,
// ReadLine, AtEndOfStream, Close, WScript.Sleep).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

/// <summary>
/// Runs a VBScript by pairing each Do or If line with its Loop or End If through a stack. It then
/// steps a program counter that jumps along those pairs. Variables, including open StreamReaders,
/// live in one case-insensitive dictionary.
/// </summary>
class ScriptHost
{
    readonly Dictionary<string, object> vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
    const string FileSystem = "Scripting.FileSystemObject";

    public void Run(string scriptFile)
    {
        string[] lines = File.ReadAllLines(scriptFile).Select(l => l.Trim()).ToArray();
        var match = new Dictionary<int, int>();
        var open = new Stack<int>();
        for (int i = 0; i < lines.Length; i++)
        {
            if (Regex.IsMatch(lines[i], @"^(do\b|if\b.*then$)", RegexOptions.IgnoreCase)) open.Push(i);
            else if (Regex.IsMatch(lines[i], @"^(loop|end\s+if)$", RegexOptions.IgnoreCase)) { int s = open.Pop(); match[s] = i; match[i] = s; }
        }
        for (int pc = 0; pc < lines.Length; pc++)
        {
            string line = lines[pc];
            Match m;
            if (line == "" || line.StartsWith("'")) continue;
            if ((m = Regex.Match(line, @"^do\s+(while|until)\s+(.+)$", RegexOptions.IgnoreCase)).Success)
            {
                if (Condition(m.Groups[2].Value) != (m.Groups[1].Value.ToLowerInvariant() == "while")) pc = match[pc];
            }
            else if (Regex.IsMatch(line, "^loop$", RegexOptions.IgnoreCase)) pc = match[pc] - 1;
            else if ((m = Regex.Match(line, @"^if\s+(.+?)\s*then$", RegexOptions.IgnoreCase)).Success)
            {
                if (!Condition(m.Groups[1].Value)) pc = match[pc];
            }
            else if (Regex.IsMatch(line, @"^end\s+if$", RegexOptions.IgnoreCase)) { }
            else if ((m = Regex.Match(line, @"^wscript\.sleep\s*\(?\s*(\d+)\s*\)?$", RegexOptions.IgnoreCase)).Success) Thread.Sleep(int.Parse(m.Groups[1].Value));
            else if ((m = Regex.Match(line, @"^(\w+)\.close$", RegexOptions.IgnoreCase)).Success) ((StreamReader)vars[m.Groups[1].Value]).Close();
            else if ((m = Regex.Match(line, @"^(?:const\s+|set\s+)?(\w+)\s*=\s*(.+)$", RegexOptions.IgnoreCase)).Success) vars[m.Groups[1].Value] = Value(m.Groups[2].Value.Trim());
            else throw new InvalidOperationException("Unsupported statement: " + line);
        }
    }

    object Value(string expr)
    {
        Match m;
        if ((m = Regex.Match(expr, "^\"(.*)\"$")).Success) return m.Groups[1].Value;
        if ((m = Regex.Match(expr, @"^-?\d+$")).Success) return int.Parse(expr);
        if ((m = Regex.Match(expr, "^createobject\\(\"(.+)\"\\)$", RegexOptions.IgnoreCase)).Success)
        {
            if (m.Groups[1].Value != FileSystem) throw new InvalidOperationException("ActiveX component can't create object: " + m.Groups[1].Value);
            return FileSystem;
        }
        if ((m = Regex.Match(expr, "^(\\w+)\\.opentextfile\\(\"(.+)\"\\s*,\\s*\\w+\\)$", RegexOptions.IgnoreCase)).Success)
            return new StreamReader(m.Groups[2].Value.Replace('\\', '/'));
        // Past the end of the stream, ReadLine gives an empty string in this stub, where VBScript
        // raises an input-past-end error.
        if ((m = Regex.Match(expr, @"^(\w+)\.readline$", RegexOptions.IgnoreCase)).Success) return ((StreamReader)vars[m.Groups[1].Value]).ReadLine() ?? "";
        if ((m = Regex.Match(expr, @"^(\w+)\s*\+\s*(\d+)$")).Success) return Convert.ToInt32(vars[m.Groups[1].Value]) + int.Parse(m.Groups[2].Value);
        if (vars.ContainsKey(expr)) return vars[expr];
        throw new InvalidOperationException("Unsupported expression: " + expr);
    }

    bool Condition(string cond)
    {
        Match m;
        if ((m = Regex.Match(cond, @"^(\w+)\.atendofstream$", RegexOptions.IgnoreCase)).Success) return ((StreamReader)vars[m.Groups[1].Value]).EndOfStream;
        if ((m = Regex.Match(cond, "^(.+?)\\s*(<>|=)\\s*(\".*\")$")).Success)
            return (Convert.ToString(Value(m.Groups[1].Value.Trim())) == (string)Value(m.Groups[3].Value)) == (m.Groups[2].Value == "=");
        throw new InvalidOperationException("Unsupported condition: " + cond);
    }
}
