/*
 * Wraps one item in an array and exposes arrays as sequences.
 */
namespace Sofa.Util.Helpers;

public static class ArrayExtensions
{
    public static T[] OneItemArray<T>(this T item) => [item];
    public static IEnumerable<T> ToEnum<T>(this T[] items) => items;
}
