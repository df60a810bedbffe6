/*
 * Compares a key element by its own IComparable ordering, with a separate rule for a null key.
 */
namespace Sofa.Util.Keys;

public class KeyComparerDefault : KeyComparer
{
    public KeyComparerDefault(object key) : base(key)
    {
        if (key is IComparable comparableKey)
        {
            compareTo = comparableKey.CompareTo;
        }
        else if (key == null)
        {
            // A null key equals null, comes before a non-comparable value, and otherwise mirrors
            // the other value's comparison with null.
            compareTo = other => other == null ? 0 : other is not IComparable otherCompare ? -1 : -otherCompare.CompareTo(key);
        }
        else
        {
            throw new ArgumentException($"Cannot compare keys of type {key.GetType()}. Implement IComparable.");
        }
    }
}
