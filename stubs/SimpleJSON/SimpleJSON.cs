// Stand-in for the SimpleJSON library (a small JSON tree: parse, write, lazy creation, As* reads,
// compressed Base64 save/load). Written from what the game's code calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        // Children, by key and by position. Plain values have none; reading a missing child gives
        // a lazy node that joins the tree only when something is written into it.
        public virtual JSONNode this[string key]
        {
            // Reading a key or index of a plain value gives a missing node here; SimpleJSON's base
            // indexers give null, so a chained read through a value throws there but not here.
            get { return new JSONLazyCreator(null, key); }
            set { }
        }

        public virtual JSONNode this[int index]
        {
            get { return new JSONLazyCreator(null, null); }
            set { }
        }

        public virtual string Value { get { return ""; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual IEnumerable<string> Keys { get { yield break; } }

        // True for a missing node (not assigned yet) and for a JSON null.
        internal virtual bool IsNullLike { get { return false; } }

        public virtual void Add(string key, JSONNode item) { }
        public virtual void Add(JSONNode item) { Add(null, item); }
        // Adds under the key, or replaces the value already there, keeping its place.
        public virtual void AddGSerge(string key, JSONNode item) { Add(key, item); }
        public virtual JSONNode Remove(string key) { return null; }
        public virtual JSONNode Remove(int index) { return null; }

        public string AsString { get { return Value; } }

        public int AsInt
        {
            get
            {
                string v = Value;
                int i;
                if (int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
                double d = AsDouble;
                if (d >= int.MinValue && d <= int.MaxValue) return (int)d;
                return 0;
            }
        }

        public float AsFloat { get { return (float)AsDouble; } }

        public double AsDouble
        {
            get
            {
                string v = Value;
                double d;
                if (double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
                if (double.TryParse(v, NumberStyles.Float, CultureInfo.CurrentCulture, out d)) return d;
                return 0;
            }
        }

        public bool AsBool
        {
            get
            {
                bool b;
                if (bool.TryParse(Value, out b)) return b;
                // Text that is not true or false is read as a number here, so "0" and "abc" give
                // false; SimpleJSON gives true for any non-empty Value.
                return AsDouble != 0;
            }
        }

        internal virtual JSONNode Resolve() { return this; }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        internal abstract void Write(StringBuilder sb);

        public static implicit operator JSONNode(string s)
        {
            return s == null ? JSONData.Null() : new JSONData(s);
        }

        public static implicit operator string(JSONNode node)
        {
            return ReferenceEquals(node, null) ? null : node.Value;
        }

        // node == null is true for a missing node or a JSON null; node == "text" compares Value.
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            bool aNull = ReferenceEquals(a, null) || a.IsNullLike;
            JSONNode bn = b as JSONNode;
            if (b == null || (!ReferenceEquals(bn, null) && bn.IsNullLike)) return aNull;
            if (ReferenceEquals(a, null)) return false;
            // A string compares by Value here; SimpleJSON's == compares references, so node ==
            // "text" is false there.
            if (b is string) return !a.IsNullLike && a.Value == (string)b;
            if (!ReferenceEquals(bn, null)) return ReferenceEquals(a.Resolve(), bn.Resolve());
            return false;
        }

        public static bool operator !=(JSONNode a, object b) { return !(a == b); }

        public override bool Equals(object obj) { return this == obj; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static JSONNode Parse(string text) { return JSONParser.Parse(text); }

        public string SaveToCompressedBase64()
        {
            // This deflates the JSON text itself; SimpleJSON compresses its own binary form, so a
            // string saved by one does not load in the other.
            byte[] raw = Encoding.UTF8.GetBytes(ToString());
            using (MemoryStream ms = new MemoryStream())
            {
                using (DeflateStream ds = new DeflateStream(ms, CompressionLevel.Optimal, true))
                    ds.Write(raw, 0, raw.Length);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        // Empty text loads as an empty object (nothing saved yet); text that is not a saved tree
        // gives null.
        public static JSONNode LoadFromCompressedBase64(string base64)
        {
            if (string.IsNullOrEmpty(base64)) return new JSONClass();
            try
            {
                using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(base64)))
                using (DeflateStream ds = new DeflateStream(ms, CompressionMode.Decompress))
                using (StreamReader sr = new StreamReader(ds, Encoding.UTF8))
                    return Parse(sr.ReadToEnd());
            }
            catch (FormatException) { return null; }
            catch (InvalidDataException) { return null; }
        }

        internal static JSONNode Stored(JSONNode item)
        {
            // A lazy node that was never assigned is stored as a JSON null.
            if (ReferenceEquals(item, null)) return JSONData.Null();
            JSONNode r = item.Resolve();
            return ReferenceEquals(r, null) ? JSONData.Null() : r;
        }

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }

    // A JSON object; keys keep the order they were added in (the int indexer and Keys follow it).
    public class JSONClass : JSONNode
    {
        readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

        int IndexOf(string key)
        {
            for (int i = 0; i < items.Count; i++)
                if (items[i].Key == key) return i;
            return -1;
        }

        public override JSONNode this[string key]
        {
            get
            {
                int i = IndexOf(key);
                return i >= 0 ? items[i].Value : new JSONLazyCreator(this, key);
            }
            set { AddGSerge(key, value); }
        }

        public override JSONNode this[int index]
        {
            get
            {
                // Out of range gives a detached missing node here, where SimpleJSON's JSONClass
                // gives null.
                if (index < 0 || index >= items.Count) return new JSONLazyCreator(null, null);
                return items[index].Value;
            }
            set
            {
                if (index < 0 || index >= items.Count) Add(null, value);
                else items[index] = new KeyValuePair<string, JSONNode>(items[index].Key, Stored(value));
            }
        }

        public override int Count { get { return items.Count; } }

        public override IEnumerable<string> Keys
        {
            get { foreach (KeyValuePair<string, JSONNode> kv in items.ToArray()) yield return kv.Key; }
        }

        // Without a key, the item gets a fresh key made from its position.
        public override void Add(string key, JSONNode item)
        {
            // A keyless item gets the first unused position number as its key here; SimpleJSON's
            // JSONClass uses a new GUID.
            if (key == null)
            {
                int n = items.Count;
                while (IndexOf("" + n) >= 0) n++;
                key = "" + n;
            }
            AddGSerge(key, item);
        }

        public override void AddGSerge(string key, JSONNode item)
        {
            if (key == null) { Add(null, item); return; }
            int i = IndexOf(key);
            KeyValuePair<string, JSONNode> kv = new KeyValuePair<string, JSONNode>(key, Stored(item));
            if (i >= 0) items[i] = kv;
            else items.Add(kv);
        }

        public override JSONNode Remove(string key)
        {
            int i = IndexOf(key);
            return i >= 0 ? Remove(i) : null;
        }

        public override JSONNode Remove(int index)
        {
            if (index < 0 || index >= items.Count) return null;
            JSONNode old = items[index].Value;
            items.RemoveAt(index);
            return old;
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                WriteString(sb, items[i].Key);
                sb.Append(':');
                items[i].Value.Write(sb);
            }
            sb.Append('}');
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> items = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get
            {
                if (index < 0 || index >= items.Count) return new JSONLazyCreator(this, null);
                return items[index];
            }
            set
            {
                if (index < 0 || index >= items.Count) items.Add(Stored(value));
                else items[index] = Stored(value);
            }
        }

        // An array has no keys: reading one gives a missing node, writing one appends.
        public override JSONNode this[string key]
        {
            get { return new JSONLazyCreator(this, null); }
            set { items.Add(Stored(value)); }
        }

        public override int Count { get { return items.Count; } }

        public override void Add(string key, JSONNode item) { items.Add(Stored(item)); }
        public override void AddGSerge(string key, JSONNode item) { items.Add(Stored(item)); }

        public override JSONNode Remove(string key) { return null; }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                items[i].Write(sb);
            }
            sb.Append(']');
        }
    }

    // A single value. Made from a string it is written quoted; the parser marks numbers,
    // true/false and null, which are written bare.
    public class JSONData : JSONNode
    {
        internal enum Kind { String, Number, Bool, Null }

        string value;
        Kind kind;

        public JSONData(string value) { this.value = value ?? ""; kind = Kind.String; }
        internal JSONData(string value, Kind kind) { this.value = value; this.kind = kind; }

        internal static JSONData Null() { return new JSONData("", Kind.Null); }

        public override string Value
        {
            get { return value; }
            set { this.value = value ?? ""; kind = Kind.String; }
        }

        internal override bool IsNullLike { get { return kind == Kind.Null; } }

        internal override void Write(StringBuilder sb)
        {
            if (kind == Kind.String) WriteString(sb, value);
            else if (kind == Kind.Null) sb.Append("null");
            else sb.Append(value);
        }
    }

    // What reading a missing key gives: null-like until something is written into it, which then
    // creates the node (an object, an array or a value) and sets it in the parent. Until then it
    // looks its path up again on each use, so a node made meanwhile by another path is found.
    internal class JSONLazyCreator : JSONNode
    {
        readonly JSONNode parent;
        readonly string key;
        JSONNode target;

        internal JSONLazyCreator(JSONNode parent, string key) { this.parent = parent; this.key = key; }

        JSONNode Current()
        {
            if ((object)target == null && (object)parent != null && key != null)
            {
                JSONLazyCreator lp = parent as JSONLazyCreator;
                JSONNode p = lp != null ? lp.Current() : parent;
                if ((object)p != null)
                {
                    JSONNode found = p[key];
                    if (!(found is JSONLazyCreator)) target = found;
                }
            }
            return target;
        }

        JSONNode Make(JSONNode node)
        {
            if ((object)Current() == null)
            {
                target = node;
                if ((object)parent != null)
                {
                    if (key != null) parent[key] = node;
                    else parent.Add(node);
                }
            }
            return target;
        }

        internal override JSONNode Resolve() { return Current(); }
        internal override bool IsNullLike { get { JSONNode t = Current(); return (object)t == null || t.IsNullLike; } }

        public override JSONNode this[string k]
        {
            get { JSONNode t = Current(); return (object)t != null ? t[k] : new JSONLazyCreator(this, k); }
            set { Make(new JSONClass())[k] = value; }
        }

        public override JSONNode this[int index]
        {
            get { JSONNode t = Current(); return (object)t != null ? t[index] : new JSONLazyCreator(this, null); }
            set { Make(new JSONArray())[index] = value; }
        }

        public override string Value
        {
            get { JSONNode t = Current(); return (object)t != null ? t.Value : ""; }
            set { Make(new JSONData("")).Value = value; }
        }

        public override int Count { get { JSONNode t = Current(); return (object)t != null ? t.Count : 0; } }
        public override IEnumerable<string> Keys { get { JSONNode t = Current(); return (object)t != null ? t.Keys : base.Keys; } }

        public override void Add(string k, JSONNode item)
        {
            Make(k != null ? (JSONNode)new JSONClass() : new JSONArray()).Add(k, item);
        }

        public override void Add(JSONNode item) { Add(null, item); }

        public override void AddGSerge(string k, JSONNode item)
        {
            Make(k != null ? (JSONNode)new JSONClass() : new JSONArray()).AddGSerge(k, item);
        }

        public override JSONNode Remove(string k) { JSONNode t = Current(); return (object)t != null ? t.Remove(k) : null; }

        internal override void Write(StringBuilder sb)
        {
            JSONNode t = Current();
            if ((object)t != null) t.Write(sb);
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string text) { return JSONParser.Parse(text); }
    }

    // Reads standard JSON text. Empty text gives null; malformed text throws FormatException.
    internal class JSONParser
    {
        readonly string s;
        int p;

        JSONParser(string s) { this.s = s; }

        internal static JSONNode Parse(string text)
        {
            if (text == null || text.Trim().Length == 0) return null;
            JSONParser parser = new JSONParser(text);
            JSONNode node = parser.ReadValue();
            parser.SkipSpace();
            if (parser.p < text.Length) throw parser.Error("unexpected text after the value");
            return node;
        }

        FormatException Error(string what)
        {
            return new FormatException("JSON: " + what + " at position " + p);
        }

        void SkipSpace()
        {
            while (p < s.Length && char.IsWhiteSpace(s[p])) p++;
        }

        char Peek()
        {
            SkipSpace();
            if (p >= s.Length) throw Error("unexpected end");
            return s[p];
        }

        void Expect(char c)
        {
            if (Peek() != c) throw Error("expected '" + c + "'");
            p++;
        }

        JSONNode ReadValue()
        {
            char c = Peek();
            if (c == '{') return ReadObject();
            if (c == '[') return ReadArray();
            if (c == '"') return new JSONData(ReadString());
            if (Word("true")) return new JSONData("true", JSONData.Kind.Bool);
            if (Word("false")) return new JSONData("false", JSONData.Kind.Bool);
            if (Word("null")) return JSONData.Null();
            if (c == '-' || (c >= '0' && c <= '9')) return ReadNumber();
            throw Error("unexpected character '" + c + "'");
        }

        bool Word(string w)
        {
            if (string.CompareOrdinal(s, p, w, 0, w.Length) != 0) return false;
            p += w.Length;
            return true;
        }

        JSONNode ReadObject()
        {
            JSONClass obj = new JSONClass();
            Expect('{');
            if (Peek() == '}') { p++; return obj; }
            while (true)
            {
                if (Peek() != '"') throw Error("expected a key");
                string key = ReadString();
                Expect(':');
                obj.AddGSerge(key, ReadValue());
                char c = Peek();
                p++;
                if (c == '}') return obj;
                if (c != ',') { p--; throw Error("expected ',' or '}'"); }
            }
        }

        JSONNode ReadArray()
        {
            JSONArray arr = new JSONArray();
            Expect('[');
            if (Peek() == ']') { p++; return arr; }
            while (true)
            {
                arr.Add(ReadValue());
                char c = Peek();
                p++;
                if (c == ']') return arr;
                if (c != ',') { p--; throw Error("expected ',' or ']'"); }
            }
        }

        string ReadString()
        {
            p++; // opening quote
            StringBuilder sb = new StringBuilder();
            while (true)
            {
                if (p >= s.Length) throw Error("unterminated string");
                char c = s[p++];
                if (c == '"') return sb.ToString();
                if (c != '\\') { sb.Append(c); continue; }
                if (p >= s.Length) throw Error("unterminated string");
                char e = s[p++];
                switch (e)
                {
                    case '"': sb.Append('"'); break;
                    case '\\': sb.Append('\\'); break;
                    case '/': sb.Append('/'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        int code;
                        if (p + 4 > s.Length || !int.TryParse(s.Substring(p, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                            throw Error("bad \\u escape");
                        sb.Append((char)code);
                        p += 4;
                        break;
                    default: throw Error("bad escape '\\" + e + "'");
                }
            }
        }

        JSONNode ReadNumber()
        {
            int start = p;
            if (s[p] == '-') p++;
            while (p < s.Length && "0123456789+-.eE".IndexOf(s[p]) >= 0) p++;
            string num = s.Substring(start, p - start);
            double d;
            if (!double.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                throw Error("bad number '" + num + "'");
            return new JSONData(num, JSONData.Kind.Number);
        }
    }
}
