using System.Text;

namespace Sofa.CliArguments.Util;

public static class StringExtensions
{
    /// <summary>
    /// Splits at spaces outside double quotes and drops the quotes and empty parts, so
    /// a "b c" gives a and b c.
    /// </summary>
    public static string[] SplitConsiderDoubleQuotes(this string text)
    {
        var parts = new List<string>();
        var part = new StringBuilder();
        var quoted = false;
        foreach (var c in text + ' ')
        {
            if (c == '"')
            {
                quoted = !quoted;
            }
            else if (c != ' ' || quoted)
            {
                part.Append(c);
            }
            else if (part.Length > 0)
            {
                parts.Add(part.ToString());
                part.Clear();
            }
        }

        return [.. parts];
    }
}
