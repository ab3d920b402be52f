// Stand-in for the WMI service's WQL: SELECT ... FROM ... WHERE and ASSOCIATORS OF on held instances.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Management;

internal static class Wql
{
	private static readonly Regex Associators = new(@"^\s*ASSOCIATORS\s+OF\s+\{(?<path>.*)\}\s*(WHERE(?<where>.*))?$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
	private static readonly Regex PathKeys = new(@"(?<k>\w+)\s*=\s*(""(?<v>(\\.|[^""\\])*)""|'(?<v>(\\.|[^'\\])*)'|(?<v>[^,]+))");

	public static List<ManagementBaseObject> Run(HeldNamespace ns, string query)
	{
		if (string.IsNullOrWhiteSpace(query)) throw new ArgumentException("The query is empty.");
		var assoc = Associators.Match(query);
		return assoc.Success ? RunAssociators(ns, assoc) : RunSelect(ns, query);
	}

	private static List<ManagementBaseObject> RunSelect(HeldNamespace ns, string query)
	{
		var p = new Parser(query);
		p.Expect("SELECT");
		List<string> names = null;
		if (!p.Accept("*"))
		{
			names = new List<string> { p.Identifier() };
			while (p.Accept(",")) names.Add(p.Identifier());
		}
		p.Expect("FROM");
		var className = p.Identifier();
		Func<ManagementBaseObject, bool> where = _ => true;
		if (p.Accept("WHERE")) where = p.Expression();
		p.End();
		// Every instance of a class carries the class's properties: * is those any instance holds.
		var instances = ns.Instances(className);
		names ??= instances.SelectMany(i => i.Props.Keys.ToArray()).Where(k => !k.StartsWith("__")).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
		return instances.Where(i => where(i)).Select(i => i.Copy(names)).ToList();
	}

	/// <summary>The other ends of the association instances in which the given object plays Role.</summary>
	private static List<ManagementBaseObject> RunAssociators(HeldNamespace ns, Match m)
	{
		var source = Resolve(ns, m.Groups["path"].Value).FirstOrDefault() ?? throw new ManagementException("Not found");
		var clauses = Regex.Matches(m.Groups["where"].Value, @"(\w+)\s*=\s*(\w+)").ToDictionary(c => c.Groups[1].Value, c => c.Groups[2].Value, StringComparer.OrdinalIgnoreCase);
		clauses.TryGetValue("AssocClass", out var assocClass);
		clauses.TryGetValue("Role", out var role);
		clauses.TryGetValue("ResultClass", out var resultClass);
		var results = new List<ManagementBaseObject>();
		foreach (var link in ns.Items.ToArray().Where(i => assocClass == null || i.ClassPath.ClassName.Equals(assocClass, StringComparison.OrdinalIgnoreCase)))
		{
			var refs = link.Props.Where(p => p.Value is string s && s.Contains('=')).ToList();
			var own = refs.FirstOrDefault(r => (role == null || r.Key.Equals(role, StringComparison.OrdinalIgnoreCase)) && Resolve(ns, (string)r.Value).Contains(source));
			if (own.Key == null) continue;
			foreach (var r in refs.Where(r => r.Key != own.Key))
				results.AddRange(Resolve(ns, (string)r.Value)
					.Where(o => o != source && (resultClass == null || o.ClassPath.ClassName.Equals(resultClass, StringComparison.OrdinalIgnoreCase)))
					.Select(o => o.Copy(null)));
		}
		return results;
	}

	/// <summary>The held instances an object path ([\\server\namespace:]Class.Key="value",...) names.</summary>
	public static IEnumerable<ManagementObject> Resolve(HeldNamespace ns, string path)
	{
		var className = new ManagementPath(path).ClassName;
		var dot = path.IndexOf('.', path.IndexOf(className, StringComparison.Ordinal));
		var keys = dot < 0 ? new List<(string, string)>() : PathKeys.Matches(path.Substring(dot + 1))
			.Select(k => (k.Groups["k"].Value, Regex.Unescape(k.Groups["v"].Value.Trim()))).ToList();
		return ns.Instances(className).Where(i => keys.All(k => string.Equals(Convert.ToString(i.Props.GetValueOrDefault(k.Item1), CultureInfo.InvariantCulture), k.Item2, StringComparison.OrdinalIgnoreCase)));
	}

	private sealed class Parser
	{
		private readonly List<(char Kind, string Text, object Value)> _tokens = new();
		private int _pos;

		public Parser(string text)
		{
			for (var i = 0; i < text.Length;)
			{
				var c = text[i];
				if (char.IsWhiteSpace(c)) { i++; continue; }
				if (char.IsLetter(c) || c == '_')
				{
					var s = i;
					while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_')) i++;
					_tokens.Add(('i', text.Substring(s, i - s), null));
				}
				else if (char.IsDigit(c) || (c == '-' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
				{
					var s = i++;
					while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.')) i++;
					_tokens.Add(('n', text.Substring(s, i - s), decimal.Parse(text.Substring(s, i - s), CultureInfo.InvariantCulture)));
				}
				else if (c == '\'' || c == '"')
				{
					var sb = new StringBuilder();
					for (i++; i < text.Length && text[i] != c; i++)
						sb.Append(text[i] == '\\' && i + 1 < text.Length ? text[++i] : text[i]);
					if (i++ >= text.Length) throw Invalid();
					_tokens.Add(('s', sb.ToString(), sb.ToString()));
				}
				else
				{
					var two = i + 1 < text.Length ? text.Substring(i, 2) : "";
					var op = two is "<>" or "!=" or "<=" or ">=" ? two : c.ToString();
					if (!"=<>!<=>=(),*".Contains(op[0])) throw Invalid();
					_tokens.Add(('o', op, null));
					i += op.Length;
				}
			}
		}

		private static ManagementException Invalid() => new("Invalid query");

		private (char Kind, string Text, object Value) Peek => _pos < _tokens.Count ? _tokens[_pos] : ('e', "", null);

		public bool Accept(string text)
		{
			if (Peek.Kind is 'i' or 'o' && Peek.Text.Equals(text, StringComparison.OrdinalIgnoreCase)) { _pos++; return true; }
			return false;
		}

		public void Expect(string text)
		{
			if (!Accept(text)) throw Invalid();
		}

		public string Identifier() => Peek.Kind == 'i' ? _tokens[_pos++].Text : throw Invalid();

		public void End()
		{
			if (Peek.Kind != 'e') throw Invalid();
		}

		public Func<ManagementBaseObject, bool> Expression()
		{
			var left = Term();
			while (Accept("OR"))
			{
				var l = left;
				var r = Term();
				left = o => l(o) || r(o);
			}
			return left;
		}

		private Func<ManagementBaseObject, bool> Term()
		{
			var left = Factor();
			while (Accept("AND"))
			{
				var l = left;
				var r = Factor();
				left = o => l(o) && r(o);
			}
			return left;
		}

		private Func<ManagementBaseObject, bool> Factor()
		{
			if (Accept("NOT"))
			{
				var f = Factor();
				return o => !f(o);
			}
			if (Accept("("))
			{
				var e = Expression();
				Expect(")");
				return e;
			}
			var name = Identifier();
			if (Accept("IS"))
			{
				var not = Accept("NOT");
				Expect("NULL");
				return o => (Value(o, name) == null) != not;
			}
			var op = Peek.Kind == 'o' ? _tokens[_pos++].Text : throw Invalid();
			var lit = Peek;
			_pos++;
			if (lit.Kind == 'i' && lit.Text.Equals("NULL", StringComparison.OrdinalIgnoreCase))
				return op is "=" ? o => Value(o, name) == null : op is "<>" or "!=" ? o => Value(o, name) != null : throw Invalid();
			if (lit.Kind == 'i' && bool.TryParse(lit.Text, out var b)) lit.Value = b;
			else if (lit.Kind is not ('s' or 'n')) throw Invalid();
			return o => Compare(Value(o, name), lit.Value) is int c && op switch
			{
				"=" => c == 0,
				"<>" or "!=" => c != 0,
				"<" => c < 0,
				">" => c > 0,
				"<=" => c <= 0,
				">=" => c >= 0,
				_ => false
			};
		}

		private static object Value(ManagementBaseObject o, string name)
		{
			lock (o.Props) return o.Props.GetValueOrDefault(name);
		}

		/// <summary>Numbers compare as numbers (quoted or not), booleans as booleans, the rest as text without case.</summary>
		private static int? Compare(object value, object literal)
		{
			switch (value)
			{
				case null:
				case Array:
					return null;
				case bool vb:
					return literal is bool lb || bool.TryParse(Convert.ToString(literal, CultureInfo.InvariantCulture), out lb) ? vb.CompareTo(lb) : null;
				case string vs:
					return string.Compare(vs, Convert.ToString(literal, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
				default:
					return decimal.TryParse(Convert.ToString(literal, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out var ld)
						? Convert.ToDecimal(value, CultureInfo.InvariantCulture).CompareTo(ld)
						: null;
			}
		}
	}
}
