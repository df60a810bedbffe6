/*
 * Holds one key element and a comparison delegate; Reverse flips the sign of its result.
 */
namespace Sofa.Util.Keys;

public abstract class KeyComparer
{
    protected KeyComparer(object key)
    {
        Key = key;
        Reverse = false;
    }

    public object Key { get; }

    public override string ToString() => Key?.ToString() ?? "null";

    public bool Reverse { get; set; }

    /// <summary>
    /// Subclasses must assign this in their constructor.
    /// </summary>
    protected Func<object, int> compareTo;

    public int CompareTo(object other) => Reverse ? -compareTo(other) : compareTo(other);
}
