/*
 * Small sequence helpers: one wraps a single item as a sequence, the other drops null items and
 * empty strings.
 */
namespace PhotoCopy.Util;

public static class EnumerationExtensions
{
    public static IEnumerable<T> OneItemEnum<T>(this T item)
    {
        yield return item;
    }

    public static IEnumerable<T> NotEmpty<T>(this IEnumerable<T> items)
    {
        return items.Where(item => !IsNullOrEmpty(item));
    }

    private static bool IsNullOrEmpty(object obj)
    {
        return obj is string s ? string.IsNullOrEmpty(s) : (obj == null);
    }
}
