// Stand-in for the access-control server (not the real server): a small host written from this
// project's client code (006) so the client can be run and tested without the real server.
//
// The ElsWebAdmin search calls take a fragment of an SQL WHERE clause (" and a='x' and (b is null or b != 2)").
// This evaluates such a fragment on one row given as named columns, the way SQL Server would for the
// forms the client writes: = != <> > < >= <=, IS [NOT] NULL, [NOT] LIKE with %, [NOT] IN (...), NOT,
// AND, OR, parentheses, [bracketed] names, isnull(col, value), len, substring, getdate, convert(type, date,
// 112), quoted and plain values. Names and text
// compare without case; a value that reads as a number on both sides compares as a number; a comparison
// with NULL is unknown (three-valued logic), and only a true result matches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace RcardServer
{
    public static class SqlWhere
    {
        /// <summary>True when the row (column name -> value) satisfies the fragment; an empty fragment matches.</summary>
        public static bool Matches(string sql, Func<string, object> column)
        {
            var tokens = Tokenize(sql ?? "");
            if (tokens.Count > 0 && tokens[0].Equals("and", StringComparison.OrdinalIgnoreCase))
            {
                tokens.RemoveAt(0);
            }

            if (tokens.Count == 0)
            {
                return true;
            }

            var p = new Parser(tokens, column);
            var result = p.Or();
            if (p.Pos != tokens.Count)
            {
                throw new FormatException("SQL fragment not understood near: " + string.Join(" ", tokens.Skip(p.Pos)));
            }

            return result == true;
        }

        private static List<string> Tokenize(string s)
        {
            var list = new List<string>();
            for (var i = 0; i < s.Length;)
            {
                var c = s[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '\'')
                {
                    // Quoted text ('' inside is one quote); kept with its quotes to tell it from a name.
                    var sb = new StringBuilder("'");
                    for (i++; i < s.Length; i++)
                    {
                        if (s[i] == '\'' && i + 1 < s.Length && s[i + 1] == '\'')
                        {
                            sb.Append('\'');
                            i++;
                        }
                        else if (s[i] == '\'')
                        {
                            break;
                        }
                        else
                        {
                            sb.Append(s[i]);
                        }
                    }

                    i++;
                    list.Add(sb.ToString());
                }
                else if (c == '[')
                {
                    var end = s.IndexOf(']', i);
                    end = end < 0 ? s.Length : end;
                    list.Add(s.Substring(i + 1, end - i - 1));
                    i = end + 1;
                }
                else if ("(),".IndexOf(c) >= 0)
                {
                    list.Add(c.ToString());
                    i++;
                }
                else if ("=<>!".IndexOf(c) >= 0)
                {
                    var two = i + 1 < s.Length ? s.Substring(i, 2) : "";
                    var op = two == "!=" || two == "<>" || two == ">=" || two == "<=" ? two : c.ToString();
                    list.Add(op);
                    i += op.Length;
                }
                else
                {
                    var start = i;
                    while (i < s.Length && !char.IsWhiteSpace(s[i]) && "'[(),=<>!".IndexOf(s[i]) < 0)
                    {
                        i++;
                    }

                    list.Add(s.Substring(start, i - start));
                }
            }

            return list;
        }

        private sealed class Parser
        {
            private readonly List<string> _t;
            private readonly Func<string, object> _column;

            public Parser(List<string> tokens, Func<string, object> column)
            {
                _t = tokens;
                _column = column;
            }

            public int Pos { get; private set; }

            private string Peek => Pos < _t.Count ? _t[Pos] : null;

            private bool Accept(string word)
            {
                if (Peek != null && Peek.Equals(word, StringComparison.OrdinalIgnoreCase))
                {
                    Pos++;
                    return true;
                }

                return false;
            }

            private void Expect(string word)
            {
                if (!Accept(word))
                {
                    throw new FormatException("SQL fragment: '" + word + "' expected at " + (Peek ?? "the end"));
                }
            }

            public bool? Or()
            {
                var left = And();
                while (Accept("or"))
                {
                    var right = And();
                    left = left == true || right == true ? true : left == null || right == null ? (bool?)null : false;
                }

                return left;
            }

            private bool? And()
            {
                var left = Not();
                while (Accept("and"))
                {
                    var right = Not();
                    left = left == false || right == false ? false : left == null || right == null ? (bool?)null : true;
                }

                return left;
            }

            private bool? Not()
            {
                if (Accept("not"))
                {
                    var v = Not();
                    return v == null ? (bool?)null : !v.Value;
                }

                if (Accept("("))
                {
                    var v = Or();
                    Expect(")");
                    return v;
                }

                return Predicate();
            }

            private bool? Predicate()
            {
                var left = Operand();
                if (Accept("is"))
                {
                    var negate = Accept("not");
                    Expect("null");
                    return (left == null) != negate;
                }

                var not = Accept("not");
                if (Accept("like"))
                {
                    var pattern = Operand() as string;
                    if (left == null || pattern == null)
                    {
                        return null;
                    }

                    return Like(Text(left), pattern) != not;
                }

                if (Accept("in"))
                {
                    Expect("(");
                    var values = new List<object> { Operand() };
                    while (Accept(","))
                    {
                        values.Add(Operand());
                    }

                    Expect(")");
                    if (left == null)
                    {
                        return null;
                    }

                    // A NULL in the list is skipped, so x NOT IN (1, NULL) with x = 2 is true
                    // here. SQL Server treats that comparison as unknown, so the row does not
                    // match there.
                    return values.Any(v => v != null && Compare(left, v) == 0) != not;
                }

                var op = Peek;
                Pos++;
                var right = Operand();
                if (left == null || right == null)
                {
                    return null;
                }

                var cmp = Compare(left, right);
                switch (op)
                {
                    case "=": return cmp == 0;
                    case "!=":
                    case "<>": return cmp != 0;
                    case ">": return cmp > 0;
                    case "<": return cmp < 0;
                    case ">=": return cmp >= 0;
                    case "<=": return cmp <= 0;
                    default: throw new FormatException("SQL fragment: unknown operator " + op);
                }
            }

            // A quoted text, a number, NULL, isnull(a, b) or a column's value.
            private object Operand()
            {
                var tok = Peek ?? throw new FormatException("SQL fragment ends too early");
                Pos++;
                if (tok.StartsWith("'"))
                {
                    return tok.Substring(1);
                }

                if (tok.Equals("null", StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }

                if (decimal.TryParse(tok, NumberStyles.Number, CultureInfo.InvariantCulture, out var number))
                {
                    return number;
                }

                if (tok.Equals("isnull", StringComparison.OrdinalIgnoreCase) && Accept("("))
                {
                    var value = Operand();
                    Expect(",");
                    var fallback = Operand();
                    Expect(")");
                    return value ?? fallback;
                }

                // len(a), substring(a, start, length), getdate() and convert(type, date, 112) (the date as yyyyMMdd).
                if (tok.Equals("len", StringComparison.OrdinalIgnoreCase) && Accept("("))
                {
                    var value = Operand();
                    Expect(")");
                    return value == null ? null : (object)(decimal)Text(value).TrimEnd().Length;
                }

                if (tok.Equals("substring", StringComparison.OrdinalIgnoreCase) && Accept("("))
                {
                    var value = Operand();
                    Expect(",");
                    var start = Convert.ToInt32(Operand());
                    Expect(",");
                    var length = Convert.ToInt32(Operand());
                    Expect(")");
                    var text = value == null ? null : Text(value);
                    // A start below 1 is moved to 1 without shortening the length, so
                    // substring('abc', 0, 2) gives 'ab' here, while SQL Server gives 'a'. A
                    // negative length gives empty text here, while SQL Server raises an error.
                    var from = text == null ? 0 : Math.Min(Math.Max(start - 1, 0), text.Length);
                    return text?.Substring(from, Math.Max(0, Math.Min(length, text.Length - from)));
                }

                if (tok.Equals("getdate", StringComparison.OrdinalIgnoreCase) && Accept("("))
                {
                    Expect(")");
                    return DateTime.Now;
                }

                if (tok.Equals("convert", StringComparison.OrdinalIgnoreCase) && Accept("("))
                {
                    Pos++; // the type, e.g. varchar(10)
                    if (Accept("("))
                    {
                        Pos++;
                        Expect(")");
                    }

                    Expect(",");
                    var value = Operand();
                    Expect(",");
                    Operand(); // the style (112: yyyyMMdd)
                    Expect(")");
                    // The target type and the style are both ignored. A date always comes back as
                    // yyyyMMdd text, and any other value comes back unconverted. In SQL Server the
                    // style picks the date format and the value is converted to the named type.
                    return value is DateTime d ? d.ToString("yyyyMMdd", CultureInfo.InvariantCulture) : value;
                }

                return _column(tok);
            }
        }

        private static string Text(object v) => v is bool b ? (b ? "1" : "0") : Convert.ToString(v, CultureInfo.InvariantCulture);

        private static int Compare(object a, object b)
        {
            if (decimal.TryParse(Text(a), NumberStyles.Number, CultureInfo.InvariantCulture, out var x)
                && decimal.TryParse(Text(b), NumberStyles.Number, CultureInfo.InvariantCulture, out var y))
            {
                return x.CompareTo(y);
            }

            // Text compares by ordinal code without case, so 'a' and 'a ' are different here. SQL
            // Server pads with spaces before comparing, so it finds them equal, and its collation
            // decides the order.
            return string.Compare(Text(a), Text(b), StringComparison.OrdinalIgnoreCase);
        }

        // SQL LIKE with % (any run) and _ (one character), without case.
        private static bool Like(string text, string pattern)
        {
            // Only % and _ are wildcards here, and a [ in the pattern matches itself. In SQL
            // Server LIKE, [abc] or [a-z] stands for one character from that set.
            var regex = "^" + string.Concat(pattern.Select(ch => ch == '%' ? ".*" : ch == '_' ? "." : System.Text.RegularExpressions.Regex.Escape(ch.ToString()))) + "$";
            return System.Text.RegularExpressions.Regex.IsMatch(text, regex, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
        }
    }
}
