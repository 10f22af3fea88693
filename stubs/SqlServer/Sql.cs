// T-SQL text for the SQL Server stand-in: a lexer, the splitting of a batch into statements (with
// or without semicolons) and the rewriting of one statement into SQLite's dialect.
using System.Text;

namespace SqlServerStandIn;

public enum Kind { Word, Quoted, String, Number, Variable, Punct }

public sealed class Token
{
    public Kind Kind;
    public string Text;
    public string Lead = "";
    public bool Unicode;

    public string Upper => Kind == Kind.Word ? Text.ToUpperInvariant() : null;
    public bool Is(string word) => Kind == Kind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
    public bool IsPunct(string p) => Kind == Kind.Punct && Text == p;
    public bool IsName => Kind == Kind.Word || Kind == Kind.Quoted;

    /// <summary>The plain value of a name or a string literal.</summary>
    public string Value
    {
        get
        {
            switch (Kind)
            {
                case Kind.Quoted:
                    return Text[0] == '[' ? Text.Substring(1, Text.Length - 2).Replace("]]", "]") : Text.Substring(1, Text.Length - 2).Replace("\"\"", "\"");
                case Kind.String:
                    return Text.Substring(Unicode ? 2 : 1, Text.Length - (Unicode ? 3 : 2)).Replace("''", "'");
                case Kind.Variable:
                    return Text.Substring(1).ToLowerInvariant();
                default:
                    return Text;
            }
        }
    }
}

public sealed class Statement
{
    public List<Token> Tokens;
    public Statement Body;

    public Token this[int i] => i < Tokens.Count ? Tokens[i] : new Token { Kind = Kind.Punct, Text = "" };
    public string Keyword => Tokens[0].Upper;
}

public static class Sql
{
    private static readonly HashSet<string> Starters = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "DROP", "ALTER", "USE", "IF", "EXEC", "EXECUTE",
        "SET", "BACKUP", "RESTORE", "RECONFIGURE",
    };

    public static List<Token> Lex(string sql)
    {
        var tokens = new List<Token>();
        int i = 0;
        var lead = new StringBuilder();
        while (i < sql.Length)
        {
            char c = sql[i];
            if (char.IsWhiteSpace(c))
            {
                lead.Append(c);
                i++;
                continue;
            }
            if (c == '-' && At(sql, i + 1) == '-')
            {
                int end = sql.IndexOf('\n', i);
                end = end < 0 ? sql.Length : end;
                lead.Append(' ');
                i = end;
                continue;
            }
            if (c == '/' && At(sql, i + 1) == '*')
            {
                int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                i = end < 0 ? sql.Length : end + 2;
                lead.Append(' ');
                continue;
            }
            var token = new Token { Lead = lead.ToString() };
            lead.Clear();
            int start = i;
            if ((c == 'N' || c == 'n') && At(sql, i + 1) == '\'')
            {
                token.Unicode = true;
                i++;
                c = '\'';
            }
            if (c == '\'' || c == '[' || c == '"')
            {
                char close = c == '[' ? ']' : c;
                i++;
                while (i < sql.Length && !(sql[i] == close && At(sql, i + 1) != close))
                {
                    i += sql[i] == close ? 2 : 1;
                }
                if (i >= sql.Length)
                {
                    throw new SqlError(105, "Unclosed quotation mark after the character string '" + sql.Substring(start) + "'.", 15);
                }
                i++;
                token.Kind = c == '\'' ? Kind.String : Kind.Quoted;
            }
            else if (char.IsLetter(c) || c == '_' || c == '#' || c == '@')
            {
                i++;
                while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '#' || sql[i] == '$' || sql[i] == '@'))
                {
                    i++;
                }
                token.Kind = c == '@' ? Kind.Variable : Kind.Word;
            }
            else if (char.IsDigit(c) || (c == '.' && char.IsDigit(At(sql, i + 1))))
            {
                while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '.'))
                {
                    i++;
                }
                token.Kind = Kind.Number;
            }
            else
            {
                string two = i + 1 < sql.Length ? sql.Substring(i, 2) : "";
                i += two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "||" ? 2 : 1;
                token.Kind = Kind.Punct;
            }
            token.Text = sql.Substring(start, i - start);
            tokens.Add(token);
        }
        return tokens;
    }

    private static char At(string s, int i) => i < s.Length ? s[i] : '\0';

    /// <summary>Splits a batch at semicolons and where a new statement's keyword begins.</summary>
    public static List<Statement> Split(List<Token> tokens)
    {
        var flat = new List<List<Token>>();
        var current = new List<Token>();
        int depth = 0;
        for (int i = 0; i < tokens.Count; i++)
        {
            Token t = tokens[i];
            if (depth == 0 && t.IsPunct(";"))
            {
                Flush(flat, ref current);
                continue;
            }
            if (depth == 0 && current.Count > 0 && t.Kind == Kind.Word && Starters.Contains(t.Text) && StartsNew(current, t))
            {
                Flush(flat, ref current);
            }
            current.Add(t);
            depth += t.IsPunct("(") ? 1 : t.IsPunct(")") ? -1 : 0;
            if (current.Count == 2 && current[0].Is("CREATE") && (t.Is("PROCEDURE") || t.Is("PROC")))
            {
                current.AddRange(tokens.Skip(i + 1));
                break;
            }
        }
        Flush(flat, ref current);

        var statements = new List<Statement>();
        for (int i = flat.Count - 1; i >= 0; i--)
        {
            var statement = new Statement { Tokens = flat[i] };
            // An IF takes only the one statement after it as its body. T-SQL's IF also allows ELSE
            // and BEGIN ... END blocks, but Split gives those keywords no handling of their own.
            if (statement.Keyword == "IF" && statements.Count > 0)
            {
                statement.Body = statements[0];
                statements.RemoveAt(0);
            }
            statements.Insert(0, statement);
        }
        return statements;
    }

    private static void Flush(List<List<Token>> flat, ref List<Token> current)
    {
        if (current.Count > 0)
        {
            flat.Add(current);
            current = new List<Token>();
        }
    }

    private static bool StartsNew(List<Token> current, Token t)
    {
        Token previous = current[current.Count - 1];
        if (previous.Is("ON") || (t.Is("IF") && (previous.Is("TABLE") || previous.Is("VIEW") || previous.Is("PROCEDURE") || previous.Is("DATABASE"))))
        {
            return false;
        }
        if (t.Is("SELECT"))
        {
            if (previous.Is("UNION") || previous.Is("ALL") || previous.Is("EXCEPT") || previous.Is("INTERSECT"))
            {
                return false;
            }
            if (current[0].Is("INSERT") && !current.Any(x => x.Is("VALUES") || x.Is("SELECT")))
            {
                return false;
            }
        }
        if (t.Is("SET") && current[0].Is("UPDATE") && !current.Any(x => x.Is("SET")))
        {
            return false;
        }
        return true;
    }

    /// <summary>Splits tokens at the commas that are not inside parentheses.</summary>
    public static List<List<Token>> SplitCommas(IEnumerable<Token> tokens)
    {
        var parts = new List<List<Token>> { new List<Token>() };
        int depth = 0;
        foreach (Token t in tokens)
        {
            if (depth == 0 && t.IsPunct(","))
            {
                parts.Add(new List<Token>());
                continue;
            }
            depth += t.IsPunct("(") ? 1 : t.IsPunct(")") ? -1 : 0;
            parts[parts.Count - 1].Add(t);
        }
        return parts.Where(p => p.Count > 0).ToList();
    }

    /// <summary>The last part of a name such as master..xp_cmdshell or [dbo].[t]; sets the next index.</summary>
    public static string Name(IList<Token> tokens, ref int i)
    {
        string name = null;
        while (i < tokens.Count && (tokens[i].IsName || tokens[i].IsPunct(".")))
        {
            if (tokens[i].IsName)
            {
                if (name != null && !tokens[i - 1].IsPunct("."))
                {
                    break;
                }
                name = tokens[i].Value;
            }
            i++;
        }
        return name;
    }

    public static string Text(IEnumerable<Token> tokens) => string.Concat(tokens.Select(t => t.Lead + t.Text)).Trim();

    /// <summary>
    /// Rewrites one T-SQL statement into SQLite: N'' literals, CONVERT(type, value[, style]),
    /// information_schema.tables, dbo. and database qualifiers, (max) lengths. SQLite's own
    /// parameter forms are refused as SQL Server refuses them; @variables must be known.
    /// </summary>
    public static string Rewrite(IList<Token> tokens, Variables variables, ISet<string> used)
    {
        var sql = new StringBuilder();
        for (int i = 0; i < tokens.Count; i++)
        {
            Token t = tokens[i];
            Token Next(int k) => i + k < tokens.Count ? tokens[i + k] : new Token { Kind = Kind.Punct, Text = "" };
            string text = t.Text;
            if (t.Kind == Kind.Punct && (text == ":" || text == "$" || text == "?"))
            {
                throw new SqlError(102, "Incorrect syntax near '" + text + "'.", 15);
            }
            if (t.Kind == Kind.String && t.Unicode)
            {
                text = text.Substring(1);
            }
            else if (t.Kind == Kind.Variable)
            {
                if (!variables.Has(t.Value))
                {
                    throw new SqlError(137, "Must declare the scalar variable \"" + t.Text + "\".", 15);
                }
                used.Add(t.Value);
                text = "@" + t.Value;
            }
            else if (t.IsName && Next(1).IsPunct(".") && Next(2).IsPunct("."))
            {
                i += 2;
                sql.Append(t.Lead);
                continue;
            }
            else if (t.IsName && Next(1).IsPunct(".") && Next(2).IsName && Next(2).Value.Equals("dbo", StringComparison.OrdinalIgnoreCase) && Next(3).IsPunct("."))
            {
                i += 3;
                sql.Append(t.Lead);
                continue;
            }
            else if (t.IsName && t.Value.Equals("dbo", StringComparison.OrdinalIgnoreCase) && Next(1).IsPunct("."))
            {
                i += 1;
                sql.Append(t.Lead);
                continue;
            }
            else if (t.Is("information_schema") && Next(1).IsPunct(".") && Next(2).Is("tables"))
            {
                text = "information_schema_tables";
                i += 2;
            }
            else if (t.IsPunct("(") && Next(1).Is("max") && Next(2).IsPunct(")"))
            {
                text = "(-1)";
                i += 2;
            }
            else if (t.Is("CONVERT") && Next(1).IsPunct("(") && Next(2).Kind == Kind.Word)
            {
                string type = Next(2).Text;
                int k = 3;
                if (Next(3).IsPunct("("))
                {
                    type += "(" + Next(4).Text + ")";
                    k = 6;
                }
                if (!Next(k).IsPunct(","))
                {
                    throw new SqlError(102, "Incorrect syntax near 'CONVERT'.", 15);
                }
                text = "convert_t('" + type + "',";
                i += k;
            }
            sql.Append(t.Lead).Append(text);
        }
        return sql.ToString();
    }
}

/// <summary>The @variables of a batch or procedure, by lower-case name without the '@'.</summary>
public sealed class Variables
{
    private readonly Dictionary<string, object> values = new Dictionary<string, object>();

    private static string Key(string name) => name.TrimStart('@').ToLowerInvariant();
    public bool Has(string name) => values.ContainsKey(Key(name));
    public object Get(string name) => values.TryGetValue(Key(name), out object v) ? v : null;
    public void Set(string name, object value) => values[Key(name)] = value is DBNull ? null : value;
}
