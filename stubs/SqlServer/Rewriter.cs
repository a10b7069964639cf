// Stand-in for SQL Server: rewrites the T-SQL forms that the project's SQL uses into PostgreSQL,
// outside string literals: [name], TOP n, CONVERT(type, x[, style]), 'alias', LIKE (case-insensitive),
// dbo. prefixes, and @parameters (to $n, in order of first use).
using System.Text;

namespace SqlServerStandIn;

public static class Rewriter
{
    enum Kind { Space, Comment, Text, Quoted, Word, Number, Symbol }

    record Token(Kind Kind, string Value);

    /// <summary>
    /// Only styles 106 and 113 become to_char formats; a CONVERT with any other style is emitted as
    /// a plain cast and the style is dropped, whereas SQL Server formats by each style it defines.
    /// </summary>
    static readonly Dictionary<string, string> Styles = new(StringComparer.OrdinalIgnoreCase)
    {
        ["106"] = "DD Mon YYYY", ["113"] = "DD Mon YYYY HH24:MI:SS:MS"
    };

    public static string Rewrite(string sql, List<string> parameters)
    {
        return Emit(Tokenize(sql), parameters);
    }

    static List<Token> Tokenize(string s)
    {
        var tokens = new List<Token>();
        int i = 0;
        while (i < s.Length)
        {
            char c = s[i];
            int start = i;
            Kind kind;
            if (char.IsWhiteSpace(c))
            {
                while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
                kind = Kind.Space;
            }
            else if (c == '-' && i + 1 < s.Length && s[i + 1] == '-')
            {
                while (i < s.Length && s[i] != '\n') i++;
                kind = Kind.Comment;
            }
            else if (c == '/' && i + 1 < s.Length && s[i + 1] == '*')
            {
                int end = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                i = end < 0 ? s.Length : end + 2;
                kind = Kind.Comment;
            }
            else if (c == '\'')
            {
                i++;
                while (i < s.Length && !(s[i] == '\'' && (i + 1 >= s.Length || s[i + 1] != '\''))) i += s[i] == '\'' ? 2 : 1;
                i++;
                kind = Kind.Text;
            }
            else if (c == '[' || c == '"')
            {
                int end = s.IndexOf(c == '[' ? ']' : '"', i + 1);
                i = end < 0 ? s.Length : end + 1;
                kind = Kind.Quoted;
            }
            else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
            {
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
                kind = Kind.Word;
            }
            else if (char.IsDigit(c))
            {
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '.')) i++;
                kind = Kind.Number;
            }
            else
            {
                i++;
                kind = Kind.Symbol;
            }
            tokens.Add(new Token(kind, s.Substring(start, Math.Min(i, s.Length) - start)));
        }
        return tokens;
    }

    static int Next(List<Token> t, int i)
    {
        i++;
        while (i < t.Count && (t[i].Kind == Kind.Space || t[i].Kind == Kind.Comment)) i++;
        return i;
    }

    static string PreviousWord(List<Token> t, int i)
    {
        i--;
        while (i >= 0 && (t[i].Kind == Kind.Space || t[i].Kind == Kind.Comment)) i--;
        return i >= 0 ? t[i].Value : null;
    }

    static bool Is(List<Token> t, int i, string value)
    {
        return i < t.Count && string.Equals(t[i].Value, value, StringComparison.OrdinalIgnoreCase);
    }

    // Index of the ')' that closes the level of token i, or of the ';' that ends its statement, or t.Count.
    static int EndOfLevel(List<Token> t, int i)
    {
        int depth = 0;
        for (; i < t.Count; i++)
        {
            if (t[i].Value == "(") depth++;
            else if (t[i].Value == ")" && depth-- == 0) return i;
            else if (t[i].Value == ";" && depth == 0) return i;
        }
        return t.Count;
    }

    static string Emit(List<Token> t, List<string> parameters)
    {
        var sb = new StringBuilder();
        var limits = new Dictionary<int, List<string>>();
        for (int i = 0; i < t.Count; i++)
        {
            if (limits.TryGetValue(i, out var pending))
            {
                foreach (string n in pending) sb.Append(" limit ").Append(n).Append(' ');
            }
            Token tok = t[i];
            string v = tok.Value;
            if (tok.Kind == Kind.Quoted)
            {
                string name = v.Substring(1, v.Length - 2);
                sb.Append(name.All(ch => char.IsLetterOrDigit(ch) || ch == '_') ? name : "\"" + name + "\"");
                continue;
            }
            if (tok.Kind != Kind.Word)
            {
                sb.Append(v);
                continue;
            }
            int next = Next(t, i);
            if (v.StartsWith("@") && !v.StartsWith("@@"))
            {
                string name = v.Substring(1);
                int index = parameters.FindIndex(p => string.Equals(p, name, StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                {
                    parameters.Add(name);
                    index = parameters.Count - 1;
                }
                sb.Append('$').Append(index + 1);
                continue;
            }
            if (Is(t, i, "dbo") && Is(t, next, "."))
            {
                i = next;
                continue;
            }
            // The limit comes only from a numeric literal after TOP, bare or in parentheses; SQL
            // Server also takes a variable or expression there, and in that case TOP is left in
            // place here.
            if (Is(t, i, "top") && PreviousWord(t, i) is string before && (before.Equals("select", StringComparison.OrdinalIgnoreCase)
                || before.Equals("distinct", StringComparison.OrdinalIgnoreCase)))
            {
                int after = next, number = next;
                if (Is(t, next, "("))
                {
                    number = Next(t, next);
                    after = Next(t, number);
                }
                if (number < t.Count && t[number].Kind == Kind.Number)
                {
                    int end = EndOfLevel(t, after + 1);
                    if (!limits.TryGetValue(end, out var list)) limits[end] = list = new List<string>();
                    list.Add(t[number].Value);
                    i = after;
                    continue;
                }
            }
            // Every LIKE becomes ilike and so matches case-insensitively here, while in SQL Server
            // the collation decides whether case matters.
            if (Is(t, i, "like"))
            {
                sb.Append("ilike");
                continue;
            }
            // Only a quoted alias after AS becomes a double-quoted name; SQL Server also accepts
            // 'alias' without AS, which passes through here as a string literal.
            if (Is(t, i, "as") && next < t.Count && t[next].Kind == Kind.Text)
            {
                sb.Append(v).Append(" \"").Append(t[next].Value.Trim('\'')).Append('"');
                i = next;
                continue;
            }
            if (Is(t, i, "convert") && Is(t, next, "("))
            {
                i = Convert(t, next, sb, parameters);
                continue;
            }
            sb.Append(v);
        }
        if (limits.TryGetValue(t.Count, out var last))
        {
            foreach (string n in last) sb.Append(" limit ").Append(n);
        }
        return sb.ToString();
    }

    // CONVERT(type, expr[, style]) starting at the '(' at index open; returns the index of its ')'.
    static int Convert(List<Token> t, int open, StringBuilder sb, List<string> parameters)
    {
        int close = EndOfLevel(t, open + 1);
        var args = new List<List<Token>> { new List<Token>() };
        int depth = 0;
        for (int i = open + 1; i < close; i++)
        {
            if (t[i].Value == "(") depth++;
            if (t[i].Value == ")") depth--;
            if (t[i].Value == "," && depth == 0) args.Add(new List<Token>());
            else args[^1].Add(t[i]);
        }
        string type = Emit(args[0], parameters).Trim();
        string expr = args.Count > 1 ? Emit(args[1], parameters) : "";
        string style = args.Count > 2 ? string.Concat(args[2].Select(x => x.Value)).Trim() : null;
        if (style != null && Styles.TryGetValue(style, out string format))
        {
            sb.Append("to_char(").Append(expr).Append(", '").Append(format).Append("')");
        }
        else
        {
            sb.Append("cast(").Append(expr).Append(" as ").Append(type).Append(')');
        }
        return close;
    }
}
