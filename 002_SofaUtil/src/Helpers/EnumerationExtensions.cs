/*
 * Sequence helpers that wrap one item lazily, drop nulls, or drop both nulls and empty strings
 * while keeping all other values.
 */
namespace Sofa.Util.Helpers;

public static class EnumerationExtensions
{
    public static IEnumerable<T> OneItemEnum<T>(this T item)
    {
        yield return item;
    }

    public static IEnumerable<T> NotNull<T>(this IEnumerable<T?> items) => items.Where(item => item != null).Select(item => item!);
    public static IEnumerable<T?> NotEmpty<T>(this IEnumerable<T> items) => items.Where(item => !IsNullOrEmpty(item));

    /// <summary>
    /// Only strings can be empty; any other object counts as empty only when it is null.
    /// </summary>
    private static bool IsNullOrEmpty(object? obj)
    {
        return obj is string str ? string.IsNullOrEmpty(str) : obj == null;
    }
}
