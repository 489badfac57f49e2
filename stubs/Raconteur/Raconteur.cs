// Replacement for the Raconteur dialogue library (namespaces DPek.Raconteur…), written from the
// game's calls: RenPyController runs a small subset of Ren'Py scripts (characters, labels, jumps,
// say lines, menus, $ variables, if/elif/else, pause, return) over the variables in Static.Vars.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using DPek.Raconteur.RenPy.Script;
using UnityEngine;

namespace DPek.Raconteur
{
    /// <summary>What the game and the dialogue scripts share.</summary>
    public static class Static
    {
        public static Dictionary<string, string> Vars = new Dictionary<string, string>();
        public static bool DebugMode;
    }
}

namespace DPek.Raconteur.Util
{
    public class Duple<A, B>
    {
        public A First;
        public B Second;

        public Duple(A first, B second)
        {
            First = first;
            Second = second;
        }
    }
}

namespace DPek.Raconteur.RenPy.Script
{
    public enum RenPyStatementType { Say, Menu, Pause, Label, Jump, Define, Variable, If, Return }

    public class RenPyStatement
    {
        internal int m_line;
        internal string m_text;
        internal List<RenPyStatement> m_block;

        internal RenPyStatement(RenPyStatementType type) { Type = type; }

        public RenPyStatementType Type { get; private set; }
    }

    public class RenPySay : RenPyStatement
    {
        internal string m_speaker;
        internal bool m_speakerIsName;

        internal RenPySay() : base(RenPyStatementType.Say) { }

        public string Text { get; internal set; }
    }

    public class RenPyMenu : RenPyStatement
    {
        internal readonly List<Duple> m_choices = new List<Duple>();

        internal sealed class Duple
        {
            public string Text;
            public List<RenPyStatement> Block;
        }

        internal RenPyMenu() : base(RenPyStatementType.Menu) { }

        public List<string> GetChoices() { return m_choices.Select(c => c.Text).ToList(); }
    }

    public class RenPyPause : RenPyStatement
    {
        internal RenPyPause() : base(RenPyStatementType.Pause) { }

        public float WaitTime { get; internal set; }
    }

    public class RenPyCharacterData
    {
        public string Name { get; internal set; }
        public Color Color { get; internal set; }
    }

    public class RenPyScriptException : Exception
    {
        public RenPyScriptException(string title, int line, string message)
            : base(title + ", line " + line + ": " + message) { }
    }

    /// <summary>A script parsed into blocks by indentation.</summary>
    public class RenPyScript
    {
        static readonly Regex s_string = new Regex("^\"((?:[^\"\\\\]|\\\\.)*)\"");

        internal readonly List<RenPyStatement> m_top = new List<RenPyStatement>();
        internal readonly Dictionary<string, List<RenPyStatement>> m_labels = new Dictionary<string, List<RenPyStatement>>();
        internal readonly Dictionary<string, RenPyCharacterData> m_characters = new Dictionary<string, RenPyCharacterData>();

        public string Title { get; private set; }

        public RenPyScript(string title, string text)
        {
            Title = title;
            var lines = new List<KeyValuePair<int, string>>();
            string[] raw = (text ?? "").Replace("\r", "").Split('\n');
            for (int i = 0; i < raw.Length; i++)
            {
                string t = StripComment(raw[i]);
                if (t.Trim().Length > 0) lines.Add(new KeyValuePair<int, string>(i + 1, t.TrimEnd()));
            }
            int at = 0;
            ParseBlock(lines, ref at, 0, m_top);
        }

        static string StripComment(string line)
        {
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '\\') i++;
                else if (line[i] == '"') quoted = !quoted;
                else if (line[i] == '#' && !quoted) return line.Substring(0, i);
            }
            return line;
        }

        static int Indent(string line) { return line.Length - line.TrimStart().Length; }

        internal RenPyScriptException Error(int line, string message) { return new RenPyScriptException(Title, line, message); }

        void ParseBlock(List<KeyValuePair<int, string>> lines, ref int at, int indent, List<RenPyStatement> block)
        {
            while (at < lines.Count)
            {
                int number = lines[at].Key;
                string line = lines[at].Value;
                int ind = Indent(line);
                if (ind < indent) return;
                if (ind > indent) throw Error(number, "unexpected indentation");
                at++;
                string s = line.Trim();
                List<RenPyStatement> inner = null;
                if (s.EndsWith(":"))
                {
                    inner = new List<RenPyStatement>();
                    if (at < lines.Count && Indent(lines[at].Value) > indent)
                        ParseBlock(lines, ref at, Indent(lines[at].Value), inner);
                    s = s.Substring(0, s.Length - 1).TrimEnd();
                }
                RenPyStatement st = Parse(number, s, inner);
                st.m_line = number;
                block.Add(st);
            }
        }

        RenPyStatement Parse(int number, string s, List<RenPyStatement> inner)
        {
            string word = s.Split(' ')[0];
            string rest = s.Substring(word.Length).Trim();
            if (inner != null)
            {
                switch (word)
                {
                    case "label":
                        m_labels[rest] = inner;
                        return new RenPyStatement(RenPyStatementType.Label) { m_text = rest, m_block = inner };
                    case "if":
                    case "elif":
                        return new RenPyStatement(RenPyStatementType.If) { m_text = word + " " + rest, m_block = inner };
                    case "else":
                        return new RenPyStatement(RenPyStatementType.If) { m_text = "else", m_block = inner };
                    case "menu":
                        var menu = new RenPyMenu();
                        foreach (RenPyStatement choice in inner)
                        {
                            if (choice.m_text == null || choice.m_block == null) throw Error(choice.m_line, "a menu holds only \"choice\": blocks");
                            menu.m_choices.Add(new RenPyMenu.Duple { Text = choice.m_text, Block = choice.m_block });
                        }
                        return menu;
                }
                Match choiceMatch = s_string.Match(s);
                if (choiceMatch.Success && choiceMatch.Length == s.Length)
                    return new RenPyStatement(RenPyStatementType.Say) { m_text = Unescape(choiceMatch.Groups[1].Value), m_block = inner };
                throw Error(number, "can't read \"" + s + ":\"");
            }
            switch (word)
            {
                case "define":
                    Match def = Regex.Match(rest, "^(\\w+)\\s*=\\s*Character\\(\\s*\"([^\"]*)\"\\s*(?:,\\s*color\\s*=\\s*\"#([0-9a-fA-F]{6})\"\\s*)?\\)$");
                    if (!def.Success) throw Error(number, "can't read \"" + s + "\"");
                    m_characters[def.Groups[1].Value] = new RenPyCharacterData { Name = def.Groups[2].Value, Color = ParseColor(def.Groups[3].Value) };
                    return new RenPyStatement(RenPyStatementType.Define) { m_text = rest };
                case "jump":
                    return new RenPyStatement(RenPyStatementType.Jump) { m_text = rest };
                case "return":
                    return new RenPyStatement(RenPyStatementType.Return);
                case "pause":
                    float wait = 0;
                    if (rest.Length > 0 && !float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out wait))
                        throw Error(number, "can't read the pause \"" + rest + "\"");
                    return new RenPyPause { WaitTime = wait };
                case "$":
                    Match set = Regex.Match(rest, "^(\\w+)\\s*=\\s*(.+)$");
                    if (!set.Success) throw Error(number, "can't read \"" + s + "\"");
                    return new RenPyStatement(RenPyStatementType.Variable) { m_text = set.Groups[1].Value + "=" + Value(number, set.Groups[2].Value.Trim()) };
            }
            return ParseSay(number, s);
        }

        RenPySay ParseSay(int number, string s)
        {
            var say = new RenPySay();
            Match first = s_string.Match(s);
            if (!first.Success)
            {
                Match who = Regex.Match(s, "^(\\w+)\\s+(?=\")");
                if (!who.Success) throw Error(number, "can't read \"" + s + "\"");
                say.m_speaker = who.Groups[1].Value;
                s = s.Substring(who.Length);
                first = s_string.Match(s);
            }
            string remainder = s.Substring(first.Length).Trim();
            if (remainder.Length == 0)
            {
                say.Text = Unescape(first.Groups[1].Value);
                return say;
            }
            Match second = s_string.Match(remainder);
            if (say.m_speaker != null || !second.Success || second.Length != remainder.Length)
                throw Error(number, "can't read \"" + s + "\"");
            say.m_speaker = Unescape(first.Groups[1].Value);
            say.m_speakerIsName = true;
            say.Text = Unescape(second.Groups[1].Value);
            return say;
        }

        string Value(int number, string v)
        {
            Match str = s_string.Match(v);
            if (str.Success && str.Length == v.Length) return Unescape(str.Groups[1].Value);
            double d;
            if (v == "True" || v == "False" || double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return v;
            throw Error(number, "can't read the value " + v);
        }

        static string Unescape(string s) { return Regex.Replace(s, "\\\\(.)", "$1"); }

        static Color ParseColor(string hex)
        {
            if (hex.Length == 0) return new Color(0, 0, 0, 0);
            int v = int.Parse(hex, NumberStyles.HexNumber);
            return new Color((v >> 16 & 255) / 255f, (v >> 8 & 255) / 255f, (v & 255) / 255f, 1);
        }
    }
}

namespace DPek.Raconteur.RenPy.Display
{
    /// <summary>Runs one Ren'Py script, a statement at a time, for a view to show.</summary>
    public class RenPyController : MonoBehaviour
    {
        public TextAsset m_script;

        RenPyScript m_parsed;
        // Where the script goes on: each frame is a block and the index of its next statement.
        readonly List<KeyValuePair<List<RenPyStatement>, int>> m_stack = new List<KeyValuePair<List<RenPyStatement>, int>>();
        RenPyStatement m_current;

        public bool Running { get; private set; }

        public RenPyScript Script
        {
            get
            {
                if (m_parsed == null) m_parsed = new RenPyScript(m_script.name, m_script.text);
                return m_parsed;
            }
        }

        /// <summary>Starts at "label start", else at the top.</summary>
        public void StartDialog()
        {
            List<RenPyStatement> start;
            m_stack.Clear();
            m_stack.Add(new KeyValuePair<List<RenPyStatement>, int>(Script.m_labels.TryGetValue("start", out start) ? start : Script.m_top, 0));
            m_current = null;
            Running = true;
        }

        public void StopDialog()
        {
            Running = false;
            m_current = null;
            m_stack.Clear();
        }

        public RenPyStatement GetCurrentStatement() { return m_current; }

        /// <summary>Steps to the next statement and carries it out where it is not shown; the end
        /// of the script ends the dialogue.</summary>
        public void NextStatement()
        {
            if (!Running) return;
            m_current = Advance();
            if (m_current == null)
            {
                StopDialog();
                return;
            }
            switch (m_current.Type)
            {
                case RenPyStatementType.Label:
                    Push(m_current.m_block);
                    break;
                case RenPyStatementType.Jump:
                    List<RenPyStatement> target;
                    if (!Script.m_labels.TryGetValue(m_current.m_text, out target))
                        throw Script.Error(m_current.m_line, "no label \"" + m_current.m_text + "\"");
                    m_stack.Clear();
                    Push(target);
                    break;
                case RenPyStatementType.Return:
                    m_stack.Clear();
                    break;
                case RenPyStatementType.Variable:
                    int eq = m_current.m_text.IndexOf('=');
                    Static.Vars[m_current.m_text.Substring(0, eq)] = m_current.m_text.Substring(eq + 1);
                    break;
                case RenPyStatementType.If:
                    EnterBranch();
                    break;
            }
        }

        void Push(List<RenPyStatement> block) { m_stack.Add(new KeyValuePair<List<RenPyStatement>, int>(block, 0)); }

        RenPyStatement Advance()
        {
            while (m_stack.Count > 0)
            {
                var top = m_stack[m_stack.Count - 1];
                int i = top.Value;
                // An elif or else is reached only through its if.
                while (i < top.Key.Count && i > 0 && IsElse(top.Key[i])) i++;
                if (i >= top.Key.Count)
                {
                    m_stack.RemoveAt(m_stack.Count - 1);
                    continue;
                }
                m_stack[m_stack.Count - 1] = new KeyValuePair<List<RenPyStatement>, int>(top.Key, i + 1);
                return top.Key[i];
            }
            return null;
        }

        static bool IsElse(RenPyStatement s)
        {
            return s.Type == RenPyStatementType.If && (s.m_text == "else" || s.m_text.StartsWith("elif "));
        }

        /// <summary>Takes the first branch of the if/elif/else chain whose condition holds.</summary>
        void EnterBranch()
        {
            var top = m_stack[m_stack.Count - 1];
            List<RenPyStatement> block = top.Key;
            for (int i = top.Value - 1; i < block.Count; i++)
            {
                RenPyStatement branch = block[i];
                if (i >= top.Value && !IsElse(branch)) break;
                if (branch.m_text == "else" || Holds(branch))
                {
                    Push(branch.m_block);
                    return;
                }
            }
        }

        bool Holds(RenPyStatement branch)
        {
            string cond = branch.m_text.Substring(branch.m_text.IndexOf(' ') + 1).Trim();
            Match m = Regex.Match(cond, "^(\\w+)\\s*(==|!=)\\s*(.+)$");
            string value;
            if (m.Success)
            {
                Static.Vars.TryGetValue(m.Groups[1].Value, out value);
                string right = m.Groups[3].Value.Trim();
                Match str = Regex.Match(right, "^\"(.*)\"$");
                right = str.Success ? str.Groups[1].Value : right;
                return (value == right) == (m.Groups[2].Value == "==");
            }
            if (!Regex.IsMatch(cond, "^\\w+$")) throw Script.Error(branch.m_line, "can't read the condition " + cond);
            return Static.Vars.TryGetValue(cond, out value) && value == "True";
        }

        public RenPyCharacterData GetSpeaker(RenPySay say)
        {
            if (say.m_speaker == null) return new RenPyCharacterData { Name = null, Color = new Color(0, 0, 0, 0) };
            if (say.m_speakerIsName) return new RenPyCharacterData { Name = say.m_speaker, Color = new Color(0, 0, 0, 0) };
            RenPyCharacterData data;
            if (!Script.m_characters.TryGetValue(say.m_speaker, out data))
                throw Script.Error(say.m_line, "no character \"" + say.m_speaker + "\"");
            return data;
        }

        /// <summary>The next statement is the first of the choice's block.</summary>
        public void PickChoice(RenPyMenu menu, string choice)
        {
            RenPyMenu.Duple picked = menu.m_choices.FirstOrDefault(c => c.Text == choice);
            if (picked == null) throw Script.Error(menu.m_line, "no choice \"" + choice + "\"");
            Push(picked.Block);
        }
    }
}
