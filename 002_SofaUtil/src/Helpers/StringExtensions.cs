/*
 * Joins strings with a fixed delimiter; the named variants use a space, a comma, a semicolon or
 * the platform newline.
 */
namespace Sofa.Util.Helpers;

public static class StringExtensions
{
    public static string SpaceDelimitedString(this IEnumerable<string> values)
    {
        return DelimitedString(values, " ");
    }

    public static string CommaDelimitedString(this IEnumerable<string> values)
    {
        return DelimitedString(values, ", ");
    }

    public static string SemicolonDelimitedString(this IEnumerable<string> values)
    {
        return DelimitedString(values, "; ");
    }
    
    public static string NewLineDelimitedString(this IEnumerable<string> values) 
        => DelimitedString(values, Environment.NewLine);

    /// <summary>
    /// A null sequence gives an empty string and null items are skipped: a, null, b joined with a
    /// comma and space gives a, b.
    /// </summary>
    public static string DelimitedString(this IEnumerable<string?>? values, string delimiter)
    {
        if (values == null) return "";
        return string.Join(delimiter, values.Where(s => s != null).ToArray());
    }
}
