// Stand-in for SQL Server's osql.exe, as SqlDbUtil.ExecSqlFile calls it:
//   osql.exe -U<login> -P<password> -S<server> -d<database> -i <file>
// Runs the file's batches (split at GO lines) on the server as that login, in that database, and
// prints the server's messages.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// Reads -X or /X switches, with the value attached or in the next argument, and connects as the -U
/// login. It splits the -i file at lone GO lines, runs each non-blank batch, echoes server messages
/// and exits 1 when any batch fails.
/// </summary>
internal static class Program
{
    private static int Main(string[] args)
    {
        Dictionary<char, string> options = new Dictionary<char, string>();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i].Length >= 2 && (args[i][0] == '-' || args[i][0] == '/'))
            {
                options[args[i][1]] = args[i].Length > 2 ? args[i].Substring(2) : (i + 1 < args.Length ? args[++i] : "");
            }
        }
        SqlConnectionStringBuilder connection = new SqlConnectionStringBuilder
        {
            DataSource = Option(options, 'S', "localhost"),
            UserID = Option(options, 'U', ""),
            Password = Option(options, 'P', ""),
            InitialCatalog = Option(options, 'd', "master"),
        };
        string[] batches = Regex.Split(File.ReadAllText(options['i']), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
        int failures = 0;
        using (SqlConnection c = new SqlConnection(connection.ConnectionString))
        {
            c.InfoMessage += (sender, e) => Console.WriteLine(e.Message);
            c.Open();
            foreach (string batch in batches)
            {
                if (batch.Trim().Length == 0)
                {
                    continue;
                }
                try
                {
                    int rows = new SqlCommand(batch, c).ExecuteNonQuery();
                    if (rows >= 0)
                    {
                        Console.WriteLine("(" + rows + " row" + (rows == 1 ? "" : "s") + " affected)");
                    }
                }
                catch (SqlException e)
                {
                    failures++;
                    Console.WriteLine("Msg " + e.Number + ", Level " + e.Class + ", State " + e.State + ", Server " + e.Server + ", Line " + e.LineNumber);
                    Console.WriteLine(e.Errors[0].Message);
                }
            }
        }
        return failures == 0 ? 0 : 1;
    }

    private static string Option(Dictionary<char, string> options, char name, string otherwise)
    {
        string value;
        return options.TryGetValue(name, out value) ? value : otherwise;
    }
}
