/*
 * Comparison helpers built on Key: Compare orders IKeyComparable objects by their keys, and
 * GetComparer turns a key selector into a Comparer<T>.
 */
namespace Sofa.Util.Keys;

public class KeyHelper
{
    public static int Compare(IKeyComparable keyComparable, object? obj)
    {
        // Any object sorts after null; a non-IKeyComparable argument throws.
        if (obj == null)
        {
            return 1;
        }

        if (obj is IKeyComparable right)
        {
            return keyComparable.GetKey().CompareTo(right.GetKey());
        }

        throw new ArgumentException($"This KeyHelper only compares objects that implement " +
                                    $"IKeyComparable, but {obj.GetType()} does not.");
    }

    public static Comparer<T> GetComparer<T>(Func<T, Key> getKey)
    {
        return Comparer<T>.Create((objA, objB) => getKey(objA).CompareTo(getKey(objB)));
    }
}
